/*
 * Runs the game from a console. It loads the prefs file if it exists, registers resources and
 * loads the Welcome scene. A reader thread queues standard-input lines, and the main loop
 * alternates between draining queued commands and running one frame about every 1/30 second. A
 * wait command blocks further commands until its time passes, but frames keep running. Quit, or
 * the end of input, passes the same prefs file to Host.SavePrefs.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The console host: loads the Welcome scene, runs frames in real time (about 30 a second) and
/// takes one command a line from standard input until quit.
/// </summary>
static class Program
{
    const string Help = "Commands: click PATH | type PATH TEXT | wait SECONDS | show [PATH] | quit   (e.g. show UI)";

    static void Main(string[] args)
    {
        Console.OutputEncoding = Encoding.UTF8;
        // The prefs file defaults to playerprefs.txt, a relative path, and the same name is used
        // again when saving on quit.
        string file = args.Length > 0 ? args[0] : "playerprefs.txt";
        if (File.Exists(file)) Host.LoadPrefs(file);
        // Register must run before the first scene load, since the Main scene and Init load
        // resources by name.
        Scenes.Register();
        Host.LoadScene("Welcome");
        Console.WriteLine(Help);

        var input = new BlockingCollection<string>();
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null) input.Add(line);
            // End of input queues quit, so piped commands finish by saving the prefs.
            input.Add("quit");
        }) { IsBackground = true }.Start();

        Stopwatch clock = Stopwatch.StartNew();
        double last = 0, waitUntil = 0;
        while (true)
        {
            string line;
            // The time check is repeated before each line, so a wait stops the draining at once
            // and the remaining lines stay queued; for example, "wait 2" then "click UI/X" clicks
            // only after two seconds of frames.
            while (clock.Elapsed.TotalSeconds >= waitUntil && input.TryTake(out line))
            {
                // Only the first word is split off; the count of 2 keeps the spaces inside the
                // rest, which type needs for its text.
                string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0) continue;
                string rest = words.Length > 1 ? words[1].Trim() : "";
                if (words[0] == "quit")
                {
                    Host.SavePrefs(file);
                    return;
                }
                // A wait whose seconds do not parse falls through to Run, which prints the
                // unknown-command help.
                if (words[0] == "wait" && double.TryParse(rest, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double s))
                    waitUntil = clock.Elapsed.TotalSeconds + s;
                else
                {
                    // A handler's exception is logged and the game goes on, as the engine does for messages.
                    try { Run(words[0], rest); }
                    catch (Exception e) { UnityEngine.Debug.LogException(e); }
                }
            }
            // Sleeps only for what is left of the 1/30 second since the last frame: if handling
            // took 0.01 s, spare is about 0.023 s; if handling took longer, there is no sleep and
            // the next delta is larger.
            double spare = 1.0 / 30 - (clock.Elapsed.TotalSeconds - last);
            if (spare > 0) Thread.Sleep(TimeSpan.FromSeconds(spare));
            double now = clock.Elapsed.TotalSeconds;
            Host.Frame((float)(now - last));
            last = now;
        }
    }

    static void Run(string command, string rest)
    {
        switch (command)
        {
            case "click":
                GameObject go = Find(rest);
                if (go == null) return;
                Button b = go.GetComponent<Button>();
                Toggle t = go.GetComponent<Toggle>();
                // A Button wins over a Toggle on the same object, and a non-interactable Button is
                // reported rather than falling back to the Toggle.
                if (b != null && b.interactable) b.onClick.Invoke();
                else if (b != null) Console.WriteLine(rest + ": the button is not interactable");
                else if (t != null) t.isOn = !t.isOn;
                else Console.WriteLine(rest + ": no Button or Toggle there");
                break;
            case "type":
                // The path ends at the first space, so paths containing spaces cannot be typed
                // into; with no text the field is set to empty.
                string[] pt = rest.Split(' ', 2);
                GameObject field = Find(pt[0]);
                if (field == null) return;
                if (field.GetComponent<InputField>() == null) Console.WriteLine(pt[0] + ": no InputField there");
                else field.GetComponent<InputField>().text = pt.Length > 1 ? pt[1] : "";
                break;
            case "show":
                if (rest == "") { foreach (GameObject root in Host.Roots.ToList()) Show(root.transform, 0); }
                else if (Find(rest) is GameObject found) Show(found.transform, 0);
                break;
            default:
                Console.WriteLine("unknown command. " + Help);
                break;
        }
    }

    // The object at path (its first name is a root of the loaded scene), or null when it is
    // missing or inactive (itself or a parent), which is said.
    static GameObject Find(string path)
    {
        string[] parts = path.Split('/', 2);
        // Roots are matched by exact name, the first match wins, and null entries are skipped;
        // "UI/Menu/Resume" finds root UI, then looks up "Menu/Resume" below it.
        GameObject root = Host.Roots.FirstOrDefault(r => r != null && r.name == parts[0]);
        Transform t = root == null ? null : parts.Length > 1 ? root.transform.Find(parts[1]) : root.transform;
        if (t == null) { Console.WriteLine(path + ": not found"); return null; }
        // Walks from the target up through every parent, including the root, so the message names
        // the nearest hidden object.
        for (Transform p = t; p != null; p = p.parent)
            if (!p.gameObject.activeSelf) { Console.WriteLine(path + ": inactive (" + p.name + " is hidden)"); return null; }
        return t.gameObject;
    }

    // Prints the active objects under t, indented, each UI element with what a person would read.
    static void Show(Transform t, int depth)
    {
        if (!t.gameObject.activeSelf) return;
        var sb = new StringBuilder(new string(' ', depth * 2) + t.name);
        Text text = t.GetComponent<Text>();
        // Carriage returns are dropped and line feeds written as \n, so each object stays on one
        // output line.
        if (text != null) sb.Append(" \"" + (text.text ?? "").Replace("\r", "").Replace("\n", "\\n") + "\"");
        Slider slider = t.GetComponent<Slider>();
        if (slider != null) sb.Append(" value " + slider.value.ToString("0.00"));
        Image image = t.GetComponent<Image>();
        // Fill is printed only below 1, so the full fuel gauge shows nothing while the empty
        // damage gauge shows fill 0.00.
        if (image != null && image.fillAmount < 1f) sb.Append(" fill " + image.fillAmount.ToString("0.00"));
        Toggle toggle = t.GetComponent<Toggle>();
        if (toggle != null) sb.Append(toggle.isOn ? " [toggle on]" : " [toggle off]");
        InputField field = t.GetComponent<InputField>();
        if (field != null) sb.Append(" [input \"" + field.text + "\"]");
        Button button = t.GetComponent<Button>();
        if (button != null) sb.Append(button.interactable ? " [button]" : " [button, not interactable]");
        Console.WriteLine(sb);
        foreach (Transform child in t) Show(child, depth + 1);
    }
}
