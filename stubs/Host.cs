// The host's part of the Unity player stand-in: runs frames of 0.02 s and turns the typed commands
// (tap, touch, hit, wait, show) into engine events. stubs/Player reads the commands; tests call
// these directly.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Host
    {
        public const float frameTime = 0.02f;

        /// <summary>
        /// Empties the scene and restarts the clock.
        /// </summary>
        public static void Reset()
        {
            Engine.Reset();
        }

        public static void Frame()
        {
            Engine.Frame(frameTime);
        }

        public static void Wait(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / frameTime); i++)
            {
                Frame();
            }
        }

        /// <summary>
        /// A click on the active object NAME (or whose path ends in /NAME); the last match in
        /// hierarchy order is on top. False, and said, when there is none.
        /// </summary>
        public static bool Tap(string name)
        {
            GameObject go = Find(name).LastOrDefault();
            if (go == null)
            {
                Console.WriteLine("tap: no active " + name);
                return false;
            }
            PointerEventData eventData = new PointerEventData();
            foreach (IPointerClickHandler handler in go.components.OfType<IPointerClickHandler>().ToList())
            {
                handler.OnPointerClick(eventData);
            }
            return true;
        }

        /// <summary>
        /// A touch on the pitch, seen by Input.GetMouseButtonUp(0) in the next frame.
        /// </summary>
        public static void Touch()
        {
            Input.touchPending = true;
        }

        /// <summary>
        /// A contact between each flying Rigidbody with an enabled collider and the first active NAME
        /// with an enabled collider: OnTriggerEnter where either is a trigger, else OnCollisionEnter,
        /// on both objects.
        /// </summary>
        public static void Hit(string name)
        {
            Collider other = Find(name).Select(go => go.GetComponent<Collider>()).FirstOrDefault(c => c != null && c.enabled);
            if (other == null)
            {
                Console.WriteLine("hit: no active " + name + " with a collider");
                return;
            }
            List<Collider> flying = Engine.roots.ToList()
                .SelectMany(root => root.GetComponentsInChildren<Rigidbody>())
                .Select(rb => rb.GetComponent<Collider>())
                .Where(c => c != null && c.enabled && c != other)
                .ToList();
            foreach (Collider own in flying)
            {
                if (own.isTrigger || other.isTrigger)
                {
                    Send(own.gameObject, "OnTriggerEnter", other);
                    Send(other.gameObject, "OnTriggerEnter", own);
                }
                else
                {
                    Send(own.gameObject, "OnCollisionEnter", new Collision { collider = other });
                    Send(other.gameObject, "OnCollisionEnter", new Collision { collider = own });
                }
            }
        }

        /// <summary>
        /// The screen: each active object holding a Text (with its text), a Button or a Toggle, by
        /// its path.
        /// </summary>
        public static string Show()
        {
            StringBuilder screen = new StringBuilder();
            foreach (GameObject go in ActiveObjects())
            {
                List<string> parts = new List<string>();
                Text text = go.GetComponent<Text>();
                if (text != null)
                {
                    parts.Add("\"" + text.text + "\"");
                }
                Button button = go.GetComponent<Button>();
                if (button != null)
                {
                    parts.Add(button.interactable ? "[Button]" : "[Button, not interactable]");
                }
                Toggle toggle = go.GetComponent<Toggle>();
                if (toggle != null)
                {
                    parts.Add("[Toggle " + (toggle.isOn ? "on" : "off") + (toggle.interactable ? "" : ", not interactable") + "]");
                }
                if (parts.Count > 0)
                {
                    screen.AppendLine(go.transform.path + " " + string.Join(" ", parts));
                }
            }
            return screen.ToString();
        }

        private static void Send(GameObject go, string method, object arg)
        {
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (go.activeInHierarchy)
                {
                    mb.Send(method, arg);
                }
            }
        }

        private static IEnumerable<GameObject> ActiveObjects()
        {
            return Engine.roots.ToList().SelectMany(root => root.GetComponentsInChildren<Transform>()).Select(t => t.gameObject);
        }

        private static IEnumerable<GameObject> Find(string name)
        {
            return ActiveObjects().Where(go => go.name == name || go.transform.path.EndsWith("/" + name));
        }
    }
}
