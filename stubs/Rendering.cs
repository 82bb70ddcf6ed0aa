// Plain stand-in of the Unity engine's scripting API, not the engine: the camera, animator and sprites draw
// nothing; they keep what the scripts set so that it can be printed. Sprites are blank placeholder art.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Component
    {
        // The screen is 1280 x 720 pixels at 100 pixels a world unit; its centre is the camera's position.
        private const float ScreenWidth = 1280f;
        private const float ScreenHeight = 720f;
        private const float PixelsPerUnit = 100f;

        public static Camera main => FindObjectOfType<Camera>();

        public Vector3 ScreenToWorldPoint(Vector3 screen)
        {
            Vector3 centre = transform.position;
            return new Vector3(centre.x + (screen.x - ScreenWidth / 2f) / PixelsPerUnit, centre.y + (screen.y - ScreenHeight / 2f) / PixelsPerUnit, screen.z);
        }
    }

    public class Animator : Component
    {
        public string State { get; private set; }

        public string LastTrigger { get; private set; }

        public void Play(string stateName) => State = stateName;

        public void SetTrigger(string name) => LastTrigger = name;

        public Dictionary<string, bool> Bools { get; } = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => Bools[name] = value;
    }

    public class Sprite : Object
    {
        public Sprite(string name) => this.name = name;
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite { get; set; }

        public int sortingOrder { get; set; }
    }
}
