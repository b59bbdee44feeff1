// Stand-in for Unity's assets and built-in components: TextAsset, Sprite, Shader, Material,
// Renderer, AudioClip, AudioSource (prints what it plays), Animation (prints what it plays),
// Rigidbody, Collider and Collision. Only what the game's scripts call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        internal string text;

        public override string ToString()
        {
            return text;
        }
    }

    public class Sprite : Object
    {
    }

    public class Shader : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class Material : Object
    {
        public Material(Shader shader)
        {
            name = shader ? shader.name : "Material";
        }
    }

    public class Renderer : Component
    {
        public Material material;
    }

    public class AudioSource : Component
    {
        public AudioClip clip;

        public void PlayOneShot(AudioClip clip)
        {
            // Only prints the clip's name, so nothing is heard, unlike Unity's AudioSource.
            Console.WriteLine("Audio: PlayOneShot " + (clip ? clip.name : "(none)"));
        }

        public void Play()
        {
            Console.WriteLine("Audio: Play " + (clip ? clip.name : "(none)"));
        }
    }

    public enum WrapMode
    {
        Default,
        Loop,
    }

    public class AnimationClip : Object
    {
        public WrapMode wrapMode;
    }

    public class Animation : Component
    {
        /// <summary>
        /// The clip names, set by the layout.
        /// </summary>
        public string[] clips = new string[0];
        public WrapMode wrapMode;
        private Dictionary<string, AnimationClip> loaded = new Dictionary<string, AnimationClip>();

        internal override void OnCloned()
        {
            loaded = new Dictionary<string, AnimationClip>();
        }

        public AnimationClip GetClip(string name)
        {
            if (!clips.Contains(name))
            {
                return null;
            }
            if (!loaded.ContainsKey(name))
            {
                loaded[name] = new AnimationClip { name = name };
            }
            return loaded[name];
        }

        public bool Play(string animation)
        {
            // Prints even for a clip it lacks and never animates anything; as in Unity, the result
            // is false when the clip is missing.
            Console.WriteLine("Animation: " + gameObject.name + " plays " + animation);
            return GetClip(animation) != null;
        }
    }

    public enum ForceMode
    {
        VelocityChange,
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
    }

    /// <summary>
    /// Moves in each fixed step: gravity when on, then drag, then position += velocity × dt. No
    /// collision detection: contacts come from the host.
    /// </summary>
    public class Rigidbody : Component
    {
        public bool useGravity = true;
        public float drag;
        public float angularDrag = 0.05f;
        public float maxAngularVelocity = 7;
        public Vector3 velocity;
        private Vector3 _angularVelocity;

        public Vector3 angularVelocity
        {
            get { return _angularVelocity; }
            set { _angularVelocity = value.magnitude > maxAngularVelocity ? value.normalized * maxAngularVelocity : value; }
        }

        public void AddForce(Vector3 force, ForceMode mode)
        {
            velocity += force;
        }

        internal static void Simulate(float dt)
        {
            foreach (GameObject root in Engine.roots.ToList())
            {
                foreach (Rigidbody rb in root.GetComponentsInChildren<Rigidbody>())
                {
                    if (rb.useGravity)
                    {
                        rb.velocity += new Vector3(0, -9.81f, 0) * dt;
                    }
                    rb.velocity *= Math.Max(0, 1 - rb.drag * dt);
                    // Angular velocity is stored but never turns the transform, unlike Unity's
                    // physics, which rotates the body.
                    rb.transform.position += rb.velocity * dt;
                }
            }
        }
    }
}
