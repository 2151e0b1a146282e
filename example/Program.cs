/*
 * Runs the game as a console loop: each input line becomes one engine frame, the line's words are
 * the keys released in it, and the wall-clock time since the last frame becomes its deltaTime.
 * After each frame it prints every active object's name, y position and label text. It then ends
 * on a quit request or rebuilds the requested scene through Load.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;

/// <summary>
/// Plays Unity's part: builds the scenes as their scene files would and runs one frame for each
/// line typed, whose words are the keys released in that frame.
/// </summary>
public static class Program {

    public static void Main() {
        Load("Splash");
        Stopwatch clock = Stopwatch.StartNew();
        string line;
        while ((line = Console.ReadLine()) != null) {
            List<KeyCode> keys = new List<KeyCode>();
            // Key names must match the enum exactly, so "Up" is reported and skipped while
            // "UpArrow" counts; an empty line runs a frame with no keys.
            foreach (string word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries)) {
                if (Enum.IsDefined(typeof(KeyCode), word)) keys.Add(Enum.Parse<KeyCode>(word));
                else Console.WriteLine("No key is called " + word);
            }

            // The first frame's time runs from the Splash load, and the restart right after means
            // each later frame gets only the time since the previous one.
            Engine.Frame((float) clock.Elapsed.TotalSeconds, keys.ToArray());
            clock.Restart();

            foreach (GameObject gameObject in Engine.objects) {
                if (!gameObject.activeSelf) continue;
                UILabel label = gameObject.GetComponent<UILabel>();
                Console.WriteLine(gameObject.name + " y=" + gameObject.transform.position.y + (label == null ? "" : " \"" + label.text + "\""));
            }

            // Both requests are read after the frame because Engine.Frame clears them at its
            // start; a quit wins over a level request made in the same frame.
            if (Application.quitCalled) return;
            // Loading here, outside Frame's loop over Engine.objects, matters because Load clears
            // that list.
            if (Application.levelToLoad != null) Load(Application.levelToLoad);
        }
    }

    public static void Load(string level) {
        // Cleared first because each GameObject constructor adds itself to Engine.objects; an
        // unknown level name leaves the list empty.
        Engine.objects.Clear();
        Console.WriteLine("== " + level + " ==");
        switch (level) {
            case "Splash":
                GameObject splash = new GameObject("Splash");
                GameObject subtitles = new GameObject("Subtitles");
                subtitles.AddComponent<UILabel>().text = "A labyrinth, one traveller and one hour to find the way out.";
                subtitles.SetActive(false);
                SplashScript splashScript = new GameObject("SplashScript").AddComponent<SplashScript>();
                splashScript.splash = splash;
                splashScript.subtitles = subtitles;
                splashScript.speed = 100;
                splashScript.finalY = 500;
                break;
            case "Gameplay":
                GameObject gameManager = new GameObject("GameManager");
                gameManager.AddComponent<GameManager>().MessageLabel = gameManager.AddComponent<UILabel>();
                GameObject timeCounter = new GameObject("TimeCounter");
                timeCounter.AddComponent<TimeCounter>().TimeLabel = timeCounter.AddComponent<UILabel>();
                break;
            case "Outro":
                GameObject credits = new GameObject("Credits");
                credits.AddComponent<UILabel>().text = "Thanks for playing.";
                OutroScript outroScript = new GameObject("OutroScript").AddComponent<OutroScript>();
                outroScript.subtitles = credits;
                outroScript.speed = 100;
                outroScript.finalY = 500;
                break;
        }
    }
}
