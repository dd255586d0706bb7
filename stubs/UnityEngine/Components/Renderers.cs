// Stand-in for Unity's UnityEngine.Renderer, SpriteRenderer and LineRenderer (engine stand-in, see README): state kept; nothing is drawn.
namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
    }

    public sealed class SpriteRenderer : Renderer
    {
        [SerializeField] Sprite m_Sprite;
        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        [SerializeField] Color m_Color = Color.white;
        public Color color { get => m_Color; set => m_Color = value; }
        [SerializeField] bool m_FlipX;
        public bool flipX { get => m_FlipX; set => m_FlipX = value; }
    }

    public sealed class LineRenderer : Renderer
    {
        [SerializeField] Vector3[] m_Positions = new Vector3[0];
        [SerializeField] bool m_UseWorldSpace = true;
        public bool useWorldSpace { get => m_UseWorldSpace; set => m_UseWorldSpace = value; }
        [SerializeField] bool m_Loop;
        public bool loop { get => m_Loop; set => m_Loop = value; }

        // Growing keeps the points and adds zero points; shrinking drops the last ones.
        public int positionCount { get => m_Positions.Length; set => System.Array.Resize(ref m_Positions, System.Math.Max(0, value)); }

        // Sets the first points (as many as both hold), as Unity does.
        public void SetPositions(Vector3[] positions) => System.Array.Copy(positions, m_Positions, System.Math.Min(positions.Length, m_Positions.Length));
    }
}
