// The start: builds the scenes on the engine stand-in, from the Menu on, and plays the game with the
// commands read from stdin (see README).
using System;
using System.Globalization;
using UnityEngine;

// An argument of "Android" sets the platform the scripts read. Any other argument, or none, keeps
// the default LinuxPlayer.
if (args.Length > 0 && args[0] == "Android") Application.platform = RuntimePlatform.Android;
Scenes.Register();
// Register has to run first, because Load looks the scene up by name. Start waits for the first
// Frame.
Engine.Load("Menu");
string line;
// The loop ends at the end of input or once a script calls Application.Quit.
while (!Engine.Quit && (line = Console.ReadLine()) != null)
{
    string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    switch (word.Length > 0 ? word[0] : string.Empty)
    {
        case "wait":
            // Seconds become frames at 0.02 s each, so "wait 1.5" runs 75 frames. The loop stops
            // early if the game quits.
            for (int frame = (int)Math.Round(Number(word[1]) / Time.deltaTime); frame > 0 && !Engine.Quit; frame--) Engine.Frame();
            break;
        case "key":
            // Frame clears Keys, Click and Touches at its end, so each input lasts exactly one
            // frame.
            Engine.Keys.Add(Enum.Parse<KeyCode>(word[1]));
            Engine.Frame();
            break;
        case "click":
            Engine.Click = new Vector2(Number(word[1]), Number(word[2]));
            Engine.Frame();
            break;
        case "touch":
            Engine.Touches = new[] { new Touch { position = new Vector2(Number(word[1]), Number(word[2])), phase = Enum.Parse<TouchPhase>(word[3]) } };
            Engine.Frame();
            break;
        case "look":
            // This prints the previous frame's GUI draws, with "-" where no background texture was
            // set.
            foreach (var drawn in Engine.Drawn) Console.WriteLine(drawn.kind + " " + drawn.rect + " " + (drawn.texture ?? "-") + " \"" + drawn.text + "\"");
            GameObject master = GameObject.Find("Master");
            if (master != null) Console.WriteLine("Master " + master.transform.position + " facing " + master.transform.eulerAngles.y);
            break;
        default:
            Console.WriteLine("commands: wait S | key NAME | click X Y | touch X Y PHASE | look");
            break;
    }
}

// Invariant culture makes "0.5" parse the same under any locale.
float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);
