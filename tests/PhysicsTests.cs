/*
 * Drives the whole level one frame at a time through the Play helpers and checks what the player
 * sees: the order in which goals are taken, the transmitter cutscene, the win and lose screens,
 * when guards become and stay aware, and how guards shoot, walk and patrol. Each test starts from
 * a fresh level with the title page dismissed. Each test then moves the player or the guards by
 * hand to set up distances and lines of sight.
 */
using UnityEngine;
using Xunit;

public class PhysicsTests
{
    [Fact]
    public void GoalsAreTakenInOrderByHoldingSpace()
    {
        GameManager manager = Play.Start();
        Play.SendGuardsAway();
        PlayerController player = manager.Player;
        // Goal C is taken first here and is not counted.
        Play.Take(manager.goalC);
        Assert.False(manager.attainedGoalC);
        // Fifty frames is short of the 62-frame hold that Play.Take uses by default, so goal A
        // stays open.
        Play.Take(manager.goalA, 50);
        Assert.False(manager.attainedGoalA);
        // Space held since before reaching the goal does not count toward the hold.
        player.transform.position = new Vector3(0f, 0f);
        Play.Frames(70, KeyCode.Space);
        // Space is still down from the 70 frames above when the player lands on the goal, so this
        // hold is not counted either.
        Play.Take(manager.goalA);
        Assert.False(manager.attainedGoalA);

        // Take ends with a frame where Space is released, so this is a fresh 62-frame hold and it
        // counts.
        Play.Take(manager.goalA);
        Assert.True(manager.attainedGoalA);
        // Unity's overloaded == treats a destroyed object as null, so this checks that goal A was
        // removed.
        Assert.True(manager.goalA == null);
        Assert.Same(manager.goalB.GetComponent<Goal>(), player.CurrentGoal);
        Play.Take(manager.goalC);
        Assert.False(manager.attainedGoalC);

        Play.Take(manager.goalB);
        Assert.True(manager.attainedGoalB);
        Assert.Same(manager.goalC.GetComponent<Goal>(), player.CurrentGoal);
    }

    [Fact]
    public void TransmitterStartsACutsceneThatFreezesPlayForThreeSeconds()
    {
        GameManager manager = Play.Start();
        Play.TakeCodesAndTransmitter();
        Assert.Equal("transmitter on", manager.goalB.GetComponent<SpriteRenderer>().sprite.name);
        Assert.True(manager.kimUI.activeInHierarchy);
        Transform player = manager.Player.transform;
        Vector3 playerAt = player.position;
        Transform guard = Play.Guards()[0].transform;
        // The guard is placed three units to the player's right, close enough to react if play
        // were running.
        guard.position = playerAt + new Vector3(3f, 0f);
        // Even with W held for 150 frames, the player does not move and the guard does not turn.
        Play.Frames(150, KeyCode.W);
        Assert.True(manager.CutsceneRunning);
        Assert.Equal(playerAt, player.position);
        Assert.Equal(0f, guard.rotation.eulerAngles.z);

        // After 40 more frames, 190 in all, the cutscene has ended and play resumes.
        Play.Frames(40, KeyCode.W);
        Assert.False(manager.CutsceneRunning);
        Assert.False(manager.kimUI.activeInHierarchy);
        Assert.True(manager.alertRedFlash.activeInHierarchy);
        Assert.NotEqual(playerAt, player.position);
        Assert.NotEqual(0f, guard.rotation.eulerAngles.z);
    }

    [Fact]
    public void TakingTheExitAfterBothWinsTheMission()
    {
        GameManager manager = Play.Start();
        Play.TakeCodesAndTransmitter();
        // These 185 frames run past the 150 at which the cutscene is still running, so the exit
        // can be taken.
        Play.Frames(185);
        Play.Take(manager.goalC);
        Assert.True(manager.GameOver);
        Assert.True(manager.gameOverCanvas.activeInHierarchy);
        Assert.Equal("MISSION SUCCESS!", manager.gameOverText.text);
        Assert.Equal(manager.customGreen, manager.gameOverBackground.color);
        Assert.True(manager.winPicture.activeInHierarchy);
        Assert.False(manager.losePicture.activeInHierarchy);
        Assert.False(manager.alertRedFlash.activeInHierarchy);
    }

    [Fact]
    public void NoiseWakesGuardsThatCalmOnlyBeforeTheTransmitter()
    {
        GameManager manager = Play.Start();
        Enemy[] guards = Play.Guards();
        Transform guard = guards[0].transform;
        Vector3 playerAt = manager.Player.transform.position;
        // At 4.5 units only this guard becomes aware. At 8 units it calms again.
        guard.position = playerAt + new Vector3(4.5f, 0f);
        Play.Frames(1);
        Assert.True(guards[0].Aware);
        Assert.False(guards[1].Aware);
        guard.position = playerAt + new Vector3(8f, 0f);
        Play.Frames(1);
        Assert.False(guards[0].Aware);
        // After one frame with LeftShift held, the same 4.5-unit distance no longer wakes the
        // guard.
        Play.Frames(1, KeyCode.LeftShift);
        guard.position = playerAt + new Vector3(4.5f, 0f);
        Play.Frames(1);
        Assert.False(guards[0].Aware);

        Play.TakeCodesAndTransmitter();
        Assert.True(guards[0].Aware);
        Assert.True(guards[1].Aware);
        guard.position = manager.Player.transform.position + new Vector3(2f, 0f);
        Play.Frames(1);
        // The guard is moved far away, yet it stays aware once the transmitter is on.
        guard.position = new Vector3(100f, 0f);
        Play.Frames(1);
        Assert.True(guards[0].Aware);
    }

    [Fact]
    public void GuardFacesAndShootsThePlayerItSeesThenWalksWhileReloading()
    {
        GameManager manager = Play.Start();
        Play.SendGuardsAway();
        Transform guard = Play.Guards()[0].transform;
        Vector3 playerAt = manager.Player.transform.position;
        // A wall between them hides the player.
        GameObject wall = Level.Circle("Wall", "Wall", Level.WallLayer, playerAt + new Vector3(1f, 0f), 0.3f);
        guard.position = playerAt + new Vector3(3f, 0f);
        // The wall blocks the guard's sight, so no bullet appears for 70 frames.
        for (int i = 0; i < 70; i++)
        {
            Engine.Frame();
            Assert.Empty(GameObject.FindObjectsOfType<Bullet>());
        }
        wall.SetActive(false);
        // The guard is put back because it may have moved during those frames.
        guard.position = playerAt + new Vector3(3f, 0f);
        for (int i = 0; i < 70 && GameObject.FindObjectsOfType<Bullet>().Length == 0; i++)
        {
            Engine.Frame();
        }
        Assert.Single(GameObject.FindObjectsOfType<Bullet>());
        Assert.Equal(90f, guard.rotation.eulerAngles.z, 3);
        float x = guard.position.x;
        Play.Frames(10);
        // With its one bullet still in flight, the guard walks 0.2 units toward the player in 10
        // frames, 0.02 per frame, and fires no second shot.
        Assert.Equal(x - 0.2f, guard.position.x, 3);
        Assert.Single(GameObject.FindObjectsOfType<Bullet>());
    }

    [Fact]
    public void GuardThatCannotSeeThePlayerWalksToVisibleWaypointsInTurn()
    {
        Play.Start();
        Enemy guard = Play.Guards()[0];
        Assert.Equal(new Vector3(9f, 0f), guard.transform.position);
        guard.Aware = true;
        // Waypoint0, first in the list, is behind a wall, so the guard heads for Waypoint1 at (5, 0).
        Play.Frames(100);
        // At 0.02 units per frame, 100 frames take the guard from x = 9 to x = 7 on its way to (5,
        // 0).
        Assert.Equal(7f, guard.transform.position.x, 2);
        Assert.Equal(0f, guard.transform.position.y, 3);
        // From Waypoint1, Waypoint0 at (9, 5) is in view.
        Play.Frames(120);
        // The guard reaches Waypoint1 after about 100 more frames and then climbs toward (9, 5).
        Assert.True(guard.transform.position.x > 5f && guard.transform.position.y > 0f);
    }

    [Fact]
    public void BulletFliesStraightUntilAWallStopsItOrThePlayerIsHit()
    {
        GameManager manager = Play.Start();
        Play.SendGuardsAway();
        Play.Guards()[0].transform.position = new Vector3(3f, 0f);
        for (int i = 0; i < 70 && GameObject.FindObjectsOfType<Bullet>().Length == 0; i++)
        {
            Engine.Frame();
        }
        Transform bullet = GameObject.FindObjectOfType<Bullet>().transform;
        Vector3 from = bullet.position;
        // The wall sits 0.8 units along the bullet's path. With its 0.3 radius, the edge is 0.5
        // units away.
        GameObject wall = Level.Circle("Wall", "Wall", Level.WallLayer, new Vector2(from.x - 0.8f, from.y), 0.3f);
        Play.Frames(2);
        // Two frames move the bullet 0.2 units, 0.1 per frame, with y unchanged.
        Assert.Equal(from.x - 0.2f, bullet.position.x, 3);
        Assert.Equal(from.y, bullet.position.y, 3);
        Play.Frames(10);
        Assert.Empty(GameObject.FindObjectsOfType<Bullet>());
        Assert.False(manager.GameOver);

        wall.SetActive(false);
        // With the wall gone, the test waits up to 120 frames for a later shot to hit the player.
        for (int i = 0; i < 120 && !manager.GameOver; i++)
        {
            Engine.Frame();
        }
        // One more frame runs before the lose screen is checked.
        Play.Frames(1);
        Assert.True(manager.gameOverCanvas.activeInHierarchy);
        Assert.Equal("MISSION FAILED", manager.gameOverText.text);
        Assert.True(manager.losePicture.activeInHierarchy);
        Assert.False(manager.winPicture.activeInHierarchy);
    }
}
