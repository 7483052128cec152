// Stand-in for Unity's engine (UnityEngine): blank assets, renderers and materials.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object { }
    /// <summary>
    /// Width and height are ignored here, unlike Unity, where they set the texture's size.
    /// </summary>
    public class Texture2D : Texture { public Texture2D(int width, int height) { } }
    public class Sprite : Object { }
    public class AnimationClip : Object { public float length; }
    public class RuntimeAnimatorController : Object { public AnimationClip[] animationClips = new AnimationClip[0]; }
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() { return new T(); }
    }

    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly HashSet<string> keywords = new HashSet<string>();
        public Material(string name) { this.name = name; }
        public void EnableKeyword(string keyword) { keywords.Add(keyword); }
        public void SetFloat(string property, float value) { floats[property] = value; }
        public float GetFloat(string property) { return floats.TryGetValue(property, out float v) ? v : 0; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int lightmapIndex = -1;
        public Vector4 lightmapScaleOffset = new Vector4(1, 1, 0, 0);
        Material[] mats = new Material[0];
        internal bool visible;
        internal override void ResetEngineState() { visible = false; }

        public Material[] materials { get { return mats; } set { mats = value ?? new Material[0]; } }
        public Material material
        {
            // Returns the stored first material itself, whereas Unity's getter gives this renderer
            // its own copy.
            get { return mats.Length > 0 ? mats[0] : null; }
            set { if (mats.Length > 0) mats[0] = value; else mats = new[] { value }; }
        }
    }
    public class MeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer { public Sprite sprite; }
}
