// Stand-in for Unity: values (Vector2, Vector3, Color, Mathf), assets and the components that the
// game's scripts use; what a player would see or hear prints a line.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>
    /// Unity's Random offers members such as Range and value, but this stub's Random declares none.
    /// </summary>
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp01(t);

        /// <summary>Turns a towards b along the arc between their directions while the length
        /// moves from a's to b's.</summary>
        public static Vector3 Slerp(Vector3 a, Vector3 b, float t)
        {
            t = Mathf.Clamp01(t);
            float ma = a.magnitude, mb = b.magnitude;
            if (ma < 1e-6f || mb < 1e-6f) return Lerp(a, b, t);
            var dot = Math.Clamp((a.x * b.x + a.y * b.y + a.z * b.z) / (ma * mb), -1f, 1f);
            var angle = MathF.Acos(dot);
            if (angle < 1e-4f || angle > MathF.PI - 1e-4f) return Lerp(a, b, t);
            var direction = (a * (MathF.Sin((1 - t) * angle) / ma) + b * (MathF.Sin(t * angle) / mb)) * (1 / MathF.Sin(angle));
            return direction * Mathf.Lerp(ma, mb, t);
        }

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color operator *(Color x, Color y) => new Color(x.r * y.r, x.g * y.g, x.b * y.b, x.a * y.a);
    }

    public static class Mathf
    {
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);

        public static float Abs(float f) => Math.Abs(f);

        internal static float Clamp01(float t) => Math.Clamp(t, 0f, 1f);
    }

    public static class Random { }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class TextAsset : Object
    {
        public TextAsset(string text) => this.text = text;

        public string text { get; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }

        public void Play()
        {
            if (clip) Host.Print($"[audio] {name}: {clip.name}");
        }
    }

    public class Animator : Behaviour
    {
        /// <summary>
        /// A state with no entry here never ends in this stub: GetCurrentAnimatorStateInfo keeps
        /// reporting it however much time passes.
        /// </summary>
        internal readonly Dictionary<string, float> lengths = new Dictionary<string, float>();
        string state = "";
        double since;

        public void Play(string stateName)
        {
            state = stateName;
            since = Host.time;
            Host.Print($"[anim] {name}: {stateName}");
        }

        /// <summary>
        /// The layer index is ignored. Once the recorded length of the played state has passed,
        /// this stub reports the empty name, so IsName of that state turns false. In Unity a
        /// finished state stays current until a transition leaves it. IsName here also matches the
        /// bare state name only, where Unity accepts a full path too.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
            new AnimatorStateInfo(lengths.TryGetValue(state, out var length) && Host.time - since >= length ? "" : state);
    }

    public struct AnimatorStateInfo
    {
        readonly string state;

        internal AnimatorStateInfo(string state) => this.state = state;

        public bool IsName(string name) => state == name;
    }

    public class SpriteRenderer : Component
    {
        public bool flipX { get; set; }
    }

    public class LineRenderer : Component
    {
        Vector3[] positions = new Vector3[0];

        public int positionCount
        {
            get => positions.Length;
            set => Array.Resize(ref positions, value);
        }

        public void SetPosition(int index, Vector3 position) => positions[index] = position;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;

        public bool blocksRaycasts { get; set; } = true;
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object { }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
    }

    public class Image : Graphic
    {
        Sprite current;

        public Sprite sprite
        {
            get => current;
            set
            {
                if (current != value) Host.Print($"[sprite] {name}: {value?.name}");
                current = value;
            }
        }
    }

    public class Text : Graphic
    {
        string current = "";

        public string text
        {
            get => current;
            set
            {
                if (current != value) Host.Print($"[text] {name}: {value}");
                current = value;
            }
        }
    }

    public class Button : Behaviour { }

    public class ScrollRect : Behaviour { }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.UI.Text { }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke()
        {
            foreach (var call in listeners) call();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}
