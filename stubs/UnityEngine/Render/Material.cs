// Engine stand-in (not Unity): Material and Shader as property stores (nothing is drawn).
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_Found = new Dictionary<string, Shader>();
        // Properties a material of this shader has before any is set.
        internal readonly HashSet<string> properties = new HashSet<string>();
        public int renderQueue = 2000;

        /// <summary>The shader of that name; the built-in "Standard" lists its main colour, texture and emission properties.</summary>
        public static Shader Find(string name)
        {
            Shader s;
            // Any name gives a shader, made and cached on first use, unlike Unity, where
            // Shader.Find returns null for a name it cannot find.
            if (!s_Found.TryGetValue(name, out s))
            {
                s = new Shader();
                s.name = name;
                if (name == "Standard")
                    foreach (string p in new[] { "_Color", "_MainTex", "_EmissionColor", "_Glossiness", "_Metallic", "_Cutoff" })
                        s.properties.Add(p);
                s_Found[name] = s;
            }
            return s;
        }
    }

    public class Material : Object
    {
        public Shader shader;
        public Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public Dictionary<string, float> floats = new Dictionary<string, float>();
        public Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
        public Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        public List<string> keywords = new List<string>();
        int m_renderQueue = -1;
        internal Renderer m_owner;   // the renderer whose own copy this is (Renderer.material)

        public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }

        /// <summary>A copy of the shader and every property and keyword of source.</summary>
        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            colors = new Dictionary<string, Color>(source.colors);
            floats = new Dictionary<string, float>(source.floats);
            vectors = new Dictionary<string, Vector4>(source.vectors);
            textures = new Dictionary<string, Texture>(source.textures);
            keywords = new List<string>(source.keywords);
            m_renderQueue = source.m_renderQueue;
        }

        public Material() : this(Shader.Find("Standard")) { }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

        public int renderQueue
        {
            get { return m_renderQueue >= 0 ? m_renderQueue : (shader != null ? shader.renderQueue : 2000); }
            set { m_renderQueue = value; }
        }

        public bool HasProperty(string name)
        {
            // Any property set on this material counts, even one its shader lacks, whereas Unity
            // answers only from the shader's own properties.
            return colors.ContainsKey(name) || floats.ContainsKey(name) || vectors.ContainsKey(name) || textures.ContainsKey(name)
                || (shader != null && shader.properties.Contains(name));
        }

        // "_Color" starts white, other colours clear.
        public Color GetColor(string name)
        {
            Color c;
            if (colors.TryGetValue(name, out c)) return c;
            return name == "_Color" ? Color.white : new Color(0, 0, 0, 0);
        }
        public void SetColor(string name, Color value) { colors[name] = value; }

        public float GetFloat(string name) { float v; floats.TryGetValue(name, out v); return v; }
        public void SetFloat(string name, float value) { floats[name] = value; }

        public Vector4 GetVector(string name) { Vector4 v; vectors.TryGetValue(name, out v); return v; }
        public void SetVector(string name, Vector4 value) { vectors[name] = value; }

        public Texture GetTexture(string name) { Texture t; textures.TryGetValue(name, out t); return t; }
        public void SetTexture(string name, Texture value) { textures[name] = value; }

        public void EnableKeyword(string keyword) { if (!keywords.Contains(keyword)) keywords.Add(keyword); }
        public void DisableKeyword(string keyword) { keywords.Remove(keyword); }
    }
}
