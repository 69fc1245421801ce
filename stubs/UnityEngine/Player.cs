// Stand-in for the Unity engine's player loop, the engine's part that Unity has no public call for:
// the host plays a scene one frame at a time.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Player
    {
        /// <summary>
        /// Plays one frame of the scene object and everything under it, in hierarchy order: Awake on
        /// each behaviour not yet awake, then Start on each not yet started, then Update on each.
        /// Returns false once Application.Quit() has been called.
        /// </summary>
        public static bool Frame(GameObject scene, float deltaTime, params string[] heldButtons)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;

            Input.heldBefore = Input.held;
            Input.held = new HashSet<string>(heldButtons);

            List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
            Collect(scene.transform, behaviours);

            foreach (MonoBehaviour behaviour in behaviours)
                if (!behaviour.awoken && !behaviour.destroyed)
                {
                    behaviour.awoken = true;
                    Call(behaviour, "Awake");
                }

            foreach (MonoBehaviour behaviour in behaviours)
                if (!behaviour.started && !behaviour.destroyed)
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }

            foreach (MonoBehaviour behaviour in behaviours)
                if (!behaviour.destroyed)
                    Call(behaviour, "Update");

            return !Application.quitting;
        }

        private static void Collect(Transform transform, List<MonoBehaviour> behaviours)
        {
            foreach (Component component in transform.gameObject.components)
                if (component is MonoBehaviour behaviour)
                    behaviours.Add(behaviour);

            foreach (Transform child in transform.children)
                Collect(child, behaviours);
        }

        // Found by reflection whatever their access, as Unity does.
        private static void Call(MonoBehaviour behaviour, string methodName)
        {
            MethodInfo method = behaviour.GetType().GetMethod(methodName,
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);

            if (method != null)
                method.Invoke(behaviour, null);
        }
    }
}
