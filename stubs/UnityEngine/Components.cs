// Stand-in for Unity's renderer and device components (camera, canvas, audio, sprites, particles, colliders, textures): they keep their fields and do nothing else.
using System;
using System.IO;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        private static Camera fallback;

        // The active object tagged MainCamera that has a Camera, else one default camera made on first use.
        public static Camera main
        {
            get
            {
                foreach (GameObject g in EngineLoop.Objects)
                    if (g.tag == "MainCamera" && g.activeInHierarchy && g.GetComponent<Camera>() is Camera c)
                        return c;
                if (fallback == null)
                {
                    GameObject g = new GameObject("Main Camera") { tag = "MainCamera" };
                    g.transform.position = new Vector3(0, 0, -10);
                    DontDestroyOnLoad(g);
                    fallback = g.AddComponent<Camera>();
                }
                return fallback;
            }
        }

        // Screen and world coordinates are the same here.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return position;
        }
    }

    public class Canvas : Behaviour
    {
        public int sortingOrder;
        public Camera worldCamera;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;

        public void Play()
        {
        }

        public void Pause()
        {
        }

        public void PlayOneShot(AudioClip clip)
        {
        }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public Vector2 size = new Vector2(1, 1);
        public int sortingOrder;
    }

    public class ParticleSystem : Component
    {
        public void Play()
        {
        }
    }

    public class Collider2D : Behaviour
    {
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
    }

    public enum TextureFormat
    {
        RGB24 = 3,
        ARGB32 = 5
    }

    public class Texture2D : Object
    {
        // A 1x1 PNG: the stand-in renders nothing, so every picture is this one.
        internal static readonly byte[] Png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");

        public Texture2D(int width, int height)
        {
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height)
        {
        }

        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
        {
        }

        public void Apply()
        {
        }

        public byte[] EncodeToPNG()
        {
            return (byte[])Png.Clone();
        }

        public bool LoadImage(byte[] data)
        {
            return data != null && data.Length > 0;
        }
    }

    public static class ScreenCapture
    {
        // Writes the (blank) screenshot into persistentDataPath, where a phone build puts it.
        public static void CaptureScreenshot(string filename)
        {
            File.WriteAllBytes(Path.Combine(Application.persistentDataPath, filename), Texture2D.Png);
        }
    }
}
