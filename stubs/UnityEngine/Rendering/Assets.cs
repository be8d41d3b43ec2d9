// Stand-in for Unity's texture, sprite, font, TextMesh, Gizmos and QualitySettings types (engine not
// available here): plain objects and settings, nothing is drawn.
namespace UnityEngine
{
    /// <summary>
    /// Only MiddleCenter is defined here. Unity's TextAnchor has nine values, one for each corner,
    /// each edge middle and the centre.
    /// </summary>
    public enum TextAnchor
    {
        MiddleCenter
    }

    public class Texture : Object
    {
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
        }

        public int width { get; set; }
        public int height { get; set; }
        public int depth { get; set; }
        public bool useMipMap { get; set; }

        /// <summary>Stand-in helper: how many camera renders went into this texture.</summary>
        public int RenderCount { get; internal set; }
    }

    public sealed class Sprite : Object
    {
    }

    public sealed class Font : Object
    {
        public Material material { get; set; }
    }

    [RequireComponent(typeof(MeshRenderer))]
    public sealed class TextMesh : Component
    {
        [SerializeField] string m_Text = "";
        [SerializeField] Color m_Color = Color.white;
        [SerializeField] int m_FontSize;
        [SerializeField] TextAnchor m_Anchor;
        [SerializeField] Font m_Font;

        public string text { get { return m_Text; } set { m_Text = value; } }
        public Color color { get { return m_Color; } set { m_Color = value; } }
        public int fontSize { get { return m_FontSize; } set { m_FontSize = value; } }
        public TextAnchor anchor { get { return m_Anchor; } set { m_Anchor = value; } }
        public Font font { get { return m_Font; } set { m_Font = value; } }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }
    }

    public static class QualitySettings
    {
        static int level;

        public static int antiAliasing { get; set; }

        public static void SetQualityLevel(int index)
        {
            level = index;
        }

        public static int GetQualityLevel()
        {
            return level;
        }

        static void HostReset()
        {
            antiAliasing = 0;
            level = 0;
        }
    }
}
