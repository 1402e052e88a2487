using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using Xunit;
using Console = System.Console;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the example's scenes the way the player does: the example's own start and typed commands,
/// with the console caught so that sounds, pad lines and logs can be read.
/// </summary>
static class Play
{
    static StringWriter console;

    public static string Log => console.ToString();

    public static void Start(int scene = 1)
    {
        Console.SetOut(console = new StringWriter());
        Program.Start(scene);
    }

    /// <summary>
    /// The shop with startSpawningOnLoad off, a new week set up and nobody at the counter.
    /// </summary>
    public static void StartWithoutCustomer()
    {
        Start(0);
        Do("send Menu SwitchLevel 1", "wait 0.02");
        Dialogue.startSpawningOnLoad = false;
        Do("wait 0.02", "send DialogueSystem Init");
    }

    public static GameManager Manager => Object.FindObjectOfType<GameManager>();

    public static void Do(params string[] commands)
    {
        foreach (string command in commands)
            Program.Execute(command);
    }

    public static int Count(string logLine) => Log.Split('\n').Count(line => line.Contains(logLine));

    public static string[] Texts => Object.FindObjectsOfType<TMP_Text>().Select(t => t.text).ToArray();

    public static string Popup => Object.FindObjectsOfType<Popup>().Select(p => p.GetComponent<TMP_Text>().text).LastOrDefault();

    public static Item[] Items => Object.FindObjectsOfType<Item>();

    public static DialogueSystem Dialogue => Object.FindObjectOfType<DialogueSystem>();

    public static GameObject Customer => Get<GameObject>(Dialogue, "activeLoserGameObject");

    public static Loser Wanted => Get<List<Loser>>(Dialogue, "loserBank")[Get<int>(Dialogue, "activeLoserIndex")];

    public static string Sprite(GameObject gameObject, string child) =>
        gameObject.GetComponentsInChildren<SpriteRenderer>().First(r => r.name == child).sprite.name;

    public static T Get<T>(object target, string field) =>
        (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);

    /// <summary>
    /// Drags what lies at (x, y) to (toX, toY) and holds it there for the given time.
    /// </summary>
    public static void Drag(float x, float y, float toX, float toY, float hold) =>
        Do($"mouse {x} {y}", "down", $"mouse {toX} {toY}", $"wait {hold}");
}
