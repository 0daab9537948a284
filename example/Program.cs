// The start: builds the level and plays it from typed commands, one a line, doing the host's part
// of the engine: it runs the frames, holds the keys and clicks the buttons.
using System;
using System.Globalization;
using UnityEngine;

// Builds the level, runs one frame so its behaviours wake and start, then plays typed commands
// until input ends or the game quits, printing the time, player position and health after each
// accepted one; Run turns seconds into whole frames.
Level.Load();
Engine.Frame();
string line;
while (Application.isPlaying && (line = Console.ReadLine()) != null)
{
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0) continue;
    if (!Play(words)) Console.WriteLine($"cannot read \"{line}\" (commands: click, move, crouch, jump, wait)");
    else Console.WriteLine($"[{Time.time,7:F2}] player at {Level.player.transform.position}, health {Level.health.playerHealth}");
}

static bool Play(string[] words)
{
    float[] n = new float[words.Length];
    for (int i = 1; i < words.Length; i++)
        if (!float.TryParse(words[i], NumberStyles.Float, CultureInfo.InvariantCulture, out n[i])) n[i] = float.NaN;
    switch (words[0], words.Length)
    {
        case ("click", 2):
            Action button = words[1] switch
            {
                "StartButton" => Level.gm.StartButton,
                "Controls" => Level.gm.Controls,
                "Back" => Level.gm.Back,
                "Restart" => Level.gm.Restart,
                "ExitGame" => Level.gm.ExitGame,
                _ => null
            };
            if (button == null) return false;
            button();
            // One frame is run so that the click's results are processed before the status line
            // prints.
            Run(Engine.frameTime);
            return true;
        case ("move", 4) when Math.Abs(n[1]) <= 1 && Math.Abs(n[2]) <= 1 && n[3] >= 0:
            Input.axes["Horizontal"] = n[1];
            Input.axes["Vertical"] = n[2];
            Run(n[3]);
            Input.axes.Clear();
            return true;
        case ("crouch", 2) when words[1] is "on" or "off":
            if (words[1] == "on") Input.keys.Add(KeyCode.C);
            else Input.keys.Remove(KeyCode.C);
            return true;
        case ("jump", 1):
            // Jump runs no frame; the press is read by the next frame that a move or wait runs,
            // and cleared after it.
            Input.buttonsDown.Add("Jump");
            return true;
        case ("wait", 2) when n[1] >= 0:
            Run(n[1]);
            return true;
    }
    return false;
}

static void Run(float seconds)
{
    // Rounds to whole frames: 0.5 s is 30 frames, and up to half a frame, 1/120 s, runs none.
    for (int i = 0; i < Math.Round(seconds / Engine.frameTime) && Application.isPlaying; i++) Engine.Frame();
}
