using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The start: does the Unity player's part. It registers the title and game scenes, loads the title,
/// then runs frames from the commands typed on standard input until the input ends or the game quits.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Start();
        string line;
        while (!Engine.Quit && (line = Console.ReadLine()) != null)
        {
            Execute(line);
        }
    }

    public static void Start()
    {
        Engine.Quit = false;
        Engine.Finger = null;
        Engine.AddScene(0, Scenes.BuildTitle);
        Engine.AddScene(1, Scenes.BuildGame);
        Engine.Load(0);
    }

    /// <summary>
    /// Runs one command: wait S, key NAME, touch X Y, release or show.
    /// </summary>
    public static void Execute(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words.Length > 0 ? words[0] : "")
            {
                case "wait":
                    int frames = (int)Math.Round(Number(words[1]) / Engine.DeltaTime);
                    for (int i = 0; i < frames && !Engine.Quit; i++)
                    {
                        Engine.Step();
                    }
                    break;
                case "key":
                    Engine.Step(Enum.Parse<KeyCode>(words[1], true));
                    break;
                case "touch":
                    Engine.Finger = new Touch { position = new Vector2(Number(words[1]), Number(words[2])), phase = TouchPhase.Began };
                    Engine.Step();
                    Engine.Finger = new Touch { position = Engine.Finger.Value.position, phase = TouchPhase.Stationary };
                    break;
                case "release":
                    if (Engine.Finger is Touch finger)
                    {
                        Engine.Finger = new Touch { position = finger.position, phase = TouchPhase.Ended };
                    }
                    Engine.Step();
                    Engine.Finger = null;
                    break;
                case "show":
                    Console.Write(Engine.Show());
                    break;
                case "":
                    break;
                default:
                    throw new ArgumentException(words[0]);
            }
        }
        catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
        {
            Console.WriteLine("commands: wait S, key Escape|Space|Return, touch X Y, release, show (not: " + line + ")");
        }
    }

    private static float Number(string word)
    {
        return float.Parse(word, CultureInfo.InvariantCulture);
    }
}
