// Stand-in for the game engine (UnityEngine), not the engine: nothing is drawn. Sprites are named
// blank placeholders, and renderers only hold what they would show.
namespace UnityEngine
{
    public class Sprite : Object
    {
        /// <summary>
        /// For the host: a blank placeholder of the given size in world units.
        /// </summary>
        public Sprite(string name, float width = 1, float height = 1)
        {
            this.name = name;
            bounds = new Bounds(new Vector3(width, height, 0));
        }

        public Bounds bounds { get; private set; }
    }

    public struct Bounds
    {
        public Bounds(Vector3 size)
        {
            this.size = size;
        }

        public Vector3 size { get; private set; }
    }

    public class Material : Object
    {
        public Color color { get; set; } = new Color(1, 1, 1, 1);
    }

    public class SpriteRenderer : Component
    {
        private Material _material;

        public Sprite sprite { get; set; }

        public string sortingLayerName { get; set; }

        public Material material
        {
            get { return _material ?? (_material = new Material()); }
        }
    }

    public class TextMesh : Component
    {
        public string text { get; set; }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5;

        /// <summary>
        /// The first active camera.
        /// </summary>
        public static Camera main
        {
            get { return FindObjectOfType<Camera>(); }
        }
    }

    /// <summary>
    /// A fixed window.
    /// </summary>
    public static class Screen
    {
        public static int width
        {
            get { return 1920; }
        }

        public static int height
        {
            get { return 1080; }
        }
    }
}
