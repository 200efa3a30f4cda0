// Stand-in for the Unity engine (headless): the camera with real perspective/orthographic projection (renders nothing).
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public int cullingMask { get; set; } = -1;
        /// <summary>Viewport rect, 0..1 of the screen.</summary>
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
        public RenderTexture targetTexture { get; set; }

        private Rect PixelRect => new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height);

        /// <summary>Half extents of the view at distance 1 (perspective) or of the box (orthographic).</summary>
        private Vector2 HalfExtents(Rect px)
        {
            float aspect = px.height > 0 ? px.width / px.height : 1f;
            float h = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector2(h * aspect, h);
        }

        /// <summary>Screen pixels; z is the distance in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Rect px = PixelRect;
            Vector2 e = HalfExtents(px);
            Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float k = orthographic ? 1f : l.z;
            float nx = l.x / (e.x * k), ny = l.y / (e.y * k);
            return new Vector3(px.x + (nx + 1f) * 0.5f * px.width, px.y + (ny + 1f) * 0.5f * px.height, l.z);
        }

        /// <summary>z of the input is the distance in front of the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Rect px = PixelRect;
            Vector2 e = HalfExtents(px);
            float nx = (position.x - px.x) / px.width * 2f - 1f, ny = (position.y - px.y) / px.height * 2f - 1f;
            float k = orthographic ? 1f : position.z;
            return transform.position + transform.rotation * new Vector3(nx * e.x * k, ny * e.y * k, position.z);
        }

        /// <summary>A ray from the near plane (0.3 in front) through the screen point.</summary>
        public Ray ScreenPointToRay(Vector3 pos)
        {
            Vector3 origin = ScreenToWorldPoint(new Vector3(pos.x, pos.y, 0.3f));
            Vector3 dir = orthographic ? transform.rotation * Vector3.forward : origin - transform.position;
            return new Ray(origin, dir);
        }
    }
}
