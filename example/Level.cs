// The host's part: builds the level in code, as the scene would hold it, and registers it as build index 0.
// Objects update in the order they are made here.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Level
{
    /// <summary>
    /// Layer numbers are bit positions: Physics2D.Raycast keeps a circle only when bit 1 &lt;&lt;
    /// layer is set in its mask, so a mask for walls alone is 1 &lt;&lt; 11, which is 2048.
    /// </summary>
    public const int PlayerLayer = 8;
    public const int WaypointLayer = 10;
    public const int WallLayer = 11;

    public static void Load()
    {
        // Register must come first because LoadScene looks the builder up by index. LoadScene then
        // destroys every object in Engine.Scene before calling Build, so calling Load again, as
        // the tests do, leaves only the new objects.
        SceneManager.Register(0, Build);
        SceneManager.LoadScene(0);
    }

    // A GameObject with a circle collider: walls, waypoints, guards and goals are circles here.
    public static GameObject Circle(string name, string tag, int layer, Vector2 position, float radius, bool inScene = true)
    {
        // With inScene false the object is kept out of Engine.Scene, and only Instantiate brings a
        // copy in. The collider is added after the Transform, so Instantiate, which copies every
        // component past the first, copies it too.
        GameObject obj = new GameObject(name, inScene) { tag = tag, layer = layer };
        obj.transform.position = position;
        obj.AddComponent<CircleCollider2D>().radius = radius;
        return obj;
    }

    private static void Build()
    {
        // Camera.main is the first active Camera, which is this one. ScreenToWorldPoint puts the
        // screen centre (640, 360) at its x and y, so at the start pixel (740, 360) is world (1,
        // 0).
        new GameObject("Main Camera").AddComponent<Camera>().transform.position = new Vector3(0f, 0f, -10f);

        GameManager manager = new GameObject("GameManager").AddComponent<GameManager>();
        // The tests expect the codes and the transmitter at two different points of goalLocations
        // and the exit at one of exitLocations. All are read on the first frame, so these lists
        // can still be changed before it.
        manager.goalLocations = new List<Vector2> { new Vector2(-6f, 4f), new Vector2(6f, 4f), new Vector2(0f, 7f) };
        manager.exitLocations = new List<Vector2> { new Vector2(0f, -6f), new Vector2(-7f, -5f) };
        // goalPrefab and the bullet below are templates built outside the scene; the
        // SpriteRenderer and Goal added next are copied along with the collider into each
        // instance.
        manager.goalPrefab = Circle("Goal", "Untagged", 0, new Vector2(0f, 0f), 0.5f, false);
        manager.goalPrefab.AddComponent<SpriteRenderer>();
        manager.goalPrefab.AddComponent<Goal>();
        // Sprites are told apart only by name, and Status and the tests read these names back.
        manager.nuclearCodesSprite = new Sprite("codes");
        manager.transmitterSprite = new Sprite("transmitter");
        manager.transmitterOnSprite = new Sprite("transmitter on");
        manager.exitSprite = new Sprite("exit");
        manager.customRed = new Color(0.7f, 0.1f, 0.1f);
        manager.customGreen = new Color(0.1f, 0.6f, 0.2f);

        // The title, instructions and building image start active. Hidden turns off the popup, the
        // alert and the game-over canvas, so none of their behaviours gets Start or Update until
        // something activates them.
        manager.titlePage = new GameObject("Title");
        manager.InstructionsUI = new GameObject("Instructions");
        manager.InstructionsUI.AddComponent<HideAfterSeconds>();
        manager.BuildingUI = new GameObject("BuildingImage");
        manager.BuildingUI.AddComponent<HideAfterSeconds>();
        manager.kimUI = Hidden(new GameObject("Popup"));
        manager.alertRedFlash = Hidden(new GameObject("AlertRedFlash"));
        manager.alertRedFlash.AddComponent<Image>();
        Fade fade = manager.alertRedFlash.AddComponent<Fade>();
        // The alert's alpha is meant to stay between these two colours, 0.1 and 0.6, which the
        // alert test checks to within 0.01.
        fade.lowOpacity = new Color(1f, 0f, 0f, 0.1f);
        fade.highOpacity = new Color(1f, 0f, 0f, 0.6f);
        fade.FadeRate = 1f;
        manager.gameOverCanvas = Hidden(new GameObject("GameOverCanvas"));
        // Children of the canvas count as active only while the canvas is. The win picture is also
        // hidden itself, so showing the canvas shows the text, the red background and the lose
        // picture, but not the win picture.
        manager.gameOverText = Child("GameOverText", manager.gameOverCanvas).AddComponent<Text>();
        manager.gameOverText.text = "MISSION FAILED";
        manager.gameOverBackground = Child("Background", manager.gameOverCanvas).AddComponent<Image>();
        manager.gameOverBackground.color = manager.customRed;
        manager.winPicture = Hidden(Child("WinPicture", manager.gameOverCanvas));
        manager.losePicture = Child("LosePicture", manager.gameOverCanvas);

        GameObject bullet = Circle("Bullet", "Untagged", 0, new Vector2(0f, 0f), 0.05f, false);
        // This one bullet template is handed to both guards through Guard.
        bullet.AddComponent<Bullet>().speed = 0.1f;
        manager.waypoints = new[]
        {
            Circle("Waypoint0", "Waypoint", WaypointLayer, new Vector2(9f, 5f), 0.1f).AddComponent<Waypoint>(),
            Circle("Waypoint1", "Waypoint", WaypointLayer, new Vector2(5f, 0f), 0.1f).AddComponent<Waypoint>(),
            Circle("Waypoint2", "Waypoint", WaypointLayer, new Vector2(-5f, -3f), 0.1f).AddComponent<Waypoint>()
        };
        // The first wall hides Waypoint0 from the guard at (9, 0).
        Circle("Wall", "Wall", WallLayer, new Vector2(9f, 2.5f), 0.6f);
        Circle("Wall", "Wall", WallLayer, new Vector2(3f, -3f), 1f);
        Circle("Wall", "Wall", WallLayer, new Vector2(-3f, 3f), 1f);
        // Guards update before the player, so the frame that takes the transmitter doesn't set them moving
        // before the cutscene begins.
        Enemy[] guards = { Guard(new Vector2(9f, 0f), bullet), Guard(new Vector2(-9f, -3f), bullet) };

        GameObject player = Circle("Player", "Player", PlayerLayer, new Vector2(0f, 0f), 0.25f);
        player.AddComponent<Animator>();
        player.AddComponent<Rigidbody2D>();
        PlayerController controller = player.AddComponent<PlayerController>();
        // The tests expect ten frames with D held to move the player 0.5 units while standing and
        // 0.25 while crouched.
        controller.speed = 0.05f;
        controller.speedScale = 1f;
        controller.interactTime = 1f;
        controller.standingSprite = new Sprite("standing");
        controller.crouchingSprite = new Sprite("crouching");
        player.AddComponent<SpriteRenderer>().sprite = controller.standingSprite;
        // The noise range: untagged, on a layer that the guards' sight does not take.
        GameObject noise = Circle("Noise", "Untagged", 2, player.transform.position, 5f);
        // SetParent keeps the noise circle's world position at the player's, giving it a zero
        // offset, so from then on it follows the player.
        noise.transform.SetParent(player.transform);
        noise.AddComponent<PlayerNoise>();
        manager.Player = controller;
        // Both guards are made before the player exists, so their target can only be set here,
        // after it.
        foreach (Enemy guard in guards)
        {
            guard.tracking = player.transform;
        }
    }

    private static Enemy Guard(Vector2 position, GameObject bullet)
    {
        // Guards are tagged Enemy, sit on layer 0 and have a circle of radius 0.3.
        GameObject guard = Circle("Guard", "Enemy", 0, position, 0.3f);
        guard.AddComponent<Animator>();
        Enemy enemy = guard.AddComponent<Enemy>();
        enemy.speed = 0.02f;
        enemy.reloadDelay = 1f;
        enemy.BulletPrefab = bullet;
        return enemy;
    }

    private static GameObject Child(string name, GameObject parent)
    {
        // The child is put in the scene, but it counts as active only while its parent does.
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        return child;
    }

    private static GameObject Hidden(GameObject obj)
    {
        // Returns the same object so that a call can wrap its construction.
        obj.SetActive(false);
        return obj;
    }
}
