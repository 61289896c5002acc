// Stands in for the Unity engine's modules (UnityEngine and UnityEngine.UI): 2D physics with
// axis-aligned boxes, an orthographic camera, input, saved settings, sound, sprites and UI, with
// only the members that the game's scripts, the other stand-ins and the example call. There is no
// screen, sound device, keyboard or mouse: sounds play nothing and keys are never pressed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine {
    public class Collider2D : Behaviour {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D {
        public Vector2 size = new Vector2(1, 1);
        internal bool touches(Vector2 center, Vector2 otherSize) {
            Vector2 p = transform.position;
            return Math.Abs(p.x - center.x) * 2 < size.x + otherSize.x && Math.Abs(p.y - center.y) * 2 < size.y + otherSize.y;
        }
    }

    public static class Physics2D {
        /// <summary>A collider of an active object that the box touches, or null.</summary>
        public static Collider2D OverlapBox(Vector2 point, Vector2 size, float angle) =>
            Engine.active<BoxCollider2D>().FirstOrDefault(b => b.touches(point, size));
    }

    /// <summary>An orthographic camera looking down the z axis.</summary>
    public class Camera : Behaviour {
        public float orthographicSize = 5, aspect = 16f / 9, pixelHeight = 1080;

        public static Camera main => Engine.objects.Where(g => g.tag == "MainCamera" && g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault();

        public Vector3 WorldToViewportPoint(Vector3 position) {
            Vector3 p = position - transform.position;
            return new Vector3(p.x / (2 * orthographicSize * aspect) + 0.5f, p.y / (2 * orthographicSize) + 0.5f, p.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) {
            Vector3 c = transform.position;
            return new Vector3(c.x + (position.x / (pixelHeight * aspect) - 0.5f) * 2 * orthographicSize * aspect,
                c.y + (position.y / pixelHeight - 0.5f) * 2 * orthographicSize, c.z + position.z);
        }
    }

    public enum KeyCode { Alpha1 = 49, Alpha2, Alpha3 }

    public static class Input {
        public static Vector3 mousePosition;
        public static bool GetKey(string name) => false;
        public static bool GetKeyDown(string name) => false;
        public static bool GetKeyDown(KeyCode key) => false;
        public static bool GetMouseButtonDown(int button) => false;
    }

    /// <summary>Settings kept in a file, one "key=value" a line.</summary>
    public static class PlayerPrefs {
        public static string path = Path.Combine(Path.GetTempPath(), "arena-playerprefs.txt");

        static Dictionary<string, string> read() => File.Exists(path)
            ? File.ReadAllLines(path).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();

        public static float GetFloat(string key, float defaultValue = 0) =>
            read().TryGetValue(key, out string v) ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;

        public static void SetFloat(string key, float value) {
            Dictionary<string, string> prefs = read();
            prefs[key] = value.ToString(CultureInfo.InvariantCulture);
            File.WriteAllLines(path, prefs.Select(p => p.Key + "=" + p.Value));
        }
    }

    public static class AudioListener {
        public static float volume = 1;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour {
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }

    /// <summary>A sprite is its name: there are no images.</summary>
    public class Sprite : Object { }

    public class SpriteRenderer : Behaviour {
        public Sprite sprite;
    }
}

namespace UnityEngine.UI {
    public class Text : MonoBehaviour {
        public string text = "";
    }

    public class Image : MonoBehaviour {
        public float fillAmount = 1;
    }

    public class Button : MonoBehaviour {
        public bool interactable = true;
    }

    public class Scrollbar : MonoBehaviour {
        public float value;
    }
}
