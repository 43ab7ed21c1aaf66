/*
 * Stand-in for Unity's built-in components and assets (UnityEngine): renderers, sprites and audio
 * clips (names only, as blank placeholders), the orthographic Camera (a 640x1136 screen, world and
 * screen points mapped both ways), ParticleSystem (play and stop state only), 2D and 3D colliders
 * with Physics2D.OverlapPoint hit-testing the active 2D box colliders, Rigidbody2D, GUI.Button
 * (true when the host clicks that label) and the Inspector attributes. No rendering is done.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public string sortingLayerName = "Default";
        public int sortingOrder;
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public sealed class ParticleSystemRenderer : Renderer { }

    /// <summary>A blank placeholder: only its name is kept.</summary>
    public sealed class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    /// <summary>A blank placeholder: only its name is kept.</summary>
    public sealed class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public sealed class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = Screen.height / 2f;

        public static Camera main
        {
            get
            {
                return EngineLoop.Objects().Where(o => o.tag == "MainCamera" && o.activeInHierarchy)
                    .Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
            }
        }

        float HalfWidth { get { return orthographicSize * Screen.width / Screen.height; } }

        public Vector3 ViewportToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - 0.5f) * 2 * HalfWidth, c.y + (p.y - 0.5f) * 2 * orthographicSize, c.z + p.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            return ViewportToWorldPoint(new Vector3(p.x / Screen.width, p.y / Screen.height, p.z));
        }
        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 c = transform.position;
            return new Vector3(((w.x - c.x) / (2 * HalfWidth) + 0.5f) * Screen.width, ((w.y - c.y) / (2 * orthographicSize) + 0.5f) * Screen.height, w.z - c.z);
        }
    }

    /// <summary>Keeps whether it plays; Play and Stop reach the systems in its children too.</summary>
    [RequireComponent(typeof(ParticleSystemRenderer))]
    public sealed class ParticleSystem : Component
    {
        public bool loop = true;
        public float startDelay;
        public float startLifetime = 1f;
        public bool isPlaying { get; private set; }

        public void Play() { foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) p.isPlaying = true; }
        public void Stop() { foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) p.isPlaying = false; }
    }

    public class Collider : Behaviour { }
    public sealed class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset;
        internal virtual bool Contains(Vector2 point) { return false; }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override bool Contains(Vector2 point)
        {
            Vector3 s = transform.lossyScale, c = transform.position;
            float hw = Math.Abs(size.x * s.x) / 2, hh = Math.Abs(size.y * s.y) / 2;
            float cx = c.x + offset.x * s.x, cy = c.y + offset.y * s.y;
            return point.x >= cx - hw && point.x <= cx + hw && point.y >= cy - hh && point.y <= cy + hh;
        }
    }

    public sealed class Rigidbody2D : Component
    {
        public bool isKinematic;
    }

    public static class Physics2D
    {
        /// <summary>The enabled 2D collider on an active object under the point; the nearest to the camera (then the newest) wins.</summary>
        public static Collider2D OverlapPoint(Vector2 point)
        {
            return EngineLoop.Objects().Where(o => o.activeInHierarchy)
                .SelectMany(o => o.GetComponents<Collider2D>())
                .Where(c => c.enabled && c.Contains(point))
                .OrderBy(c => c.transform.position.z).ThenByDescending(c => c.gameObject.serial)
                .FirstOrDefault();
        }
    }

    public static class GUI
    {
        public static bool Button(Rect position, string text)
        {
            EngineLoop.guiButtons.Add(text);
            if (EngineLoop.pendingGuiClick != text) return false;
            EngineLoop.pendingGuiClick = null;
            return true;
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class SpaceAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class MultilineAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
    /// <summary>AddComponent adds the required component first when the object lacks it.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute { public Type m_Type0; public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; } }
}

/// <summary>The scripts only import this namespace; a type must stand in it for the import to resolve across assemblies.</summary>
namespace UnityEngine.UI { internal sealed class NamespaceMarker { } }
