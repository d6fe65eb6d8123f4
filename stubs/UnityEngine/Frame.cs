// Not Unity's: the one entry that the start and the tests use to play the scene, one frame a
// call, as the Unity player's loop would.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Frame
    {
        internal static int s_frameCount;

        /// <summary>
        /// Steps one frame: Start for newly running behaviours, then Update, then coroutines.
        /// </summary>
        public static void Step(float deltaTime, params KeyCode[] keys)
        {
            s_frameCount++;
            Time.deltaTime = deltaTime;
            Input.s_keysDown = new HashSet<KeyCode>(keys);
            List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
            foreach (GameObject root in GameObject.s_roots.ToArray())
            {
                Collect(root, behaviours);
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (!behaviour.m_started && behaviour.IsRunning)
                {
                    behaviour.m_started = true;
                    behaviour.SendMessage("Start");
                }
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.IsRunning)
                {
                    behaviour.SendMessage("Update");
                }
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.IsRunning)
                {
                    behaviour.ResumeCoroutines();
                }
            }
            Input.s_keysDown.Clear();
        }

        static void Collect(GameObject gameObject, List<MonoBehaviour> behaviours)
        {
            if (!gameObject.m_activeSelf)
            {
                return;
            }
            behaviours.AddRange(gameObject.GetComponents<MonoBehaviour>());
            foreach (Transform child in gameObject.transform.m_children.ToArray())
            {
                Collect(child.gameObject, behaviours);
            }
        }
    }
}
