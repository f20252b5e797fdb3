// The host's frame loop on typed commands, and the screen printout. Program reads the commands;
// the tests drive the same Runner.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// Each command drives the engine through whole frames. Pointer, key and tilt changes are applied
/// before the frame steps, and GUI.lastFrame then holds what Find, Shows and ScreenText read.
/// </summary>
public class Runner
{
    // The game's static fields as a new process has them: each Runner is a new launch of the game.
    static readonly List<KeyValuePair<FieldInfo, object>> launchState = typeof(Menu).Assembly.GetTypes()
        .Where(t => t.Namespace == null && !t.IsGenericTypeDefinition && !t.Name.Contains("<"))
        .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
        .Where(f => !f.IsLiteral && !f.IsInitOnly && !f.Name.Contains("<"))
        .Select(f => new KeyValuePair<FieldInfo, object>(f, Copy(f.GetValue(null)))).ToList();

    /// <summary>
    /// Arrays are cloned, a shallow copy, so that game writes into a static array do not alter the
    /// saved launch value. Other values are kept as they are.
    /// </summary>
    static object Copy(object v) { return v is Array a ? a.Clone() : v; }

    public Runner(string dataFolder)
    {
        // Restoring the statics comes first, before any engine reset or scene load, so that
        // everything afterwards starts from launch values.
        foreach (KeyValuePair<FieldInfo, object> f in launchState) f.Key.SetValue(null, Copy(f.Value));
        Engine.Reset();
        // the phone held as the game's default tilt calibration expects it (level aim until recalibrated)
        Input.acceleration = new Vector3(-0.6f, 0f, -0.8f);
        // CreateDirectory does nothing if the folder already exists. PlayerPrefs.Reload follows
        // the persistentDataPath assignment.
        Directory.CreateDirectory(dataFolder);
        Application.persistentDataPath = dataFolder;
        PlayerPrefs.Reload();
        Scenes.Register();
        Engine.LoadScene("Menu");
        // One frame is stepped so that the Menu has drawn and lastFrame holds its controls before
        // the first command.
        Frames(1);
    }

    public void Frames(int count)
    {
        // Stops early once quit is requested, even partway through a wait.
        for (int i = 0; i < count && !Engine.quitRequested; i++) Engine.Step();
    }
    /// <summary>
    /// Rounds to whole frames, with a minimum of one. If FrameTime were 0.02, "wait 0.5" would step
    /// 25 frames and "wait 0.001" would step 1.
    /// </summary>
    public void Wait(float seconds) { Frames(Mathf.Max(1, Mathf.RoundToInt(seconds / Engine.FrameTime))); }

    public void Press(float x, float y) { Input.SetPointer(0, new Vector2(x, y)); Frames(1); }
    public void Move(float x, float y) { Input.SetPointer(0, new Vector2(x, y)); Frames(1); }
    public void Release() { Input.SetPointer(0, null); Frames(1); }
    /// <summary>
    /// A tap takes two frames: pointer down in one frame, pointer released in the next.
    /// </summary>
    public void Tap(float x, float y) { Press(x, y); Release(); }

    /// <summary>Taps the middle of the control labelled text in the last frame (the frontmost one).</summary>
    public void Tap(string text)
    {
        DrawRecord r = Find(text) ?? throw new ArgumentException("nothing labelled \"" + text + "\" on the screen");
        Tap(r.rect.x + r.rect.width / 2, r.rect.y + r.rect.height / 2);
    }
    public DrawRecord Find(string text)
    {
        List<DrawRecord> all = GUI.lastFrame.Where(r => r.text == text).ToList();
        // An exact text match is required. The last matching button is preferred, then the last
        // record of any kind; null means nothing matched.
        return all.LastOrDefault(r => r.kind == "button") ?? all.LastOrDefault();
    }
    /// <summary>
    /// Matches substrings, and unlike ScreenText it also counts records whose alpha is zero.
    /// </summary>
    public bool Shows(string text) { return GUI.lastFrame.Any(r => r.text.Contains(text)); }

    public void Execute(string line)
    {
        int hash = line.IndexOf('#');
        // A '#' starts a comment when the line has no quote or the '#' comes before the first
        // quote. So in tap "Level #2" the '#' stays part of the label.
        if (hash >= 0 && line.IndexOf('"') < 0 || hash >= 0 && hash < line.IndexOf('"')) line = line.Substring(0, hash);
        line = line.Trim();
        if (line.Length == 0) return;
        string[] p = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Numbers are parsed with the invariant culture, so "0.5" reads the same in every locale.
        float F(int i) { return float.Parse(p[i], CultureInfo.InvariantCulture); }
        switch (p[0])
        {
            case "tap":
                // A quoted label keeps its spaces: everything from the first quote on is trimmed
                // and its quotes removed, so tap "New Game" taps "New Game".
                if (p.Length > 1 && p[1].StartsWith("\"")) Tap(line.Substring(line.IndexOf('"')).Trim().Trim('"'));
                else Tap(F(1), F(2));
                break;
            case "press": Press(F(1), F(2)); break;
            case "move": Move(F(1), F(2)); break;
            case "release": Release(); break;
            case "tap2":
                // Two pointers are down together for one frame, then both are lifted in the next.
                Input.SetPointer(0, new Vector2(F(1), F(2))); Input.SetPointer(1, new Vector2(F(3), F(4))); Frames(1);
                Input.SetPointer(0, null); Input.SetPointer(1, null); Frames(1);
                break;
            case "key":
                KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), p[1]);
                // Enum.Parse throws ArgumentException on an unknown key name. The key is held for
                // one frame and released the next.
                Input.SetKey(key, true); Frames(1); Input.SetKey(key, false); Frames(1);
                break;
            // The tilt stays set until the next tilt command.
            case "tilt": Input.acceleration = new Vector3(F(1), F(2), F(3)); Frames(1); break;
            case "wait": Wait(F(1)); break;
            case "screen": Console.Out.Write(ScreenText()); Console.Out.Flush(); break;
            case "pause": Engine.SendToAll("OnApplicationPause", true); Frames(1); break;
            case "resume": Engine.SendToAll("OnApplicationPause", false); Frames(1); break;
            case "quit": Application.Quit(); break;
            // Unknown commands throw ArgumentException, the same type a failed label lookup
            // throws.
            default: throw new ArgumentException("unknown command " + p[0]);
        }
    }

    static string R(Rect r)
    {
        // Rounds each part to an integer, so (12.4, 20, 120, 100) prints as "[12,20 120x100]".
        return string.Format(CultureInfo.InvariantCulture, "[{0:0},{1:0} {2:0}x{3:0}]", r.x, r.y, r.width, r.height);
    }

    /// <summary>The scene's name and what the last frame showed.</summary>
    public string ScreenText()
    {
        StringBuilder sb = new StringBuilder();
        sb.AppendLine("== scene: " + Application.loadedLevelName + " (t=" + Time.time.ToString("0.0", CultureInfo.InvariantCulture) + "s)");
        foreach (DrawRecord r in GUI.lastFrame)
        {
            // Records with alpha at or below 0.001 are left out. Alpha is printed only below
            // 0.999, and colour only when any channel is below 0.999.
            if (r.alpha <= 0.001f) continue;
            sb.Append(r.kind).Append(' ').Append('"').Append(r.text.Replace("\n", "\\n")).Append("\" ").Append(R(r.rect));
            if (r.alpha < 0.999f) sb.Append(" alpha ").Append(r.alpha.ToString("0.00", CultureInfo.InvariantCulture));
            if (r.color.r < 0.999f || r.color.g < 0.999f || r.color.b < 0.999f)
                sb.Append(string.Format(CultureInfo.InvariantCulture, " colour {0:0.00},{1:0.00},{2:0.00}", r.color.r, r.color.g, r.color.b));
            if (!r.enabled) sb.Append(" disabled");
            sb.AppendLine();
        }
        foreach (GameObject g in Engine.Objects.Where(g => g.activeInHierarchy))
        {
            GUITexture t = g.guiTexture;
            Rect sr = t ? t.GetScreenRect() : new Rect();   // screen space is bottom-up; print it as GUI space
            // With a screen height of 768, a screen rect at y 0 and 100 high prints at GUI y 668.
            if (t && t.enabled) sb.AppendLine("guitexture " + g.name + " \"" + (t.texture ? t.texture.name : "") + "\" " + R(new Rect(sr.x, Screen.height - sr.y - sr.height, sr.width, sr.height)));
            GUIText gt = g.guiText;
            if (gt && gt.enabled) sb.AppendLine("guitext " + g.name + " \"" + gt.text + "\"");
        }
        return sb.ToString();
    }
}
