// The start: does Unity's part for the game and no more. It builds the scene (Scene), runs frames of
// 1/60 s and takes one command a line: wait <seconds>, click <Component>.<Method> [<int>], show.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;

public static class Player
{
    /// <summary>
    /// Fixed frame step: Wait turns seconds into a count of these steps, so "wait 0.5" runs 30
    /// frames.
    /// </summary>
    public const float FrameTime = 1f / 60f;

    public static void Main()
    {
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        Run(Console.In);
    }

    public static void Run(TextReader input)
    {
        Scene.Build();
        string line;
        while ((line = input.ReadLine()) != null)
        {
            Execute(line);
        }
        Engine.Quit();
    }

    public static void Execute(string line)
    {
        // Runs of spaces are dropped, so a blank line yields no words, falls through every branch
        // and prints nothing.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float seconds;
        int number = 0;
        // The invariant culture makes "0.5" parse the same under any machine locale; a time that
        // fails to parse falls through to the usage line.
        if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
        {
            Wait(seconds);
        }
        else if ((words.Length == 2 || words.Length == 3 && int.TryParse(words[2], out number)) && words[0] == "click" && words[1].Contains("."))
        {
            // The integer goes to Click only for three-word commands, where it has already parsed;
            // two words pass null.
            Click(words[1], words.Length == 3 ? number : (int?)null);
        }
        else if (words.Length == 1 && words[0] == "show")
        {
            Screen().ForEach(Console.WriteLine);
        }
        else if (words.Length > 0)
        {
            Console.WriteLine("commands: wait <seconds> | click <Component>.<Method> [<int>] | show");
        }
    }

    public static void Wait(float seconds)
    {
        // Rounds to the nearest whole frame: 1 s gives 60 frames, 0.005 s rounds to 0 and runs
        // none, and a negative time runs none.
        for (int i = (int)Math.Round(seconds / FrameTime); i > 0; i--)
        {
            Engine.Frame(FrameTime);
        }
    }

    /// <summary>
    /// Calls a public method on the active instance of a component, as the NGUI button wired to it does.
    /// </summary>
    public static void Click(string target, int? argument)
    {
        // Splits at the last dot, so the type part may hold a namespace: "GamePanel.OnClick" gives
        // type "GamePanel" and method "OnClick".
        string typeName = target.Substring(0, target.LastIndexOf('.')), methodName = target.Substring(typeName.Length + 1);
        // The type is looked up by full name only in the assembly that holds GameManager.
        Type type = typeof(GameManager).Assembly.GetType(typeName);
        UnityEngine.Object component = type == null ? null : UnityEngine.Object.FindObjectOfType(type);
        // The argument picks the overload: none selects a parameterless method, an int selects one
        // taking exactly one int.
        MethodInfo method = type == null ? null : type.GetMethod(methodName, BindingFlags.Public | BindingFlags.Instance, null,
            argument == null ? Type.EmptyTypes : new[] { typeof(int) }, null);
        if (component == null || method == null)
        {
            Console.WriteLine("nothing to click: " + target);
            return;
        }
        try
        {
            // Reflection wraps a thrown exception in TargetInvocationException; logging the inner
            // one keeps the command loop running.
            method.Invoke(component, argument == null ? null : new object[] { argument.Value });
        }
        catch (TargetInvocationException e)
        {
            Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message + "\n" + e.InnerException.StackTrace);
        }
    }

    /// <summary>
    /// One line per active label: its object's path, " = ", its text.
    /// </summary>
    public static List<string> Screen()
    {
        List<string> lines = new List<string>();
        foreach (UILabel label in UnityEngine.Object.FindObjectsOfType<UILabel>())
        {
            string path = label.name;
            // Prepends each ancestor's name, so a label Level under GamePanel yields
            // "GamePanel/Level".
            for (Transform t = label.transform.parent; t != null; t = t.parent)
            {
                path = t.name + "/" + path;
            }
            lines.Add(path + " = " + label.text);
        }
        return lines;
    }
}
