// Stand-in for the Unity engine: components that only keep their state. No rendering, no sound.
namespace UnityEngine
{
    public class Material : Object
    {
        public Color color = Color.white;

        public Material()
        {
        }

        public Material(Material source)
        {
            color = source.color;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();

        internal override Component Copy()
        {
            Renderer copy = (Renderer)base.Copy();
            copy.material = new Material(material);
            return copy;
        }
    }

    public class Light : Behaviour
    {
        public Color color = Color.white;
        public float intensity = 1f;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            // Stays true until Stop here; in Unity it turns false once a non-looping clip ends.
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class Animation : Behaviour
    {
        string playing;

        public void Play(string animation)
        {
            playing = animation;
        }

        public bool IsPlaying(string name)
        {
            // True until another Play here; in Unity it turns false once the clip ends.
            return playing == name;
        }
    }

    public class Sprite : Object
    {
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite overrideSprite;
        public Material material = new Material();
    }

    public class Text : Behaviour
    {
        public string text = string.Empty;
        public Color color = Color.black;
    }
}

namespace UnityStandardAssets.Characters.FirstPerson
{
    public class MouseLook : UnityEngine.MonoBehaviour
    {
        public bool enableMouseLook = true;
    }

    public class FirstPersonController : UnityEngine.MonoBehaviour
    {
        public bool movementEnabled = true;
    }
}
