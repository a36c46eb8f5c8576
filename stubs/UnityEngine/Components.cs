// Stand-in for the Unity engine (UnityEngine): physics, rendering, particle, animation and audio
// components and the assets they use. There is no physics, drawing or sound: each holds the values
// set on it. Clips are missing art, so a played animation ends after a short fixed time.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public bool isKinematic { get; set; }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
    }

    public class BoxCollider : Collider
    {
    }

    public class MeshCollider : Collider
    {
    }

    public class Renderer : Component
    {
        Material ownMaterial;

        public Material sharedMaterial { get; set; }

        /// <summary>The renderer's own copy of its material, made on first use.</summary>
        public Material material
        {
            get
            {
                if (ownMaterial == null || sharedMaterial != ownMaterial)
                {
                    ownMaterial = sharedMaterial == null ? new Material() : new Material(sharedMaterial);
                    sharedMaterial = ownMaterial;
                }
                return ownMaterial;
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    /// <summary>Missing art: a blank asset named after its path.</summary>
    public class Texture : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; private set; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

        internal Material()
        {
        }

        public Material(Material source)
        {
            name = source.name;
            colors = new Dictionary<string, Color>(source.colors);
            textures = new Dictionary<string, Texture>(source.textures);
        }

        public void SetColor(string name, Color value) { colors[name] = value; }
        public Color GetColor(string name) { return colors.TryGetValue(name, out Color value) ? value : default(Color); }
        public void SetTexture(string name, Texture value) { textures[name] = value; }
        public Texture GetTexture(string name) { return textures.TryGetValue(name, out Texture value) ? value : null; }
    }

    public class ParticleSystem : Component
    {
        float simulationSpeed = 1;

        public MainModule main { get { return new MainModule(this); } }

        /// <summary>A handle to the live particle system, as in Unity.</summary>
        public struct MainModule
        {
            readonly ParticleSystem system;

            internal MainModule(ParticleSystem system)
            {
                this.system = system;
            }

            public float simulationSpeed { get { return system.simulationSpeed; } set { system.simulationSpeed = value; } }
        }

        /// <summary>
        /// The body is empty, so nothing is simulated, whereas Unity advances the particles by t
        /// seconds.
        /// </summary>
        public void Simulate(float t, bool withChildren, bool restart)
        {
        }
    }

    public sealed class AnimationState
    {
        public float normalizedTime { get; set; }
        public float speed { get; set; } = 1;
    }

    public class Animation : Behaviour
    {
        /// <summary>How long a played clip lasts, in scaled seconds.</summary>
        const float ClipLength = 0.25f;

        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        string playing;
        double end;

        public AnimationState this[string name]
        {
            // A name with no state gets a new one here, unlike Unity, which gives null for a clip
            // the component lacks.
            get
            {
                if (!states.ContainsKey(name)) states[name] = new AnimationState();
                return states[name];
            }
        }

        public bool Play()
        {
            return Play(string.Empty);
        }

        /// <summary>
        /// This always returns true and ends after ClipLength, while Unity returns false when it
        /// has no clip of that name.
        /// </summary>
        public bool Play(string animation)
        {
            playing = animation;
            end = Engine.time + ClipLength;
            return true;
        }

        public void Stop()
        {
            playing = null;
        }

        public bool isPlaying { get { return playing != null && Engine.time < end; } }

        public bool IsPlaying(string name)
        {
            return isPlaying && playing == name;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }

        /// <summary>
        /// The body is empty, so no sound plays, unlike Unity, which plays clip.
        /// </summary>
        public void Play()
        {
        }
    }
}
