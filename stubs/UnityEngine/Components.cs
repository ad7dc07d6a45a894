// Stand-in for Unity's built-in components and assets: renderers, materials, textures, animator, audio and physics parts (state only; nothing is drawn, played or simulated).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        public Color color = Color.white;

        /// <summary>
        /// Unity's Material has no parameterless constructor and needs a shader or a source
        /// material; this one just starts with no properties set.
        /// </summary>
        public Material() { }
        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            floats = new Dictionary<string, float>(source.floats);
            vectors = new Dictionary<string, Vector4>(source.vectors);
            textures = new Dictionary<string, Texture>(source.textures);
        }

        // A property never set reads as zero.
        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { return floats.TryGetValue(name, out float f) ? f : 0f; }
        public void SetVector(string name, Vector4 value) { vectors[name] = value; }
        public Vector4 GetVector(string name) { return vectors.TryGetValue(name, out Vector4 v) ? v : new Vector4(); }
        public void SetTexture(string name, Texture value) { textures[name] = value; }
        public Texture GetTexture(string name) { return textures.TryGetValue(name, out Texture t) ? t : null; }
    }

    public class Renderer : Component
    {
        Material shared;
        bool ownMaterial;

        public Material sharedMaterial { get { return shared; } set { shared = value; ownMaterial = false; } }

        // The first use gives the renderer its own copy of the shared material.
        public Material material
        {
            get
            {
                if (!ownMaterial && shared != null)
                {
                    shared = new Material(shared) { name = shared.name + " (Instance)" };
                    ownMaterial = true;
                }
                return shared;
            }
            set { shared = value; ownMaterial = true; }
        }

        internal override void Reset()
        {
            base.Reset();
            ownMaterial = false;
        }
    }

    public class MeshRenderer : Renderer { }

    public class Texture : Object { }

    public class Texture2D : Texture
    {
        /// <summary>
        /// Width and height are ignored: unlike Unity's Texture2D, this texture keeps no size and
        /// no pixels.
        /// </summary>
        public Texture2D(int width, int height) { }
    }

    public class RenderTexture : Texture
    {
        /// <summary>
        /// Width, height and depth are ignored here, while Unity's RenderTexture keeps them.
        /// </summary>
        public RenderTexture(int width, int height, int depth) { }
    }

    public class Sprite : Object { }

    public class TextAsset : Object { }

    public class RuntimeAnimatorController : Object { }

    public class Animator : Behaviour
    {
        public float speed = 1f;
        public RuntimeAnimatorController runtimeAnimatorController;
    }

    public class AudioSource : Behaviour
    {
        public float pitch = 1f;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
    }

    public class ConfigurableJoint : Component { }

    public class BoxCollider : Component { }
}
