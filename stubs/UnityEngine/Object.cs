// Stand-in for the Unity engine's objects, game objects and components: only what the game's
// scripts call. Nothing renders.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        // Set once Destroy has taken the object out of play.
        internal bool destroyed;

        /// <summary>
        /// Returns an unparented copy of a game object, with copies of its components and children.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)(Object)Copy((GameObject)(Object)original);
        }

        private static GameObject Copy(GameObject original)
        {
            GameObject copy = new GameObject(original.name);
            copy.components.Clear();

            foreach (Component component in original.components)
            {
                Component clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;

                if (clone is MonoBehaviour behaviour)
                {
                    behaviour.awoken = false;
                    behaviour.started = false;
                }

                copy.components.Add(clone);
            }

            copy.transform = (Transform)copy.components[0];
            copy.transform.parent = null;
            copy.transform.children = new List<Transform>();

            foreach (Transform child in original.transform.children)
                Copy(child.gameObject).transform.SetParent(copy.transform, false);

            return copy;
        }

        /// <summary>
        /// Takes a game object and all under it out of its parent and out of play.
        /// </summary>
        public static void Destroy(Object obj)
        {
            GameObject gameObject = (GameObject)obj;

            gameObject.transform.SetParent(null, false);
            TakeOutOfPlay(gameObject);
        }

        private static void TakeOutOfPlay(GameObject gameObject)
        {
            gameObject.destroyed = true;

            foreach (Component component in gameObject.components)
                component.destroyed = true;

            foreach (Transform child in gameObject.transform.children)
                TakeOutOfPlay(child.gameObject);
        }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object x, Object y)
        {
            bool xGone = ReferenceEquals(x, null) || x.destroyed;
            bool yGone = ReferenceEquals(y, null) || y.destroyed;

            return xGone || yGone ? xGone && yGone : ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public override bool Equals(object other)
        {
            return other is Object && this == (Object)other;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();

        public Transform transform { get; internal set; }

        public GameObject(string name)
        {
            this.name = name;
            this.AddComponent<Transform>();
        }

        /// <summary>
        /// Adds a component; a transform, such as a RectTransform, replaces the one the object has.
        /// </summary>
        public T AddComponent<T>() where T : Component
        {
            T component = (T)System.Activator.CreateInstance(typeof(T));
            component.gameObject = this;

            if (component is Transform transform)
            {
                if (this.transform == null)
                    this.components.Add(transform);
                else
                {
                    transform.TakePlaceOf(this.transform);
                    this.components[0] = transform;
                }

                this.transform = transform;
            }
            else
                this.components.Add(component);

            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return this.gameObject.transform; }
        }

        public T GetComponent<T>()
        {
            foreach (Component component in this.gameObject.components)
                if (component is T found)
                    return found;

            return default(T);
        }
    }

    public class MonoBehaviour : Component
    {
        // Kept by the player loop, so Awake and Start are called once each.
        internal bool awoken;
        internal bool started;
    }
}
