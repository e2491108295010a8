// Stand-in for the game engine: the components the game's scripts use, and the 2D ray cast.
namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public float angularVelocity;
    }

    public class Collider2D : Component { }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        /// <summary>
        /// The nearest enabled circle on a layer in the mask that the ray meets within distance.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var length = MathF.Sqrt(direction.x * direction.x + direction.y * direction.y);
            float dx = direction.x / length, dy = direction.y / length;
            var hit = new RaycastHit2D();
            // Only circle colliders are tested; Unity's ray cast also meets box, polygon and other
            // 2D colliders.
            foreach (var circle in Engine.world.Where(g => g.activeInHierarchy && (layerMask >> g.layer & 1) == 1)
                         .Select(g => g.GetComponent<CircleCollider2D>()).Where(c => c != null && c.enabled))
            {
                var centre = circle.transform.position;
                float mx = origin.x - centre.x, my = origin.y - centre.y;
                float b = mx * dx + my * dy, c = mx * mx + my * my - circle.radius * circle.radius;
                if (c > 0 && (b > 0 || b * b < c)) continue;
                var t = c > 0 ? -b - MathF.Sqrt(b * b - c) : 0;
                if (t <= distance)
                {
                    distance = t;
                    hit.collider = circle;
                }
            }
            return hit;
        }
    }

    public class SpriteRenderer : Component
    {
        public Color color = new(1, 1, 1, 1);
    }

    /// <summary>
    /// Plays until stopped.
    /// </summary>
    public class AudioSource : Component
    {
        public bool isPlaying { get; private set; }

        /// <summary>
        /// Play only sets the flag; in Unity, isPlaying also turns false by itself when a clip that
        /// does not loop ends.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Slider : Component
    {
        public float value;
    }
}
