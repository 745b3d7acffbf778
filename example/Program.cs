// Starts the game and plays it from typed commands, one a line, until standard input ends.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

Scenes.Register();
SceneManager.LoadScene(Scenes.First);
var moves = new Dictionary<string, (string Axis, float Value)>
{
    ["left"] = ("Horizontal", -1),
    ["right"] = ("Horizontal", 1),
    ["up"] = ("Vertical", 1),
    ["down"] = ("Vertical", -1)
};
string line;
while ((line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    int frames = 1;
    // A move or a wait takes a positive frame count, as in "left 10". A missing or bad count makes
    // the whole line unknown. A wait sets no axis, so the frames just run.
    if (words.Length == 2 && (moves.ContainsKey(words[0]) || words[0] == "wait") && int.TryParse(words[1], out frames) && frames > 0)
    {
        if (moves.TryGetValue(words[0], out var move))
            Host.Hold(move.Axis, move.Value);
    }
    else if (words.Length == 1 && words[0] is "fire1" or "fire2" or "fire3")
    {
        // The fifth character is the digit, so "fire2" presses "Fire2". Frames stays 1, so a press
        // runs one frame.
        Host.Press("Fire" + words[0][4]);
    }
    else
    {
        Console.WriteLine($"not a command: {line}");
        continue;
    }
    for (int i = 0; i < frames; i++)
        Host.RunFrame(Scenes.Frame);
    // Both axes are released after the run, so a move lasts only for its command's frames.
    Host.Hold("Horizontal", 0);
    Host.Hold("Vertical", 0);
    Console.WriteLine(Scenes.Describe());
}
