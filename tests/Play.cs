using UnityEngine;
using Xunit;

// The engine stand-in keeps its scene in static state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives the example's level through the engine stand-in, as the example's command loop does.
public static class Play
{
    // Builds the level and runs its first frame; unless told otherwise, a key press then hides the title page.
    public static GameManager Start(bool dismissTitle = true)
    {
        Level.Load();
        Engine.Frame();
        if (dismissTitle)
        {
            Engine.Frame(KeyCode.Space);
            Engine.Frame();
        }
        return GameManager.I;
    }

    public static void Frames(int count, params KeyCode[] keys)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.Frame(keys);
        }
    }

    public static Enemy[] Guards()
    {
        return GameObject.FindObjectsOfType<Enemy>();
    }

    // Out of the player's noise and sight, and of reach of every waypoint.
    public static void SendGuardsAway()
    {
        foreach (Enemy guard in Guards())
        {
            guard.transform.position = new Vector3(100f, guard.transform.position.y);
        }
    }

    // Puts the player on the goal and holds Space for the given frames, then lets go.
    public static void Take(GameObject goal, int frames = 62)
    {
        GameManager.I.Player.transform.position = goal.transform.position;
        Frames(frames, KeyCode.Space);
        Engine.Frame();
    }

    public static void TakeCodesAndTransmitter()
    {
        SendGuardsAway();
        Take(GameManager.I.goalA);
        Take(GameManager.I.goalB);
    }
}
