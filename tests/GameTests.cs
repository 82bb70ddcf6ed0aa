/*
 * xUnit tests that drive the game through the stub engine. Each test starts from Level.Load or
 * Play.Start, runs frames with chosen keys held through Play.Frames or Engine.Frame, and then
 * checks GameManager fields, transforms, sprite names and which screens are active. Engine.Scene,
 * Input and Time are static and shared by every test. FrameCount is never reset, so Time.time
 * keeps rising across tests and reloads, and timings are checked as frame counts relative to the
 * test's own start. Tests that depend on the player's facing set Input.mousePosition themselves.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests
{
    [Fact]
    public void TitlePageFreezesPlayUntilAKeyIsPressed()
    {
        GameManager manager = Play.Start(dismissTitle: false);
        Transform player = manager.Player.transform;
        Enemy guard = Play.Guards()[0];
        guard.Aware = true;
        Vector3 guardAt = guard.transform.position;
        // At the start the camera is at the origin, so pixel (740, 360) is world (1, 0), one unit
        // to the player's right.
        Input.mousePosition = new Vector3(740f, 360f, 0f);
        Play.Frames(30);
        Assert.True(manager.titlePage.activeInHierarchy);
        Assert.Equal(0f, player.rotation.eulerAngles.z);
        // The guard has not moved although it was set aware, and the player has not turned toward
        // the mouse.
        Assert.Equal(guardAt, guard.transform.position);

        // One frame with Space held ends the title page, and the next frames run with no keys.
        Play.Frames(1, KeyCode.Space);
        Play.Frames(30);
        Assert.False(manager.titlePage.activeInHierarchy);
        // With the mouse straight to the right, the facing reads back as -90.
        Assert.Equal(-90f, player.rotation.eulerAngles.z, 3);
        Assert.NotEqual(guardAt, guard.transform.position);
    }

    [Fact]
    public void GoalsAppearAtDistinctSpotsFromTheLists()
    {
        for (int i = 0; i < 10; i++)
        {
            // Each pass rebuilds the level. The goals are placed during the first frame, which is
            // why goalLocations can still be cut down before it further below.
            Level.Load();
            GameManager manager = GameManager.I;
            // These are copies, so the assertions below compare with the lists as they were before
            // the frame.
            List<Vector2> spots = manager.goalLocations.ToList();
            List<Vector2> exits = manager.exitLocations.ToList();
            Engine.Frame();
            Vector2 codes = manager.goalA.transform.position;
            Vector2 transmitter = manager.goalB.transform.position;
            Assert.Contains(codes, spots);
            Assert.Contains(transmitter, spots);
            Assert.NotEqual(codes, transmitter);
            Assert.Contains((Vector2)manager.goalC.transform.position, exits);
            Assert.Equal("codes", manager.goalA.GetComponent<SpriteRenderer>().sprite.name);
            Assert.Equal("transmitter", manager.goalB.GetComponent<SpriteRenderer>().sprite.name);
            Assert.Equal("exit", manager.goalC.GetComponent<SpriteRenderer>().sprite.name);
            // The player's first goal is the codes.
            Assert.Same(manager.goalA.GetComponent<Goal>(), manager.Player.CurrentGoal);
        }
        // With one goal spot no goals appear, and Space then takes nothing.
        Level.Load();
        // Leaves only the first spot, (-6, 4).
        GameManager.I.goalLocations.RemoveRange(1, 2);
        Engine.Frame();
        Play.Frames(2, KeyCode.Space);
        Assert.Null(GameManager.I.goalA);
    }

    [Fact]
    public void KeysMoveThePlayerAndTheCameraFollows()
    {
        Transform player = Play.Start().Player.transform;
        // Pixel (640, 460) is world (0, 1), straight above the player while the camera sits at the
        // origin.
        Input.mousePosition = new Vector3(640f, 460f, 0f);
        // Ten frames with W and D move the player 0.05 a frame on each axis, to (0.5, 0.5).
        Play.Frames(10, KeyCode.W, KeyCode.D);
        Assert.Equal(0.5f, player.position.x, 3);
        Assert.Equal(0.5f, player.position.y, 3);
        Assert.Equal(new Vector3(player.position.x, player.position.y, -10f), Camera.main.transform.position);
        Play.Frames(10, KeyCode.A, KeyCode.S);
        Assert.Equal(0f, player.position.x, 3);
        Assert.Equal(0f, player.position.y, 3);
        // One hundred pixels left of the centre is world (-1, 0) from the player at the origin,
        // which reads as a facing of 90.
        Input.mousePosition = new Vector3(540f, 360f, 0f);
        Play.Frames(1);
        Assert.Equal(90f, player.rotation.eulerAngles.z, 3);
    }

    [Fact]
    public void LeftShiftCrouchesAndStandsAgain()
    {
        PlayerController player = Play.Start().Player;
        // One frame with LeftShift crouches the player; the following frames hold D alone, so the
        // shift is released.
        Play.Frames(1, KeyCode.LeftShift);
        Assert.True(player.crouched);
        Assert.Equal(2.5f, player.noise.radius);
        Assert.Equal("crouching", player.GetComponent<SpriteRenderer>().sprite.name);
        Play.Frames(10, KeyCode.D);
        // Crouched, ten frames move the player half as far: 0.25 instead of 0.5.
        Assert.Equal(0.25f, player.transform.position.x, 3);

        Play.Frames(1, KeyCode.LeftShift);
        Assert.False(player.crouched);
        Assert.Equal(5f, player.noise.radius);
        Assert.Equal("standing", player.GetComponent<SpriteRenderer>().sprite.name);
        Play.Frames(10, KeyCode.D);
        // Standing again, ten more frames add 0.5 to the 0.25.
        Assert.Equal(0.75f, player.transform.position.x, 3);
    }

    [Fact]
    public void InstructionsHideAfterThreeSecondsAndTheBuildingImageThreeSecondsLater()
    {
        GameManager manager = Play.Start(dismissTitle: false);
        // Three seconds is 180 frames at 60 a second, which falls between the 175 and 185 frames
        // counted here. The building image goes at six seconds, between 355 and 365.
        Play.Frames(175);
        Assert.True(manager.InstructionsUI.activeInHierarchy);
        Play.Frames(10);
        Assert.False(manager.InstructionsUI.activeInHierarchy);
        Assert.True(manager.BuildingUI.activeInHierarchy);
        Play.Frames(170);
        Assert.True(manager.BuildingUI.activeInHierarchy);
        Play.Frames(10);
        Assert.False(manager.BuildingUI.activeInHierarchy);
    }

    [Fact]
    public void AlertPulsesBetweenItsTwoColours()
    {
        GameManager manager = Play.Start();
        // Activated by hand, so its Fade gets Start on the next frame; behaviours on a hidden
        // object are never started.
        manager.alertRedFlash.SetActive(true);
        Fade fade = manager.alertRedFlash.GetComponent<Fade>();
        List<float> alphas = new List<float>();
        // 120 frames are two seconds.
        for (int i = 0; i < 120; i++)
        {
            Engine.Frame();
            alphas.Add(manager.alertRedFlash.GetComponent<Image>().color.a);
        }
        // The 0.01 margin allows for frames that land near the turning points rather than on them.
        Assert.InRange(alphas.Min(), fade.lowOpacity.a, fade.lowOpacity.a + 0.01f);
        Assert.InRange(alphas.Max(), fade.highOpacity.a - 0.01f, fade.highOpacity.a);
    }

    [Fact]
    public void RestartBuildsTheLevelAnew()
    {
        GameManager old = Play.Start();
        GameObject oldCodes = old.goalA;
        old.RestartGame();
        Engine.Frame();
        GameManager manager = GameManager.I;
        Assert.NotSame(old, manager);
        // The old manager and goal are destroyed, so Object's == makes them equal null even though
        // the references still exist.
        Assert.True(old == null);
        Assert.True(oldCodes == null);
        Assert.Single(GameObject.FindObjectsOfType<GameManager>());
        // Only three goals are found because the goal template is outside Engine.Scene, so
        // FindObjectsOfType doesn't count it.
        Assert.Equal(3, GameObject.FindObjectsOfType<Goal>().Length);
        Assert.True(manager.titlePage.activeInHierarchy);
        Assert.Same(manager.goalA.GetComponent<Goal>(), manager.Player.CurrentGoal);
    }
}
