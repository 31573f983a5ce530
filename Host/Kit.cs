// The console host that does Unity's part: small helpers that build scene objects in code the way the
// editor holds them (objects, components, inspector values set before Awake, blank placeholder art).
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static class Kit
    {
        // A root object, inactive until Scenes activates it, so every inspector value is in place before Awake.
        public static GameObject Root(string name, bool ui = false)
        {
            var go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
            go.SetActive(false);
            return go;
        }

        // A child object: parented first, then given its components (Awake waits for the root's activation).
        public static GameObject Obj(string name, GameObject parent, params Type[] components)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            foreach (var t in components) go.AddComponent(t);
            return go;
        }

        // A UI child: holds a RectTransform.
        public static GameObject UI(string name, GameObject parent, params Type[] components)
        {
            var go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent.transform, false);
            foreach (var t in components) go.AddComponent(t);
            return go;
        }

        // Adds a component and sets its inspector values (public or [SerializeField] fields, or settable properties).
        // A component's [RequireComponent] types are added first by the caller, so none is added twice.
        public static T Add<T>(this GameObject go, params (string name, object value)[] values) where T : Component
        {
            var c = go.AddComponent<T>();
            foreach (var (name, value) in values) Set(c, name, value);
            return c;
        }

        // Sets a field (any access, also a base class's) or a settable property by name, as the inspector would.
        public static T Set<T>(this T target, string name, object value)
        {
            const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var t = target.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(name, all);
                if (f != null) { f.SetValue(target, value); return target; }
                var p = t.GetProperty(name, all);
                if (p != null && p.CanWrite) { p.SetValue(target, value); return target; }
            }
            throw new MissingMemberException(target.GetType().Name, name);
        }

        // Placeholder art: a small blank texture and a sprite on it.
        public static Texture2D BlankTexture() => new Texture2D(4, 4);
        public static Sprite Blank() => Sprite.Create(BlankTexture(), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));

        public static Text Label(string name, GameObject parent, string text)
        {
            var t = UI(name, parent).Add<Text>();
            t.text = text;
            return t;
        }

        public static Image Picture(string name, GameObject parent) => UI(name, parent).Add<Image>(("sprite", Blank()));

        // A button: an Image, a Button and a child Text with its label; onClick gets the given handlers,
        // as the inspector's persistent calls would hold them.
        public static Button Btn(string name, GameObject parent, string label, params Action[] onClick)
        {
            var go = UI(name, parent);
            go.Add<Image>(("sprite", Blank()));
            var b = go.Add<Button>();
            foreach (var a in onClick) b.onClick.AddListener(() => a());
            if (label != null) Label(name + "Label", go, label);
            return b;
        }

        // An AudioSource holding a silent clip, one second long unless told otherwise.
        public static AudioSource Audio(GameObject go, string clip, bool loop = false, int seconds = 1)
        {
            var source = go.AddComponent<AudioSource>();
            source.clip = AudioClip.Create(clip, 44100 * seconds, 1, 44100, false);
            source.loop = loop;
            return source;
        }
    }
}
