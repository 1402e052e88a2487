// The example host: it plays the game as the engine's player would, at 50 frames a second, from
// commands typed one a line (see README.md). Run it from the repository root so that the data
// file's path, Assets/Dialogue/DialogueTable.csv, resolves.
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    public const float FrameTime = 0.02f;

    public static void Main()
    {
        Start(0);
        string line;
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
            Execute(line);
    }

    /// <summary>
    /// A fresh start on the given scene, as the player starts the build.
    /// </summary>
    public static void Start(int scene)
    {
        Engine.Reset();
        Application.quitRequested = false;
        Scenes.Register();
        SceneManager.LoadScene(scene);
        // The scene loads at the end of the first frame; its behaviours start in the second.
        Engine.Frame(FrameTime);
        Engine.Frame(FrameTime);
    }

    public static void Execute(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float Number(int index) => float.Parse(words[index], CultureInfo.InvariantCulture);
        switch (words.FirstOrDefault())
        {
            case "wait":
                for (int frames = (int)Math.Round(Number(1) / FrameTime); frames > 0; frames--)
                    Engine.Frame(FrameTime);
                break;
            case "key":
                Input.PressKey(Enum.Parse<KeyCode>(words[1]));
                Engine.Frame(FrameTime);
                break;
            case "mouse":
                Input.mousePosition = new Vector3(Number(1), Number(2));
                break;
            case "down":
            case "up":
                Input.SetMouseButton(words[0] == "down");
                Engine.Frame(FrameTime);
                break;
            case "send":
                GameObject target = GameObject.Find(words[1]);
                if (target == null)
                    Console.WriteLine("no object named " + words[1]);
                else
                    target.SendMessage(words[2], words.Length > 3 ? Number(3) : null);
                break;
            case "screen":
                Screen();
                break;
            case null:
                break;
            default:
                Console.WriteLine("unknown command: " + line);
                break;
        }
    }

    /// <summary>
    /// Prints what is on screen: the texts, the sprites with their places, the fill of the images
    /// and the triggers the animators have played.
    /// </summary>
    public static void Screen()
    {
        foreach (TMP_Text text in Object.FindObjectsOfType<TMP_Text>())
            Console.WriteLine($"text {text.name}: \"{text.text}\" size {text.fontSize:0.#} scale {text.transform.localScale.x:0.##}");
        foreach (SpriteRenderer renderer in Object.FindObjectsOfType<SpriteRenderer>().Where(r => r.sprite != null))
            Console.WriteLine($"sprite {renderer.name} at {(Vector2)renderer.transform.position}: {renderer.sprite.name}");
        foreach (Image image in Object.FindObjectsOfType<Image>())
            Console.WriteLine($"image {image.name}: fill {image.fillAmount:0.##}");
        foreach (Animator animator in Object.FindObjectsOfType<Animator>())
            Console.WriteLine($"animator {animator.name}: {string.Join(", ", animator.triggers)}");
    }
}
