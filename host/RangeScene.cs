// The host's Firing Range scene (see Scenes.cs): what the engine loads with the range. The camera
// stands at (0, 1.5, 0) looking down +z; targets face it. The range's own part (its targets and its
// skybox bundle name) follows the level the menu put in the "Pers Data Holder", as each range is
// its own part of the scene.
using System;
using UnityEngine;

public static partial class Scenes
{
    // the face images of a range's skybox, "<range>_<face>" (Resources "Skyboxes/<range>/<image>", or the saved bundle)
    public static readonly string[] SkyboxFaces = { "front", "top", "left", "right", "bottom" };
    /// <summary>
    /// The faces of every range in this list are registered as resources in BuildRangeObjects, not
    /// just the loaded range's faces, so each entry must match a name SkyboxName can return.
    /// </summary>
    public static readonly string[] SkyboxRanges = { "Desert95", "Tajikistan95", "Hangar95", "Ruins95" };

    /// <summary>
    /// Maps the menu's level to its skybox prefix. Any level other than Tajikistan, Hangar and
    /// Ruins falls to the default, so levelDesert and any unlisted level give "Desert95".
    /// </summary>
    static string SkyboxName(gameLevels level)
    {
        switch (level)
        {
            case gameLevels.levelTajikistan: return "Tajikistan95";
            case gameLevels.levelHangar: return "Hangar95";
            case gameLevels.levelRuins: return "Ruins95";
            default: return "Desert95";
        }
    }

    /// <summary>
    /// Make builds the object under parent, then this sets its world position, not its local one.
    /// Every child built with At sits at the given world point whatever its parent's position; for
    /// example, the muzzle is at (0.15, 1.35, 0.9) in the world.
    /// </summary>
    static GameObject At(string name, Transform parent, Vector3 pos, params Type[] components)
    {
        GameObject g = Make(name, parent, components);
        g.transform.position = pos;
        return g;
    }

    /// <summary>
    /// endEvent names what the clip signals when it ends. The default WrapMode.Once plays the clip
    /// a single time; the Tajikistan mover passes WrapMode.Loop instead.
    /// </summary>
    static AnimationClip Clip(string name, float length, string endEvent = null, WrapMode wrap = WrapMode.Once)
    {
        return new AnimationClip { name = name, length = length, endEvent = endEvent, wrapMode = wrap };
    }

    // a range weapon: "<name>" with WeaponScript, "weapon" (model, with "muzzle", "sight", "sight plane") and the poses
    static WeaponScript RangeWeapon(string name, int ammo, bool single, bool semi, bool full, optics scope,
        eKickBacks kick, eMuzzleFlashes flashes, string shot, string reload)
    {
        // The root stays where Make leaves it. The model and the three poses are placed by world
        // position, so "pos far" is the same point as the model itself.
        GameObject root = Make(name);
        GameObject model = At("weapon", root.transform, new Vector3(0.15f, 1.3f, 0.45f), typeof(MeshRenderer), typeof(AudioSource));
        model.renderer.materials = new[] { new Material { name = name } };
        At("muzzle", model.transform, new Vector3(0.15f, 1.35f, 0.9f));
        At("sight", model.transform, new Vector3(0.15f, 1.4f, 0.5f));
        // Only weapons without a scope (OPTICS_NONE) get a "sight plane"; scoped weapons have
        // none.
        if (scope == optics.OPTICS_NONE) At("sight plane", model.transform, new Vector3(0.15f, 1.4f, 0.55f), typeof(MeshRenderer));
        // The near, far and reload poses are empty children of the root that only mark points; the
        // reload pose is lower (1.1) and nearer than the far pose.
        At("pos near", root.transform, new Vector3(0f, 1.4f, 0.3f));
        At("pos far", root.transform, new Vector3(0.15f, 1.3f, 0.45f));
        At("pos reload", root.transform, new Vector3(0.2f, 1.1f, 0.4f));

        WeaponScript w = root.AddComponent<WeaponScript>();
        w.WeaponModel = model;
        w.maxAmmoRounds = ammo;
        w.shootingModeSingle = single;
        w.shootingModeSemi = semi;
        w.shootingModeFull = full;
        w.weaponOptics = scope;
        // Scoped weapons hide their model when in the near pose; open-sight weapons stay visible.
        w.hideWeaponWhenNear = scope != optics.OPTICS_NONE;
        w.KickbackType = kick;
        w.MuzzleFlashes = flashes;
        // Each range weapon has exactly one shot sound.
        w.shotSoundsNames = new[] { shot };
        w.reloadSoundName = reload;
        // Both clips are registered under "Sounds/Weapons/<name>", the names put in
        // shotSoundsNames and reloadSoundName just above. Several weapons share a reload name such
        // as "m4_reload" and register it again.
        Resources.Register("Sounds/Weapons/" + shot, new AudioClip { name = shot, length = 0.3f });
        Resources.Register("Sounds/Weapons/" + reload, new AudioClip { name = reload, length = 1.5f });
        return w;
    }

    // a target: TargetScript on the object, its face (collider, renderer) as a child
    static TargetScript Target(string name, Transform parent, Vector3 pos, bool popUp, Vector3 size)
    {
        // Every target gets an Animation, even a static one that never receives clips.
        GameObject g = At(name, parent, pos, typeof(Animation));
        // Only pop-up targets get the 0.5 s "drop" and "raise" clips, which end with "TargetDown"
        // and "TargetRaised". Their movement keys are filled in later by DropClipMoves.
        if (popUp)
        {
            g.animation.AddClip(Clip("drop", 0.5f, "TargetDown"), "drop");
            g.animation.AddClip(Clip("raise", 0.5f, "TargetRaised"), "raise");
        }
        TargetScript t = g.AddComponent<TargetScript>();
        t.changesStateOnHit = popUp;
        // Static targets get empty clip names, and changesStateOnHit is false for them.
        // BuildRoundParts relies on that flag to skip them.
        t.animOnStateChange = popUp ? "drop" : "";
        t.animOnStateReturn = popUp ? "raise" : "";
        // The face is placed at the same world point as its target. Its box collider takes the
        // given size, so a human face is 0.6 × 1.8 m and the others 1 × 1 m, each 0.05 m thick.
        GameObject face = At("face", g.transform, pos, typeof(BoxCollider), typeof(MeshRenderer));
        face.GetComponent<BoxCollider>().size = size;
        return t;
    }

    static void ScoredFace(TargetScript t)
    {
        // Depends on the child that Target names "face"; a target built any other way has no such
        // child for Find to return.
        t.transform.Find("face").gameObject.AddComponent<ScoreTargetObject>().targetType = scoreTargetTypes.SHORT_RANGE_BASIC;
    }

    // a human picture: transparent surround, half-transparent head, opaque body
    public static Texture2D HumanTexture(string name)
    {
        // Rows 0–47 with x 6–25 are the opaque body, rows 48–59 with x 11–20 the half-transparent
        // head, and everything else is clear. For example, (15, 50) gets alpha 0.5, (10, 20) gets
        // 1, and (2, 62) gets 0.
        Texture2D t = new Texture2D(32, 64) { name = name };
        for (int x = 0; x < 32; x++)
            for (int y = 0; y < 64; y++)
            {
                bool head = y >= 48 && y < 60 && x >= 11 && x < 21;
                bool body = y < 48 && x >= 6 && x < 26;
                t.SetPixel(x, y, new Color(1, 1, 1, head ? 0.5f : body ? 1f : 0f));
            }
        return t;
    }

    /// <summary>
    /// Builds one target layout per level under "Targets". Only the desert layout sets
    /// control.targetMain; the last branch takes Ruins and any other level.
    /// </summary>
    static void BuildRangeTargets(gameLevels level, ControlScript control)
    {
        GameObject range = Make("Targets");
        Transform r = range.transform;
        if (level == gameLevels.levelDesert)
        {
            // The desert range is a single static scored target 10.5 m down the line of fire.
            TargetScript main = Target("Target Main", r, new Vector3(0f, 1.5f, 10.5f), false, new Vector3(1f, 1f, 0.05f));
            ScoredFace(main);
            control.targetMain = main.gameObject;
        }
        else if (level == gameLevels.levelTajikistan)
        {
            // the moving target: its parent carries the looping move the target plays
            GameObject mover = At("Mover", r, new Vector3(0f, 1.5f, 30f), typeof(Animation));
            // The 4 s looping "move" clip is created without keys here; BuildRoundParts gives it
            // its positions.
            mover.animation.AddClip(Clip("move", 4f, null, WrapMode.Loop), "move");
            // The target sits at the same world point as the mover, so it starts centred and rides
            // along with its parent.
            TargetScript moving = Target("Target Moving", mover.transform, new Vector3(0f, 1.5f, 30f), false, new Vector3(1f, 1f, 0.05f));
            moving.animToPlay = "move";
            ScoredFace(moving);
        }
        else if (level == gameLevels.levelHangar)
        {
            // Five scored pop-ups step 2 m across and 3 m deeper each. Swallow 1 is at (-4, 1.5,
            // 15) and Swallow 5 at (4, 1.5, 27).
            for (int i = 0; i < 5; i++)
                ScoredFace(Target("Swallow " + (i + 1), r, new Vector3(-4f + 2f * i, 1.5f, 15f + 3f * i), true, new Vector3(1f, 1f, 0.05f)));
        }
        else
        {
            // Six human pop-ups run from x -5 to 5, and their depth cycles through i % 3: 20, 22,
            // 24, 20, 22, 24. Their faces carry TerroristPlane rather than ScoreTargetObject.
            for (int i = 0; i < 6; i++)
            {
                TargetScript t = Target("Human " + (i + 1), r, new Vector3(-5f + 2f * i, 1.5f, 20f + 2f * (i % 3)), true, new Vector3(0.6f, 1.8f, 0.05f));
                t.transform.Find("face").gameObject.AddComponent<TerroristPlane>();
            }
            // A scored pop-up at 35 m, the only target marked as special.
            TargetScript ballistic = Target("Ballistic", r, new Vector3(6f, 1.5f, 35f), true, new Vector3(1f, 1f, 0.05f));
            ballistic.isSpecialTarget = true;
            ScoredFace(ballistic);
        }
    }

    static partial void BuildRangeObjects()
    {
        // Without a "Pers Data Holder" in the scene, the range builds as the desert.
        GameObject holder = GameObject.Find("Pers Data Holder");
        gameLevels level = holder != null ? holder.GetComponent<PersDataHolder>().curLevel : gameLevels.levelDesert;

        // All range components share one object. BuildRoundParts reaches HitPresetDefs through
        // control.GetComponent, so the two must stay on the same object.
        GameObject controls = Make("Game Controls");
        controls.AddComponent<AudioSource>();
        ControlScript control = controls.AddComponent<ControlScript>();
        controls.AddComponent<LevelSettings>();
        controls.AddComponent<GUIInGameMenu>();
        controls.AddComponent<GUIStgMenu>();
        controls.AddComponent<GUICtrlStgMenu>();
        controls.AddComponent<GUIShootingDone>();
        controls.AddComponent<FontRefs>();
        controls.AddComponent<ResourceManager>();
        controls.AddComponent<HitPresetDefs>();
        TargetDefs targetDefs = controls.AddComponent<TargetDefs>();
        targetDefs.ShortRangeBasicTexture = new Texture2D(512, 512) { name = "ShortRangeBasicTexture" };
        targetDefs.ShortRangeBasicGUITexture = new Texture2D(512, 512) { name = "ShortRangeBasicGUITexture" };
        controls.AddComponent<Achievements>();
        controls.AddComponent<OnlineCom>();
        controls.AddComponent<MessageSystem>();
        // Kept so that the OpticsBcg full-screen texture can be handed to it below.
        Optics optics = controls.AddComponent<Optics>();
        controls.AddComponent<PluginMessages>();
        // A second PluginMessages sits on its own object under a "Plugins" parent, besides the one
        // on the controls.
        Make("AdMobUIManager", Make("Plugins").transform, typeof(PluginMessages));

        // The camera is tagged MainCamera so that Camera.main in BuildRoundParts finds it. It must
        // therefore exist before BuildRoundParts runs.
        GameObject cam = At("Main Camera", null, new Vector3(0f, 1.5f, 0f), typeof(Camera));
        cam.tag = "MainCamera";
        cam.AddComponent<ShooterCam>();
        Make("Music Source", null, typeof(AudioSource)).audio.loop = true;
        GameObject reticule = Make("Reticule", null, typeof(GUITexture));
        // GUITexture positions are viewport fractions, so (0.5, 0.5) centres the reticule.
        reticule.transform.position = new Vector3(0.5f, 0.5f, 0f);
        reticule.transform.localScale = Vector3.zero;   // sized by its pixel inset (ShooterCam)
        GameObject opticsBcg = FullScreen("OpticsBcg");
        optics.GUIEopticsBcg = opticsBcg.guiTexture;

        // The sky names follow the level. For levelHangar they are "Hangar95" and faces
        // "Hangar95_front" through "Hangar95_bottom".
        FRLevel fr = Make("Level", null, typeof(FRLevel)).GetComponent<FRLevel>();
        fr.skyboxMaterial = new Material { name = "Skybox" };
        fr.realSkyboxObjectName = SkyboxName(level);
        string faceOf = fr.realSkyboxObjectName + "_";
        fr.skyboxFrontImgName = faceOf + SkyboxFaces[0];
        fr.skyboxTopImgName = faceOf + SkyboxFaces[1];
        fr.skyboxLeftImgName = faceOf + SkyboxFaces[2];
        fr.skyboxRightImgName = faceOf + SkyboxFaces[3];
        fr.skyboxBottomImgName = faceOf + SkyboxFaces[4];
        // Registers all 4 × 5 = 20 faces, for example "Skyboxes/Hangar95/Hangar95_top", whichever
        // range is loaded.
        foreach (string sky in SkyboxRanges)
            foreach (string face in SkyboxFaces)
                Resources.Register("Skyboxes/" + sky + "/" + sky + "_" + face, Art.Texture(sky + "_" + face));

        // The soldier stands 1.5 m left and 2 m ahead of the camera. Each of its five clips lasts
        // 2 s and plays once.
        GameObject soldier = At("Soldier", null, new Vector3(-1.5f, 0f, 2f), typeof(Animation), typeof(AudioSource));
        foreach (string clip in new[] { "idleDown", "idleUp", "Yes", "No", "Something" })
            soldier.animation.AddClip(Clip(clip, 2f), clip);
        GameObject soldierModel = Make("soldier model", soldier.transform, typeof(SkinnedMeshRenderer));
        soldier.AddComponent<SoldierScript>().soldierModel = soldierModel;

        // Fills the arrays that TerrorPlanesTxtrDefs already holds; their lengths come from the
        // component, not from this code.
        TerrorPlanesTxtrDefs defs = Make("Starter", null, typeof(TerrorPlanesTxtrDefs)).GetComponent<TerrorPlanesTxtrDefs>();
        for (int i = 0; i < defs.terroristTextures.Length; i++) defs.terroristTextures[i] = HumanTexture("terrorist" + i);
        for (int i = 0; i < defs.civilianTextures.Length; i++) defs.civilianTextures[i] = HumanTexture("civilian" + i);

        // The ten range weapons carry the same names as the menu's weapon entries in BuildMenu;
        // only the "M4A1 family" toggler has no range weapon.
        RangeWeapon("AK107 PSO", 30, true, true, true, global::optics.OPTICS_PSO, eKickBacks.AutomaticRifle, eMuzzleFlashes.AutomaticGuns, "ak107_shot", "ak_reload");
        RangeWeapon("Colt1911", 7, true, false, false, global::optics.OPTICS_NONE, eKickBacks.HandGun, eMuzzleFlashes.Handguns, "colt_shot", "pistol_reload");
        RangeWeapon("MK16 Short Holo Lamp", 30, true, true, true, global::optics.OPTICS_NONE, eKickBacks.AutomaticRifle, eMuzzleFlashes.AutomaticGuns, "mk16_shot", "m4_reload");
        RangeWeapon("G36K", 30, true, true, true, global::optics.OPTICS_G36, eKickBacks.AutomaticRifle, eMuzzleFlashes.AutomaticGuns, "g36_shot", "g36_reload");
        RangeWeapon("AK74 Cobra", 30, true, true, true, global::optics.OPTICS_NONE, eKickBacks.AutomaticRifle, eMuzzleFlashes.AutomaticGuns, "ak74_shot", "ak_reload");
        RangeWeapon("M4A1", 30, true, true, true, global::optics.OPTICS_NONE, eKickBacks.AutomaticRifle, eMuzzleFlashes.AutomaticGuns, "m4_shot", "m4_reload");
        RangeWeapon("M4A3 CCO", 30, true, true, true, global::optics.OPTICS_NONE, eKickBacks.AutomaticRifle, eMuzzleFlashes.AutomaticGuns, "m4_shot", "m4_reload");
        RangeWeapon("M249 Iron", 100, false, false, true, global::optics.OPTICS_NONE, eKickBacks.AutomaticRifle, eMuzzleFlashes.AutomaticGuns, "m249_shot", "m249_reload");
        RangeWeapon("SVD PSO", 10, true, false, false, global::optics.OPTICS_PSO, eKickBacks.NoKickBack, eMuzzleFlashes.AutomaticGuns, "svd_shot", "svd_reload");
        RangeWeapon("Glock 17", 17, true, false, false, global::optics.OPTICS_NONE, eKickBacks.HandGun, eMuzzleFlashes.Handguns, "glock_shot", "pistol_reload");

        // The targets must exist first, because BuildRoundParts looks up "Targets" and
        // "Targets/Mover" by name.
        BuildRangeTargets(level, control);
        BuildRoundParts(level, control);

        // the range buttons down the right edge (1024x768 canvas)
        RangeButton("myPauseButton", new Rect(0, 20, 120, 100), "Pause");
        // Each button's rect is on the 1024-wide canvas; the buttons are 100 high, with tops at
        // 20, 250, 400 and 550.
        RangeButton("myZoomButton", new Rect(0, 250, 120, 100), "Zoom");
        RangeButton("myChangeRateButton", new Rect(0, 400, 120, 100), "ChangeRate");
        RangeButton("myReloadButton", new Rect(0, 550, 120, 100), "Reload");

        // The ground is a 100 × 100 m slab whose top lies at y 0, covering z 0 to 100. The
        // backstop is a concrete wall 10 m high and 1 m thick at z 60.
        GameObject ground = At("Ground", null, new Vector3(0f, -0.05f, 50f), typeof(BoxCollider), typeof(MeshRenderer));
        ground.GetComponent<BoxCollider>().size = new Vector3(100f, 0.1f, 100f);
        ground.AddComponent<HitMaterial>().HitPreset = eHitPreset.Dirt;
        GameObject backstop = At("Backstop", null, new Vector3(0f, 5f, 60f), typeof(BoxCollider), typeof(MeshRenderer));
        backstop.GetComponent<BoxCollider>().size = new Vector3(100f, 10f, 1f);
        backstop.AddComponent<HitMaterial>().HitPreset = eHitPreset.Concrete;
        // "BulletDecal1" is kept under an "INSTANTIATED" parent.
        Make("BulletDecal1", Make("INSTANTIATED").transform, typeof(MeshRenderer));

        // The sky plane stands 500 m down the line of fire. The control keeps both the plane and
        // its renderer's material.
        GameObject skyPlane = At("SkyboxPlane", null, new Vector3(0f, 1.5f, 500f), typeof(MeshRenderer));
        control.SkyboxPlane = skyPlane;
        control.SkyboxPlaneMat = skyPlane.renderer.material;
        // The roof light streak is made through Engine.CreatePrefab rather than Make, then given a
        // renderer.
        GameObject streak = Engine.CreatePrefab("RoofLightStreak");
        streak.AddComponent<MeshRenderer>();
        control.RoofLightStreak = streak;
        // The control's automatic muzzle flashes are exactly three objects, named MuzzleFlash1 to
        // MuzzleFlash3.
        control.MuzzleFlashesAutomatic = new GameObject[3];
        for (int i = 0; i < 3; i++)
            control.MuzzleFlashesAutomatic[i] = Make("MuzzleFlash" + (i + 1), null, typeof(MeshRenderer));
    }

    /// <summary>
    /// The button texture is named after the object. The rect is in 1024-canvas units, and
    /// myPressEventName holds the event sent on a press.
    /// </summary>
    static void RangeButton(string name, Rect rect1024, string pressEvent)
    {
        GameObject g = Make(name, null, typeof(GUITexture));
        g.guiTexture.texture = Art.Texture(name);
        myButton b = g.AddComponent<myButton>();
        b.my1024Rect = rect1024;
        b.myPressEventName = pressEvent;
    }
}

// The round's parts (issue 9): what the targets' clips do to them, the hit presets the backstop and
// the ground use.
public static partial class Scenes
{
    /// <summary>
    /// Each hit preset array, for concrete and for dirt, gets exactly one decal, one sound and one
    /// emitter.
    /// </summary>
    static void BuildRoundParts(gameLevels level, ControlScript control)
    {
        HitPresetDefs presets = control.GetComponent<HitPresetDefs>();
        presets.HitDecalsConcrete = new[] { Art.Texture("HitDecalsConcrete0") };
        presets.HitSoundConcrete = new[] { new AudioClip { name = "HitSoundConcrete0", length = 0.5f } };
        presets.HitEmitterConcrete = new[] { RoundEmitter("HitEmitterConcrete0") };
        presets.HitDecalsDirt = new[] { Art.Texture("HitDecalsDirt0") };
        presets.HitSoundDirt = new[] { new AudioClip { name = "HitSoundDirt0", length = 0.5f } };
        presets.HitEmitterDirt = new[] { RoundEmitter("HitEmitterDirt0") };

        // tilting the phone by 0.2 g turns the view about 10 degrees a second
        ShooterCam cam = Camera.main.GetComponent<ShooterCam>();
        // Both tilt axes use the same adjustment.
        cam.xIPhoneTiltInputAdjust = 100;
        cam.yIPhoneTiltInputAdjust = 100;

        // Only pop-up targets are passed to DropClipMoves; static ones have empty clip names and
        // no clips to look up.
        foreach (TargetScript t in GameObject.Find("Targets").GetComponentsInChildren(typeof(TargetScript)))
            if (t.changesStateOnHit) DropClipMoves(t);
        // Tajikistan's target rides 5 m to each side and back; its speed slider sets the clip's speed
        GameObject mover = GameObject.Find("Targets/Mover");
        // Only the Tajikistan layout has a "Mover", so on other levels this step is skipped.
        if (mover != null)
        {
            Vector3 p = mover.transform.localPosition;
            // There are five keys: centre, +5 m, centre, -5 m, centre. Starting from (0, 1.5, 30),
            // the target goes to (5, 1.5, 30), returns, goes to (-5, 1.5, 30) and returns within
            // the looping clip.
            mover.animation["move"].clip.positionKeys = new[] { p, p + new Vector3(5, 0, 0), p, p - new Vector3(5, 0, 0), p };
        }
    }

    // a pop-up target tips back to lie on the ground, out of the line of fire, and stands up again
    static void DropClipMoves(TargetScript t)
    {
        // The lying position keeps the standing x and z and drops y to 0.05. Swallow 1, for
        // example, goes from (-4, 1.5, 15) to (-4, 0.05, 15).
        Vector3 up = t.transform.localPosition, down = new Vector3(up.x, 0.05f, up.z);
        // The clips are looked up by the names the target stores ("drop" and "raise"), so the keys
        // land on the clips that Target added.
        AnimationClip drop = t.animation[t.animOnStateChange].clip, raise = t.animation[t.animOnStateReturn].clip;
        drop.positionKeys = new[] { up, down };
        // Drop tips the target 88° about x while it lowers; raise runs the same keys in reverse.
        drop.eulerKeys = new[] { Vector3.zero, new Vector3(88, 0, 0) };
        raise.positionKeys = new[] { down, up };
        raise.eulerKeys = new[] { new Vector3(88, 0, 0), Vector3.zero };
    }

    static ParticleEmitter RoundEmitter(string name)
    {
        // The emitter is attached to a fresh prefab named after the preset entry.
        return Engine.CreatePrefab(name).AddComponent<ParticleEmitter>();
    }
}
