// Stands in for the Unity engine: the camera, sprites, particles, sound and the UI components. Nothing
// is drawn; the host prints what they hold. The speaker's stand-in prints each clip played.
using System;

namespace UnityEngine
{
    public class Camera : Component
    {
        public float orthographicSize = 5, aspect = 1;
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Color color = new Color(1, 1, 1);
        public Sprite sprite;
        public bool enabled = true;
    }

    public class ParticleSystem : Component
    {
        Vector3 shapeScale = new Vector3(1, 1, 1);
        public ShapeModule shape => new ShapeModule { system = this };

        public struct ShapeModule
        {
            internal ParticleSystem system;
            public Vector3 scale { get => system.shapeScale; set => system.shapeScale = value; }
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public AudioClip clip;

        public void Play() => PlayOneShot(clip);

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) => Console.WriteLine("Sound: " + clip.name);
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
        public Color color = new Color(1, 1, 1);
    }

    public class Image : Component
    {
        public Color color = new Color(1, 1, 1);
    }

    public class Slider : Component
    {
        public float minValue, maxValue = 1;
        public Action<float> onValueChanged;
        float current;

        // A new value, kept within the slider's range, is sent to onValueChanged.
        public float value
        {
            get => current;
            set
            {
                value = Math.Clamp(value, minValue, maxValue);
                if (value == current) return;
                current = value;
                onValueChanged?.Invoke(value);
            }
        }
    }

    // A button's onClick is what the scene wires to it.
    public class Button : Component
    {
        public Action onClick;
    }
}
