/*
 * Builds in code the objects a scene would hold: named GameObjects placed under a parent, UI
 * objects with a RectTransform, one-shot particle systems, tap handlers through an EventTrigger,
 * blank audio clips and localized text assets. Wire fills a component's empty serialized fields by
 * reflection, asking Placeholder for each field's value. Placeholder in turn calls Clip, Texts,
 * Obj and UI, so every placeholder object it makes becomes a child of the wired component's
 * transform.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using ZenraNia;

/// <summary>What a scene file would hold, written as code: objects, components and blank placeholder art.</summary>
public static class SceneBuilder
{
    public static GameObject Obj(string name, Transform parent = null, float x = 0f, float y = 0f, float z = 0f)
    {
        var go = new GameObject(name);
        // Passing false keeps the local values, so the position set next is relative to the
        // parent; a null parent leaves the object at the scene root.
        go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    public static T Add<T>(string name, Transform parent = null, float x = 0f, float y = 0f, float z = 0f) where T : Component
    {
        return Obj(name, parent, x, y, z).AddComponent<T>();
    }

    public static GameObject UI(string name, Transform parent)
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent, false);
        return go;
    }

    public static GameObject[] Many(string name, Transform parent, int count)
    {
        var objects = new GameObject[count];
        // Each object gets the name plus a space and its index: Many("Star", p, 3) gives "Star 0",
        // "Star 1" and "Star 2", all at the parent's origin; a count of 0 gives an empty array.
        for (int i = 0; i < count; i++) objects[i] = Obj(name + " " + i, parent);
        return objects;
    }

    /// <summary>A one-shot effect (a tap, a puff, a burst): one short run, where Unity's default loops.</summary>
    public static ParticleSystem Burst(GameObject go)
    {
        ParticleSystem particles = go.AddComponent<ParticleSystem>();
        particles.loop = false;
        particles.duration = 1f;
        return particles;
    }

    /// <summary>What the scene joins with an EventTrigger: a tap on the detector (given a collider) calls the method.</summary>
    public static GameObject OnTap(GameObject detector, Vector2 size, Action call)
    {
        detector.AddComponent<BoxCollider2D>().size = size;
        var entry = new EventTrigger.Entry { eventID = EventTriggerType.PointerClick };
        // The listener drops the event data and only runs call.
        entry.callback.AddListener(data => call());
        detector.AddComponent<EventTrigger>().triggers.Add(entry);
        return detector;
    }

    public static AudioClip Clip(string name, float seconds = 0.5f)
    {
        // 44100 samples a second in one channel: the default 0.5 seconds gives 22050 samples, and
        // any fraction of a sample is cut off by the cast.
        return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
    }

    public static LocalizedTextCollection Texts(string english, string spanish = null, string portuguese = null)
    {
        var texts = ScriptableObject.CreateInstance<LocalizedTextCollection>();
        texts.name = english;
        // A missing Spanish or Portuguese text falls back to the English one, so each of the three
        // languages has an entry.
        texts.localizations = new[]
        {
            new LocalizedTextCollection.LocalizationText { language = SupportedLanguage.English, text = english },
            new LocalizedTextCollection.LocalizationText { language = SupportedLanguage.Spanish, text = spanish ?? english },
            new LocalizedTextCollection.LocalizationText { language = SupportedLanguage.Portuguese, text = portuguese ?? english },
        };
        return texts;
    }

    /// <summary>Fills every empty serialized field of engine type with a child object or a blank asset, as the scene's
    /// author would have assigned it; fields of the game's own types and the names in skip stay as they are.</summary>
    public static T Wire<T>(T component, params string[] skip) where T : Component
    {
        // Climbs from the component's actual class through its base classes and stops before
        // MonoBehaviour, so MonoBehaviour's own fields are not touched; DeclaredOnly reads each
        // class's own fields once, including private fields of base classes that GetFields on the
        // derived type would not return.
        for (Type type = component.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                // A field is filled only if its name is not in skip, it is public or marked
                // SerializeField, and it holds null; value-type fields box to a non-null value, so
                // they are always passed over.
                if (skip.Contains(f.Name) || (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) || f.GetValue(component) != null) continue;
                object value = Placeholder(f.FieldType, f.Name, component.transform);
                if (value != null) f.SetValue(component, value);
            }
        return component;
    }

    static object Placeholder(Type type, string name, Transform parent)
    {
        if (type == typeof(AudioClip)) return Clip(name);
        if (type == typeof(Sprite)) return Sprite.Create(name);
        if (type == typeof(Material)) return new Material { name = name };
        if (type == typeof(LocalizedTextCollection)) return Texts(name);
        if (type == typeof(Gradient)) return new Gradient();
        if (type == typeof(AnimationCurve)) return AnimationCurve.Linear(0f, 0f, 1f, 1f);
        // Arrays of engine objects become empty arrays of the element type, not arrays of
        // placeholders.
        if (type.IsArray && typeof(UnityEngine.Object).IsAssignableFrom(type.GetElementType())) return Array.CreateInstance(type.GetElementType(), 0);
        if (type == typeof(GameObject)) return Obj(name, parent);
        // Non-component types, and component types from an assembly other than the one defining
        // Component, get no placeholder, so their fields keep null.
        if (!typeof(Component).IsAssignableFrom(type) || type.Assembly != typeof(Component).Assembly) return null;
        bool ui = type == typeof(RectTransform) || typeof(Graphic).IsAssignableFrom(type) || type == typeof(CanvasGroup);
        GameObject go = ui ? UI(name, parent) : Obj(name, parent);
        // A new GameObject already carries its Transform (a RectTransform when made by UI), and
        // AddComponent cannot add a second one, so the existing one is returned.
        if (type == typeof(Transform) || type == typeof(RectTransform)) return go.transform;
        Component part = go.AddComponent(type);
        // Keeps placeholder particle systems from starting on their own when the object wakes.
        if (part is ParticleSystem particles) particles.playOnAwake = false;
        return part;
    }
}
