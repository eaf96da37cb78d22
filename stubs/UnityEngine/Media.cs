// Stand-in for the Unity engine, which is not rebuilt here: sound, sprites, animation and
// colliders, as blank placeholders that keep the state the scripts set.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        public float spatialBlend;
        bool playing;
        float startedAt;

        public bool isPlaying => playing && (loop || Time.time - startedAt < clip.length);

        public void Play()
        {
            playing = true;
            startedAt = Time.time;
        }

        public void Stop()
        {
            playing = false;
        }
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class Animator : Behaviour
    {
        public string lastTrigger;

        /// <summary>
        /// Only records the name; Unity's Animator sets the trigger parameter that its state
        /// machine consumes.
        /// </summary>
        public void SetTrigger(string name)
        {
            lastTrigger = name;
        }
    }

    public class Collider2D : Behaviour { }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
    }
}
