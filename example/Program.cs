// Starts the game and plays it from typed commands, one a line, until standard input ends.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

Scenes.Register();
SceneManager.LoadScene(Scenes.First);
string[] moves = { "left", "right", "up", "down" };
string line;
while ((line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    int frames = 1;
    int move = words.Length == 2 ? Array.IndexOf(moves, words[0]) : -1;
    if (words.Length == 2 && (move >= 0 || words[0] == "wait") && int.TryParse(words[1], out frames) && frames > 0)
    {
        if (move >= 0)
            Host.Hold(move < 2 ? "Horizontal" : "Vertical", move == 1 || move == 2 ? 1 : -1);
    }
    else if (words.Length == 1 && words[0] is "fire1" or "fire2" or "fire3")
    {
        Host.Press("Fire" + words[0][4]);
    }
    else
    {
        Console.WriteLine($"not a command: {line}");
        continue;
    }
    for (int i = 0; i < frames; i++)
        Host.RunFrame(Scenes.Frame);
    Host.Hold("Horizontal", 0);
    Host.Hold("Vertical", 0);
    Console.WriteLine(Scenes.Describe());
}
