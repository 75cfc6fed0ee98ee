// The console start: it does the engine's part for the game. It builds scene 0 in code, runs the
// frames, turns typed lines into keypad presses and shows the board and the sounds as text.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Registers the builder of scene 0. The prefabs and clips are blank placeholder assets, made
    /// once before any scene loads, so that no scene holds them.
    /// </summary>
    public static void AddScenes()
    {
        GameObject xPrefab = new GameObject("X");
        GameObject oPrefab = new GameObject("O");
        AudioClip xSound = new AudioClip("cross");
        AudioClip oSound = new AudioClip("nought");
        SceneManager.builders[0] = () =>
        {
            GameObject resultText = new GameObject("Result");
            resultText.AddComponent<Text>();
            GameObject game = new GameObject("Manager");
            game.AddComponent<AudioSource>();
            Manager manager = game.AddComponent<Manager>();
            manager.xPrefab = xPrefab;
            manager.oPrefab = oPrefab;
            manager.xSound = xSound;
            manager.oSound = oSound;
            manager.resultText = resultText;
            new GameObject("Restart").AddComponent<Restart>();
        };
    }

    /// <summary>
    /// The first component of type T in the scene that runs.
    /// </summary>
    public static T Find<T>()
    {
        return Engine.objects.Select(o => o.GetComponent<T>()).First(c => c != null);
    }

    static void Main()
    {
        AddScenes();
        SceneManager.LoadScene(0);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            List<string> heard = new List<string>();
            if (line == "r")
            {
                // A click on the restart button of the scene as it is now.
                Find<Restart>().LoadGame();
            }
            else if (line.Length == 1 && line[0] >= '1' && line[0] <= '9')
            {
                // The key is down for one frame; then, as after every line, a frame runs with no
                // key, as the engine's frames run on while the player looks.
                Input.Press(KeyCode.Keypad1 + (line[0] - '1'));
                Engine.RunFrame();
                heard.AddRange(AudioSource.played);
            }
            Engine.RunFrame();
            heard.AddRange(AudioSource.played);
            Show(heard);
        }
    }

    /// <summary>
    /// The board top-down in keypad layout (grid row x is world x, column y is world z), the clips
    /// heard and the result text.
    /// </summary>
    static void Show(List<string> heard)
    {
        char[][] rows = { "...".ToCharArray(), "...".ToCharArray(), "...".ToCharArray() };
        foreach (GameObject mark in Engine.objects.Where(o => o.name == "X" || o.name == "O"))
        {
            rows[(int)mark.position.x][(int)mark.position.z] = mark.name[0];
        }
        Console.WriteLine();
        foreach (char[] row in rows)
        {
            Console.WriteLine(new string(row));
        }
        if (heard.Count > 0)
        {
            Console.WriteLine("sound: " + string.Join(", ", heard));
        }
        string result = Find<Text>().text;
        if (result != "")
        {
            Console.WriteLine(result);
        }
    }
}
