using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts as a new player: the game's and the engine's static state as at start, a new
/// working directory for PlayerPrefs, and the console captured in Log.
/// </summary>
public abstract class GameTest : IDisposable
{
    static List<KeyValuePair<FieldInfo, object>> initial;
    readonly TextWriter console = Console.Out;
    protected readonly StringWriter Log = new StringWriter();

    protected GameTest()
    {
        if (initial == null)
        {
            initial = new List<KeyValuePair<FieldInfo, object>>();
            foreach (Type type in typeof(GameManager).Assembly.GetTypes().Concat(typeof(Engine).Assembly.GetTypes()).Where(t => !t.ContainsGenericParameters))
            {
                RuntimeHelpers.RunClassConstructor(type.TypeHandle);
                foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsInitOnly && !f.IsLiteral)
                    {
                        initial.Add(new KeyValuePair<FieldInfo, object>(f, f.GetValue(null)));
                    }
                }
            }
        }
        foreach (KeyValuePair<FieldInfo, object> field in initial)
        {
            bool collection = field.Value is ICollection && !(field.Value is Array);
            field.Key.SetValue(null, collection ? Activator.CreateInstance(field.Value.GetType()) : field.Value);
        }
        Directory.SetCurrentDirectory(Directory.CreateTempSubdirectory("player").FullName);
        Console.SetOut(Log);
    }

    public void Dispose()
    {
        Console.SetOut(console);
    }

    /// <summary>
    /// Starts the game with these saved values, past the opening movie.
    /// </summary>
    protected static void Launch(int coins = 0, int bestLevel = 0)
    {
        PlayerPrefs.SetInt(DataManager.GoldNumStr, coins);
        PlayerPrefs.SetInt(DataManager.BestLevelStr, bestLevel);
        Scene.Build();
        Do("wait 2.1");
    }

    /// <summary>
    /// Host commands separated by semicolons.
    /// </summary>
    protected static void Do(string commands)
    {
        foreach (string command in commands.Split(';'))
        {
            Player.Execute(command.Trim());
        }
    }

    /// <summary>
    /// The text of the active label whose path ends with this, or null.
    /// </summary>
    protected static string Label(string path)
    {
        string line = Player.Screen().FirstOrDefault(l => l.StartsWith("UI Root/Camera/" + path + " = ") || l.Contains("/" + path + " = "));
        return line == null ? null : line.Substring(line.IndexOf(" = ") + 3);
    }

    protected static T Active<T>() where T : UnityEngine.Object
    {
        return (T)UnityEngine.Object.FindObjectOfType(typeof(T));
    }

    protected static string DogState()
    {
        return new[] { "shoot", "fail_far", "fail_near", "reload", "idle", "attack" }
            .First(s => GamePanel.instance.mDogAnimator.GetCurrentAnimatorStateInfo(0).IsName(s));
    }

    /// <summary>
    /// From a level just started: misses at a quarter of the bread's swing, n times, and waits for the
    /// last fail clip to end.
    /// </summary>
    protected static void Miss(int times)
    {
        Do("wait 0.25; click GamePanel.OnClickPanel");
        for (int i = 1; i < times; i++)
        {
            Do("wait 2; click GamePanel.OnClickPanel");
        }
        Do("wait 1.1");
    }

    /// <summary>
    /// From the start panel in classic mode: starts level 1, passes `levels` levels and leaves the
    /// next one's clip just started.
    /// </summary>
    protected static void PlayClassic(int levels)
    {
        Do("click StartPanel.OnClickClassicMode; wait 1.1; click GamePanel.OnClickPanel");
        Pass(levels);
    }

    protected static void Pass(int levels)
    {
        for (int i = 0; i < levels; i++)
        {
            Do("wait " + (i == 0 ? 1 : 2) + "; click GamePanel.OnClickPanel" + (i == levels - 1 ? "; wait 1.05" : ""));
        }
    }
}
