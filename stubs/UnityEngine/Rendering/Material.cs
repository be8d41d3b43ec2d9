// Stand-in for Unity's UnityEngine.Material and Shader (engine not available here): a material is a
// property store; Shader keeps global floats, vectors and keywords that tests can read back.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        readonly Dictionary<int, Color> colors = new Dictionary<int, Color>();
        readonly Dictionary<int, Vector2> offsets = new Dictionary<int, Vector2>();

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            renderQueue = source.renderQueue;
            colors = new Dictionary<int, Color>(source.colors);
            offsets = new Dictionary<int, Vector2>(source.offsets);
        }

        public Shader shader { get; set; }

        /// <summary>
        /// The queue starts at 2000 whatever the shader, unlike Unity, where an unset queue reads
        /// as the shader's own.
        /// </summary>
        public int renderQueue { get; set; } = 2000;

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

        public Color GetColor(string name) { return GetColor(Shader.PropertyToID(name)); }

        public Color GetColor(int nameID)
        {
            Color value;
            colors.TryGetValue(nameID, out value);
            return value;
        }

        public void SetColor(string name, Color value) { SetColor(Shader.PropertyToID(name), value); }

        public void SetColor(int nameID, Color value) { colors[nameID] = value; }

        public Vector2 GetTextureOffset(string name)
        {
            Vector2 value;
            offsets.TryGetValue(Shader.PropertyToID(name), out value);
            return value;
        }

        public void SetTextureOffset(string name, Vector2 value) { offsets[Shader.PropertyToID(name)] = value; }
    }

    public sealed class Shader : Object
    {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
        static readonly Dictionary<string, float> globalFloats = new Dictionary<string, float>();
        static readonly Dictionary<string, Vector4> globalVectors = new Dictionary<string, Vector4>();
        static readonly HashSet<string> keywords = new HashSet<string>();

        public static int PropertyToID(string name)
        {
            int id;
            if (!ids.TryGetValue(name, out id))
            {
                id = ids.Count + 1;
                ids[name] = id;
            }
            return id;
        }

        public static void SetGlobalFloat(string name, float value) { globalFloats[name] = value; }

        public static float GetGlobalFloat(string name)
        {
            float value;
            globalFloats.TryGetValue(name, out value);
            return value;
        }

        public static void SetGlobalVector(string name, Vector4 value) { globalVectors[name] = value; }

        public static Vector4 GetGlobalVector(string name)
        {
            Vector4 value;
            globalVectors.TryGetValue(name, out value);
            return value;
        }

        // Nothing reads a global colour back (no renderer here), so none is kept.
        public static void SetGlobalColor(string name, Color value) { }

        public static void EnableKeyword(string keyword) { keywords.Add(keyword); }

        public static void DisableKeyword(string keyword) { keywords.Remove(keyword); }

        public static bool IsKeywordEnabled(string keyword) { return keywords.Contains(keyword); }

        static void HostReset()
        {
            globalFloats.Clear();
            globalVectors.Clear();
            keywords.Clear();
        }
    }
}
