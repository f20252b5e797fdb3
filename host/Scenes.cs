// The host's scenes: what the engine would load with each scene of the game. Each builder
// creates the objects the scripts look up, attaches the scripts and sets the inspector values the
// jobs need. Missing art is a blank placeholder (Art.Fill).
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Registers three scenes with build indices 0, 1 and 2; each builder runs when its scene
    /// loads.
    /// </summary>
    public static void Register()
    {
        Engine.RegisterScene("Menu", 0, BuildMenu);
        Engine.RegisterScene("Empty Scene", 1, BuildEmpty);
        Engine.RegisterScene("Firing Range", 2, BuildRange);
    }

    /// <summary>
    /// The parent is set only when one is given. Components are added in the order listed.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, params Type[] components)
    {
        GameObject g = new GameObject(name);
        if (parent != null) g.transform.parent = parent;
        foreach (Type t in components) g.AddComponent(t);
        return g;
    }

    // a GUITexture over the whole screen: scale 1 centred in the viewport
    static GameObject FullScreen(string name)
    {
        GameObject g = Make(name, null, typeof(GUITexture));
        g.transform.position = new Vector3(0.5f, 0.5f, 0f);
        return g;
    }

    // a menu weapon: "Weapons/<name>" with its WeaponMenuDef
    static WeaponMenuDef Weapon(Transform weapons, string name, int sortIdx, weaponTypes type, packages package,
        string family = "", bool toggler = false, string attachment = "", string desc = "")
    {
        // The entry's name serves as WeaponName, WeaponNameBasic and the object name. The
        // description fills both text fields, and the attachment goes into slot 0 of arrays the
        // component already holds.
        WeaponMenuDef d = Make(name, weapons, typeof(WeaponMenuDef)).GetComponent<WeaponMenuDef>();
        d.SortIdx = sortIdx;
        d.weaponType = type;
        d.isInPackage = package;
        d.familyName = family;
        d.isFamilyToggler = toggler;
        d.WeaponName = name;
        d.WeaponNameBasic = name;
        d.WeaponDesc = desc;
        d.WeaponDetailDesc = desc;
        d.WeaponAttachments[0] = attachment;
        d.WeaponAttachmentNames[0] = attachment;
        // Registers placeholder outline and render textures under "Weapon Outlines/<name>" and
        // "Weapon Renders/<name>".
        foreach (string res in new[] { "Weapon Outlines/", "Weapon Renders/" }) Resources.Register(res + name, Art.Texture(res + name));
        // The preview model is a prefab 0.8 m long on z and 0.2 m across, registered under "Weapon
        // Models/<name>".
        GameObject model = Engine.CreatePrefab(name);
        model.AddComponent<MeshRenderer>().bounds = new Bounds(Vector3.zero, new Vector3(0.2f, 0.2f, 0.8f));
        Resources.Register("Weapon Models/" + name, model);
        return d;
    }

    static void BuildMenu()
    {
        // the camera looks along +z at the 3D preview (WeaponDetail places it at z -9.85), the background behind it
        At("Main Camera", null, new Vector3(0f, 0.985f, -10.5f), typeof(Camera)).tag = "MainCamera";
        Make("Music Source", null, typeof(AudioSource)).audio.loop = true;
        FullScreen("BlackTile");
        GameObject splash = FullScreen("Splash");
        // Along +z come the camera at -10.5, the preview at -9.85, and this background at -9.
        GameObject bcgModel = At("WeaponBcgModel", null, new Vector3(0f, 0.985f, -9f), typeof(MeshRenderer));

        // the menu object first: its AssetLoading fills the asset table before the weapons start
        GameObject menu = Make("Menu Controls");
        GameObject weaponsRoot = Make("Weapons");
        Transform w = weaponsRoot.transform;
        Weapon(w, "AK107 PSO", 10, weaponTypes.WEAP_TYPE_ASSAULT_RIFLES, packages.Package1, attachment: "PSO-1", desc: "Assault rifle with a PSO-1 scope.");
        Weapon(w, "Colt1911", 20, weaponTypes.WEAP_TYPE_HANDGUNS, packages.Package1, desc: "A single-action, semi-automatic pistol.");
        Weapon(w, "MK16 Short Holo Lamp", 30, weaponTypes.WEAP_TYPE_ASSAULT_RIFLES, packages.Package1, attachment: "Holo", desc: "Short carbine with a holographic sight.");
        Weapon(w, "G36K", 40, weaponTypes.WEAP_TYPE_ASSAULT_RIFLES, packages.Package1, desc: "Short G36 carbine.");
        Weapon(w, "AK74 Cobra", 50, weaponTypes.WEAP_TYPE_ASSAULT_RIFLES, packages.Package1, attachment: "Cobra", desc: "AK-74 with a Cobra reflex sight.");
        // A family's toggler takes the sort index just before its members: 60, then 61 and 62.
        Weapon(w, "M4A1 family", 60, weaponTypes.WEAP_TYPE_ASSAULT_RIFLES, packages.Package1, family: "M4A1", toggler: true);
        Weapon(w, "M4A1", 61, weaponTypes.WEAP_TYPE_ASSAULT_RIFLES, packages.Package1, family: "M4A1", desc: "Carbine.");
        Weapon(w, "M4A3 CCO", 62, weaponTypes.WEAP_TYPE_ASSAULT_RIFLES, packages.Package1, family: "M4A1", attachment: "CCO", desc: "Carbine with a close combat optic.");
        Weapon(w, "M249 Iron", 70, weaponTypes.WEAP_TYPE_MACHINEGUNS, packages.Package1, desc: "Light machine gun.");
        Weapon(w, "SVD PSO", 80, weaponTypes.WEAP_TYPE_SNIPER_RIFLES, packages.Package1, attachment: "PSO-1", desc: "Sniper rifle.");
        Weapon(w, "Glock 17", 90, weaponTypes.WEAP_TYPE_HANDGUNS, packages.Package2, desc: "Polymer-framed pistol.");

        menu.AddComponent<AudioSource>();
        menu.AddComponent<AssetLoading>();
        menu.AddComponent<FontRefs>();
        ResourceManager res = menu.AddComponent<ResourceManager>();
        res.splashImage = splash;
        menu.AddComponent<IntroMenu>();
        menu.AddComponent<MenuBarGUI>();
        Menu list = menu.AddComponent<Menu>();
        menu.AddComponent<WeaponInfo>();
        menu.AddComponent<WeaponDetail>().weaponBcgModel = bcgModel;
        WeaponMap map = menu.AddComponent<WeaponMap>();
        // Four levels are listed, but the text arrays have five entries, the fifth empty.
        // buttonImages starts as five nulls.
        map.Levels = new[] { gameLevels.levelDesert, gameLevels.levelTajikistan, gameLevels.levelHangar, gameLevels.levelRuins };
        map.headlineButtonTexts = new[] { "DESERT", "PLAINS", "HANGAR", "FACTORY", "" };
        map.descButtonTexts = new[] { "Basic firing range in the desert.", "Moving target on the plains.", "Pop-up targets in the hangar.", "Terrorists and civilians in the factory.", "" };
        map.buttonImages = new Texture2D[5];
        menu.AddComponent<CareerScreen>();
        menu.AddComponent<CareerTexts>();
        menu.AddComponent<Achievements>();
        menu.AddComponent<ConfirmDialog>();
        menu.AddComponent<MessageSystem>();
        menu.AddComponent<OnlineCom>();
        menu.AddComponent<PluginMessages>();

        foreach (string help in new[] { "help_intro", "help_list", "help_info", "help_model", "help_map" })
            Resources.Register("Help Images/" + help, Art.Texture(help));
        // Runs after every component has been added, so each of them gets its blanks.
        Art.FillScene();
        // the list draws its row styles' images while dragging and under an overlay
        foreach (FieldInfo f in typeof(Menu).GetFields().Where(f => f.FieldType == typeof(GUIStyle)))
        {
            GUIStyle style = (GUIStyle)f.GetValue(list);
            // This runs after FillScene, so a style whose name was empty is already named after
            // its field, giving "<field>.normal" and "<field>.active".
            style.normal.background = Art.Texture(style.name + ".normal");
            style.active.background = Art.Texture(style.name + ".active");
        }
    }

    static void BuildEmpty()
    {
        // The empty scene holds only a loader object.
        Make("Loader", null, typeof(FreeLeveLoader));
        Art.FillScene();
    }

    static partial void BuildRangeObjects();
    static void BuildRange()
    {
        // The range objects are built before FillScene so that their components receive blanks
        // too.
        BuildRangeObjects();
        Art.FillScene();
    }
}

/// <summary>Blank placeholders for the art that cannot be had: every null texture, sound, font, skin
/// and material field of the scene's components gets one, named after the field.</summary>
public static class Art
{
    /// <summary>
    /// Every placeholder texture is 64 × 64 and carries the name it was asked for.
    /// </summary>
    public static Texture2D Texture(string name) { return new Texture2D(64, 64) { name = name }; }

    public static void FillScene()
    {
        // Iterates over a copy of the object list, and Transform components are skipped.
        foreach (GameObject g in Engine.Objects.ToList())
            foreach (Component c in g.GetComponents(typeof(Component)))
                if (!(c is Transform)) Fill(c);
    }

    static object Blank(Type t, string name)
    {
        // Only textures, sounds, fonts, materials and skins get blanks; every other type yields
        // null and stays unset. A skin's own fields are filled in turn.
        if (t == typeof(Texture2D) || t == typeof(Texture)) return Texture(name);
        if (t == typeof(AudioClip)) return new AudioClip { name = name };
        if (t == typeof(Font)) return new Font { name = name };
        if (t == typeof(Material)) return new Material { name = name };
        if (t == typeof(GUISkin)) { GUISkin s = new GUISkin { name = name }; Fill(s); return s; }
        return null;
    }

    public static void Fill(object o)
    {
        // Only public instance fields are touched; properties and private fields are left as they
        // are.
        foreach (FieldInfo f in o.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            object v = f.GetValue(o);
            // A null field gets a blank named after the field, such as "splashImage".
            if (v == null) { v = Blank(f.FieldType, f.Name); if (v != null) f.SetValue(o, v); continue; }
            if (v is GUIStyle style)
            {
                // Existing styles get the field name when theirs is empty, and a font named
                // "<field>.font" when they have none.
                if (style.name == "") style.name = f.Name;
                if (style.font == null) style.font = new Font { name = f.Name + ".font" };
            }
            else if (v is Array a && !(v is string[]))
                for (int i = 0; i < a.Length; i++)
                    if (a.GetValue(i) == null && Blank(f.FieldType.GetElementType(), f.Name + i) is object b) a.SetValue(b, i);
        }
    }
}
