// The host's input: typed commands that stand for a player's taps and keys, run against the live scenes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Maps each text command to a call on Host or on a UI component found by path; every reply is a
/// string for the host to print.
/// </summary>
public static class Commands
{
    public const string Help = "commands: show | click PATH | type PATH TEXT | slide PATH VALUE | toggle PATH | key KEY | axis NAME VALUE | mouse X Y | drag PATH DX DY | wait SECONDS | quit";

    /// <summary>Runs one command and returns what it prints. Every command but show lets one frame pass.</summary>
    public static string Run(string line)
    {
        // Splitting into at most three parts keeps spaces in the last one: "type Menu/Name hello
        // world" gives cmd type, arg Menu/Name and rest "hello world".
        var parts = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0) return "";
        // Only the command word is lower-cased; paths and key names are passed on as typed.
        string cmd = parts[0].ToLowerInvariant(), arg = parts.Length > 1 ? parts[1] : "", rest = parts.Length > 2 ? parts[2] : "";
        string result;
        switch (cmd)
        {
            case "show": return Show();
            case "click":
                var button = Find<Button>(arg);
                result = button == null ? "no button at " + arg : button.Press() ? "clicked " + arg : "not clickable: " + arg;
                break;
            case "type":
                var input = Find<TMP_InputField>(arg);
                result = input == null ? "no input at " + arg : input.Type(rest) ? "typed into " + arg : "not editable: " + arg;
                break;
            case "slide":
                var slider = Find<Slider>(arg);
                // A slider that does not accept input is reported as missing. The value is parsed
                // with the invariant culture, so 0.5 is written with a dot, and the slider clamps
                // to its range, so the reply shows the value it kept: slide 5 on a -80 to 0 slider
                // prints 0.
                if (slider == null || !slider.AcceptsInput()) result = "no slider at " + arg;
                else { slider.value = float.Parse(rest, CultureInfo.InvariantCulture); result = arg + " = " + slider.value.ToString(CultureInfo.InvariantCulture); }
                break;
            case "toggle":
                var toggle = Find<Toggle>(arg);
                result = toggle == null ? "no toggle at " + arg : toggle.Press() ? arg + " = " + (toggle.isOn ? "on" : "off") : "not clickable: " + arg;
                break;
            case "key":
                // An unknown key returns before Host.Step, so no frame passes.
                if (!Enum.TryParse(arg, true, out KeyCode key)) return "unknown key " + arg;
                Input.PressKey(key);
                result = "pressed " + key;
                break;
            case "axis":
                Input.SetAxis(arg, float.Parse(rest, CultureInfo.InvariantCulture));
                result = arg + " = " + rest;
                break;
            case "mouse":
                Input.mousePosition = new Vector3(float.Parse(arg, CultureInfo.InvariantCulture), float.Parse(rest, CultureInfo.InvariantCulture), 0);
                Input.PressKey(KeyCode.Mouse0);
                result = "tapped " + arg + " " + rest;
                break;
            case "drag":
                // A finger drag as the event system sends it: begin-drag, one drag by (DX, DY) pixels, end-drag.
                var dragged = Find<RectTransform>(arg);
                if (dragged == null) return "no UI object at " + arg;
                // rest must hold DX and DY; with fewer than two numbers, indexing delta throws.
                var delta = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
                var pointer = new PointerEventData { delta = new Vector2(delta[0], delta[1]) };
                foreach (var h in dragged.GetComponents<IBeginDragHandler>()) h.OnBeginDrag(pointer);
                foreach (var h in dragged.GetComponents<IDragHandler>()) h.OnDrag(pointer);
                // droppedAt is read between OnDrag and OnEndDrag, so the reply shows both where
                // the drag left the object and where the end-drag handlers put it.
                var droppedAt = dragged.anchoredPosition;
                foreach (var h in dragged.GetComponents<IEndDragHandler>()) h.OnEndDrag(pointer);
                result = $"dragged {arg} to {droppedAt}, now at {dragged.anchoredPosition}";
                break;
            case "wait":
                // wait returns without the extra Host.Step that the other commands get.
                Host.Wait(float.Parse(arg, CultureInfo.InvariantCulture));
                return "waited " + arg + "s";
            case "quit":
                Application.Quit();
                return "bye";
            default:
                return Help;
        }
        // Reached only by commands that break out of the switch; those that return early skip this
        // step.
        Host.Step();
        return result;
    }

    static T Find<T>(string path) where T : Component
    {
        var g = Host.Find(path);
        // Inactive objects count as missing, so a hidden button gives "no button at" rather than a
        // click.
        return g != null && g.activeInHierarchy ? g.GetComponent<T>() : null;
    }

    /// <summary>Active texts, buttons, sliders, toggles and inputs, with the paths the other commands take.</summary>
    public static string Show()
    {
        var sb = new StringBuilder();
        foreach (var root in Host.Roots()) Walk(root, sb);
        return sb.ToString().TrimEnd();
    }

    static void Walk(GameObject g, StringBuilder sb)
    {
        // An inactive object hides its whole subtree, matching what Find can reach.
        if (!g.activeInHierarchy) return;
        string path = Host.PathOf(g);
        if (g.CompareTag("Player")) sb.AppendLine($"[player] {path} at {g.transform.position}");
        if (g.GetComponent<Button>() is Button b)
        {
            var label = g.GetComponentInChildren<TMP_Text>();
            sb.AppendLine($"[button] {path}" + (label != null ? $" \"{label.text}\"" : "") + (b.AcceptsInput() ? "" : " (locked)"));
            // A button's children are still walked, except its label, whose text already appears
            // in the button line.
            foreach (Transform c in g.transform) if (label == null || c != label.transform) Walk(c.gameObject, sb);
            return;
        }
        // An input field stops the walk, so the text objects inside it are not listed again.
        if (g.GetComponent<TMP_InputField>() is TMP_InputField f) { sb.AppendLine($"[input] {path} \"{f.text}\""); return; }
        // Video players are listed only while playing; slider, toggle and text lines can all come
        // from one object.
        if (g.GetComponent<UnityEngine.Video.VideoPlayer>() is UnityEngine.Video.VideoPlayer v && v.isPlaying) sb.AppendLine($"[video] {path} playing {v.clip?.name}");
        if (g.GetComponent<Slider>() is Slider s) sb.AppendLine($"[slider] {path} = {s.value.ToString("0.##", CultureInfo.InvariantCulture)}");
        if (g.GetComponent<Toggle>() is Toggle t) sb.AppendLine($"[toggle] {path} = {(t.isOn ? "on" : "off")}");
        if (g.GetComponent<TMP_Text>() is TMP_Text text && text.enabled && !string.IsNullOrEmpty(text.text)) sb.AppendLine($"[text] {path} \"{text.text}\"");
        foreach (Transform c in g.transform) Walk(c.gameObject, sb);
    }
}
