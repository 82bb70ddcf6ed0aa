// Plain stand-in of the Unity engine's scripting API, not the engine: objects, components, transforms,
// behaviours and their coroutines, with only the members that src/ and example/ call.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
#pragma warning disable CS0660, CS0661 // == is overloaded only so that a destroyed object equals null, as in Unity
    public class Object
    {
        internal bool _destroyed;

        public virtual string name { get; set; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a._destroyed;
            bool bNull = b is null || b._destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        // Puts a copy of the original, with copies of its components and their field values, into the scene.
        public static GameObject Instantiate(GameObject original)
        {
            GameObject copy = new GameObject(original.name + "(Clone)") { tag = original.tag, layer = original.layer };
            copy.SetActive(original.activeSelf);
            copy.transform.position = original.transform.position;
            copy.transform.rotation = original.transform.rotation;
            foreach (Component component in original._components.Skip(1))
            {
                copy.Adopt(component.CopyFor());
            }
            return copy;
        }

        // Takes effect at the end of the frame.
        public static void Destroy(Object obj) => Engine.PendingDestroys.Add(obj);

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.Scene.Where(g => g.activeInHierarchy).SelectMany(g => g._components.OfType<T>()).ToArray();

        internal virtual void DestroyNow() => _destroyed = true;
    }
#pragma warning restore CS0660, CS0661

    public class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();

        // A prefab is made with inScene false: it neither updates nor collides until Instantiate copies it in.
        public GameObject(string name, bool inScene = true)
        {
            this.name = name;
            tag = "Untagged";
            activeSelf = true;
            Adopt(new Transform());
            if (inScene)
            {
                Engine.Scene.Add(this);
            }
        }

        public string tag { get; set; }

        public int layer { get; set; }

        public bool activeSelf { get; private set; }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public Transform transform => (Transform)_components[0];

        /// <summary>
        /// Only sets the flag; Unity would also send OnEnable or OnDisable.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T GetComponent<T>() => _components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new() => (T)Adopt(new T());

        internal Component Adopt(Component component)
        {
            component.gameObject = this;
            _components.Add(component);
            return component;
        }

        /// <summary>
        /// No OnDestroy message is sent, unlike Unity.
        /// </summary>
        internal override void DestroyNow()
        {
            base.DestroyNow();
            Engine.Scene.Remove(this);
            foreach (Component component in _components)
            {
                component.DestroyNow();
            }
            foreach (Transform child in transform._children)
            {
                child.gameObject.DestroyNow();
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public string tag => gameObject.tag;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal virtual Component CopyFor() => (Component)MemberwiseClone();
    }

    public class Transform : Component
    {
        internal readonly List<Transform> _children = new List<Transform>();
        private Vector3 _localPosition;

        public Transform parent { get; private set; }

        public Quaternion rotation { get; set; }

        // World position; a child keeps its offset from its parent.
        public Vector3 position
        {
            // Unlike Unity, a parent's rotation does not turn the child's offset; the offset is
            // simply added.
            get => parent == null ? _localPosition : parent.position + _localPosition;
            set => _localPosition = parent == null ? value : value - parent.position;
        }

        public Transform GetChild(int index) => _children[index];

        // Keeps the world position, as Unity's SetParent does by default.
        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            parent?._children.Remove(this);
            parent = newParent;
            newParent?._children.Add(this);
            position = world;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool _started;
        private List<Routine> _routines = new List<Routine>();

        // Runs the routine up to its first yield now; the engine resumes it once its wait is over.
        public void StartCoroutine(IEnumerator routine) => Advance(new Routine { Steps = routine });

        internal void ResumeCoroutines()
        {
            // A coroutine stops when its object is deactivated.
            if (!gameObject.activeInHierarchy)
            {
                _routines.Clear();
                return;
            }
            foreach (Routine routine in _routines.ToList())
            {
                if (routine.YieldFrame < Engine.FrameCount && Time.time >= routine.ResumeAt)
                {
                    Advance(routine);
                }
            }
        }

        internal override Component CopyFor()
        {
            MonoBehaviour copy = (MonoBehaviour)base.CopyFor();
            copy._started = false;
            copy._routines = new List<Routine>();
            return copy;
        }

        private void Advance(Routine routine)
        {
            _routines.Remove(routine);
            if (routine.Steps.MoveNext())
            {
                routine.ResumeAt = Time.time + (routine.Steps.Current is WaitForSeconds wait ? wait.Seconds : 0f);
                routine.YieldFrame = Engine.FrameCount;
                _routines.Add(routine);
            }
        }

        private sealed class Routine
        {
            public IEnumerator Steps;
            public float ResumeAt;
            public int YieldFrame;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float Seconds;

        public WaitForSeconds(float seconds) => Seconds = seconds;
    }
}
