// Stand-in for what Unity shows and plays: AudioSource prints which sound played; Text, Image,
// TextMesh, MeshRenderer, MeshFilter, Material and Camera hold what the screens would show, for the
// start to print.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public void Play() => Debug.Print("sound: " + name);
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class Material : Object
    {
        public Color color = new Color(1, 1, 1);
        public Material(string name) { this.name = name; }
        public Material(Material source) : this(source.name + " (Instance)") { color = source.color; }
    }

    public class MeshRenderer : Component
    {
        Material shared;
        bool own;

        public Material sharedMaterial { get => shared; set { shared = value; own = false; } }

        // Reading material gives this renderer its own copy, so tinting it leaves the shared one alone.
        public Material material
        {
            get
            {
                if (!own && shared != null) shared = new Material(shared);
                own = true;
                return shared;
            }
            set { shared = value; own = true; }
        }
    }

    public class MeshFilter : Component { }

    public class Camera : Behaviour { }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour { }
}
