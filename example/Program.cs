// The host's part: it plays the Unity player for the game. Each line of standard input names
// the keys to hold (e.g. "D L") and, optionally, how many frames to hold them ("D L 50").
using System;
using System.Linq;
using UnityEngine;

static class Program
{
    static void Main()
    {
        Debug.quiet = true;
        Host.Reset();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            int frames = words.Length > 0 && int.TryParse(words[^1], out int n) ? n : 30;
            foreach (var w in words.Where(w => !int.TryParse(w, out _)))
                if (Enum.TryParse(w, true, out KeyCode k)) Input.SetKey(k, true);
            Host.Step(frames);
            Input.ReleaseAll();
            Console.WriteLine($"after {Time.frameCount} frames");
        }
    }
}
