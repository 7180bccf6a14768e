// Stand-in for the Unity engine's built-in components: GUI text and textures, sprites, 2D physics and the camera.
using System.Linq;

namespace UnityEngine
{
    public class GUIText : Behaviour
    {
        public string text { get; set; } = string.Empty;
        public Color color { get; set; } = Color.white;
        public int fontSize { get; set; }
    }

    public class GUITexture : Behaviour
    {
        public Rect pixelInset { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    /// <summary>Falls under gravity while awake.</summary>
    public class Rigidbody2D : Component
    {
        internal const float Gravity = 9.81f;
        internal bool m_isSleeping;
        internal float m_velocityY;

        public void Sleep()
        {
            m_isSleeping = true;
            m_velocityY = 0.0f;
        }

        public void WakeUp() { m_isSleeping = false; }

        /// <summary>
        /// Moves only along y, with no collisions or gravity scale, unlike Unity's 2D physics
        /// engine.
        /// </summary>
        internal void Step(float deltaTime)
        {
            if (m_isSleeping)
            {
                return;
            }
            m_velocityY -= Gravity * deltaTime;
            Vector3 position = transform.position;
            transform.position = new Vector3(position.x, position.y + m_velocityY * deltaTime, position.z);
        }
    }

    /// <summary>A box of size world units around its object, scaled with it.</summary>
    public class Collider2D : Behaviour
    {
        public Vector2 size { get; set; } = new Vector2(1.0f, 1.0f);

        internal bool Contains(Vector2 point)
        {
            Vector3 center = transform.position;
            Vector3 scale = transform.localScale;
            return System.Math.Abs(point.x - center.x) <= size.x * System.Math.Abs(scale.x) / 2
                && System.Math.Abs(point.y - center.y) <= size.y * System.Math.Abs(scale.y) / 2;
        }
    }

    public static class Physics2D
    {
        /// <summary>The live collider that holds the point, or null.</summary>
        public static Collider2D OverlapPoint(Vector2 point)
        {
            return PlayerLoop.ActiveObjects()
                .Select(go => go.GetComponent<Collider2D>())
                .FirstOrDefault(collider => collider != null && collider.enabled && collider.Contains(point));
        }
    }

    /// <summary>An orthographic camera at the origin showing 100 pixels a world unit.</summary>
    public class Camera
    {
        const float PixelsPerUnit = 100.0f;

        /// <summary>
        /// Always this one fixed camera, whereas Unity's Camera.main finds the enabled camera
        /// tagged MainCamera.
        /// </summary>
        public static Camera main { get; } = new Camera();

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return new Vector3((position.x - Screen.width / 2) / PixelsPerUnit, (position.y - Screen.height / 2) / PixelsPerUnit, position.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            return new Vector3((position.x * PixelsPerUnit + Screen.width / 2) / Screen.width,
                (position.y * PixelsPerUnit + Screen.height / 2) / Screen.height, position.z);
        }
    }
}
