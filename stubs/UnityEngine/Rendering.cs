// Stand-in for the Unity engine's camera, renderers, audio, animator and IMGUI: plain data holders
// (no rendering, no sound output); played clips are recorded, GUILayout.Button answers the label
// the host pressed.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public static Camera main
        {
            get { return Engine.s_Cameras.Find(c => c.isActiveAndEnabled && c.tag == "MainCamera"); }
        }

        float HalfWidth { get { return orthographicSize * Screen.width / Screen.height; } }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (position.x / Screen.width * 2f - 1f) * HalfWidth,
                c.y + (position.y / Screen.height * 2f - 1f) * orthographicSize, c.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3(((position.x - c.x) / HalfWidth + 1f) / 2f * Screen.width,
                ((position.y - c.y) / orthographicSize + 1f) / 2f * Screen.height, position.z - c.z);
        }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }

    public class Sprite : Object
    {
        public Vector2 size;

        public Sprite(string name, Vector2 size)
        {
            this.name = name;
            this.size = size;
        }
    }

    public class Renderer : Component
    {
        public Material material;
        public string sortingLayerName = "Default";
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;

        public Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                Vector2 size = sprite == null ? Vector2.zero : sprite.size;
                return new Bounds(transform.position, new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), 0));
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class Mesh : Object
    {
        public Vector3[] vertices;
        public Vector2[] uv;
        public int[] triangles;

        /// <summary>
        /// Empty, like RecalculateBounds; Unity computes normals and bounds.
        /// </summary>
        public void RecalculateNormals()
        {
        }

        public void RecalculateBounds()
        {
        }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Never returns null, even for a shader name Unity would not find.
        /// </summary>
        public static Shader Find(string name)
        {
            return new Shader { name = name };
        }
    }

    public class Material : Object
    {
        public Shader shader;

        public Material(Shader shader)
        {
            this.shader = shader;
        }
    }

    public struct AnimatorStateInfo
    {
        internal string m_Name;

        public bool IsName(string name)
        {
            return m_Name == name;
        }
    }

    public class Animator : Behaviour
    {
        [NonSerialized] string m_State = "";

        /// <summary>
        /// Makes the trigger name the current state at once; Unity moves states only through the
        /// controller's transitions.
        /// </summary>
        public void SetTrigger(string name)
        {
            m_State = name;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { m_Name = m_State };
        }
    }

    public class AudioClip : Object
    {
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name };
        }
    }

    public class AudioSource : Behaviour
    {
        public static readonly List<string> Played = new List<string>();

        public AudioClip clip;
        public bool mute;

        /// <summary>
        /// Records the clip name in Played instead of sounding, and a muted source records nothing,
        /// though Unity still plays it silently.
        /// </summary>
        public void Play()
        {
            if (clip != null && !mute)
                Played.Add(clip.name);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            if (clip != null && !mute)
                Played.Add(clip.name);
        }
    }

    public static class GUILayout
    {
        internal static string s_Pressed;

        public static void Press(string label)
        {
            s_Pressed = label;
        }

        /// <summary>
        /// True only for the label last given to Press; Unity returns true on the frame the button
        /// is clicked.
        /// </summary>
        public static bool Button(string text)
        {
            return text == s_Pressed;
        }
    }

    public static class Social
    {
        public static ISocialPlatform Active { get; set; }
        public static ILocalUser localUser { get { return Active.localUser; } }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
    }
}

namespace UnityEngine.Assertions
{
    public static class Assert
    {
    }
}
