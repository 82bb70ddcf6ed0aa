// The host's part: runs frames from the commands on standard input (README.md lists them), one status line
// after each command.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

// Invariant culture makes float.Parse take a point as the decimal mark and makes the F2 numbers in
// Status print with one.
CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
Level.Load();
string line;
while ((line = Console.ReadLine()) != null)
{
    // Extra spaces are dropped, and a blank line runs nothing and prints nothing.
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0)
    {
        continue;
    }
    // The second word is the frame count when it is a whole number, and 1 otherwise: "D 10" holds
    // D for 10 frames, and "wait x" waits one frame.
    int count = words.Length > 1 && int.TryParse(words[1], out int n) ? n : 1;
    if (words[0] == "wait")
    {
        Frames(count);
    }
    else if (words[0] == "mouse" && words.Length == 3)
    {
        // Only moves the pointer and runs no frame; the next command's frames read it.
        Input.mousePosition = new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0f);
    }
    else if (words[0] == "restart")
    {
        GameManager.I.RestartGame();
        // One frame after the reload gives the new behaviours their Start.
        Engine.Frame();
    }
    else
    {
        // Keys are joined with '+' and matched to KeyCode names without regard to case, so "w+d 5"
        // holds W and D together for five frames.
        string[] names = words[0].Split('+');
        KeyCode[] keys = new KeyCode[names.Length];
        bool known = true;
        for (int i = 0; i < names.Length; i++)
        {
            // &= tries every name and fails the command if any one is unknown. "mouse" with the
            // wrong word count also lands here and is reported.
            known &= Enum.TryParse(names[i], true, out keys[i]);
        }
        if (!known)
        {
            Console.WriteLine("unknown command: " + line);
            continue;
        }
        Frames(count, keys);
        // A last frame with nothing held makes the keys read as released, so the next command
        // starts from no keys. "Space" gives a key down on its first frame and a key up on this
        // one.
        Engine.Frame();
    }
    Console.WriteLine(Status());
}

static void Frames(int count, params KeyCode[] keys)
{
    for (int i = 0; i < count; i++)
    {
        Engine.Frame(keys);
    }
}

static string Status()
{
    GameManager manager = GameManager.I;
    PlayerController player = manager.Player;
    Transform body = player.transform;
    string goal = player.CurrentGoal == null ? "none" : player.CurrentGoal.name;
    string attained = (manager.attainedGoalA ? "A" : "") + (manager.attainedGoalB ? "B" : "") + (manager.attainedGoalC ? "C" : "");
    // A destroyed goal compares equal to null through Object's == and prints as gone; the index
    // picks its letter.
    IEnumerable<string> goals = new[] { manager.goalA, manager.goalB, manager.goalC }
        .Select((g, i) => "ABC"[i] + "=" + (g == null ? "gone" : (Vector2)g.transform.position + " " + g.GetComponent<SpriteRenderer>().sprite.name));
    // FindObjectsOfType lists components of active objects only, so templates and hidden objects
    // don't count.
    IEnumerable<string> guards = GameObject.FindObjectsOfType<Enemy>().Select(e => (Vector2)e.transform.position + (e.Aware ? " aware" : " calm"));
    Dictionary<string, GameObject> screens = new Dictionary<string, GameObject>
    {
        ["title"] = manager.titlePage, ["instructions"] = manager.InstructionsUI, ["building"] = manager.BuildingUI,
        ["popup"] = manager.kimUI, ["alert"] = manager.alertRedFlash, ["gameover"] = manager.gameOverCanvas
    };
    // A screen under a hidden parent is not listed.
    IEnumerable<string> shown = screens.Where(s => s.Value.activeInHierarchy).Select(s => s.Key);
    string alert = manager.alertRedFlash.activeInHierarchy ? $" alert alpha {manager.alertRedFlash.GetComponent<UnityEngine.UI.Image>().color.a:F2}" : "";
    return $"t={Time.time:F2} player={(Vector2)body.position} facing={body.rotation.eulerAngles.z:F0} crouched={player.crouched}"
        + $" sprite={player.GetComponent<SpriteRenderer>().sprite.name} goal={goal} attained=[{attained}] {string.Join(" ", goals)}"
        + $" guards=[{string.Join(", ", guards)}] bullets={GameObject.FindObjectsOfType<Bullet>().Length}"
        + $" shows=[{string.Join(" ", shown)}]{alert} text=\"{manager.gameOverText.text}\"";
}
