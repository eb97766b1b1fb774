/*
 * Builds scene objects in code and fills their fields by name. Obj and UI make positioned objects.
 * Add and With attach components and pass name and value pairs to Set. Set and Get reach public or
 * private fields by reflection, walking up the base types. The other helpers combine these into
 * ready parts: texts, hidden canvas groups, buttons, empty audio clips, colliders and
 * interactables.
 */
using System;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What the Unity editor does for a scene: makes objects and sets their serialized fields.
/// </summary>
public static class Make
{
    public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0, float yaw = 0)
    {
        var go = new GameObject(name);
        // Passing false keeps the given values local to the parent; a null parent puts the object
        // at the scene root.
        go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, z);
        go.transform.localRotation = Quaternion.Euler(0, yaw, 0);
        return go;
    }

    public static RectTransform UI(string name, Transform parent, float x = 0, float y = 0, float width = 100, float height = 30)
    {
        // Adding a RectTransform replaces the object's Transform, so position and size are set on
        // the rect afterwards.
        var rect = Obj(name, parent).AddComponent<RectTransform>();
        rect.anchoredPosition = new Vector2(x, y);
        rect.sizeDelta = new Vector2(width, height);
        return rect;
    }

    /// <summary>
    /// Adds a component and sets its fields from name and value pairs.
    /// </summary>
    public static T Add<T>(GameObject go, params object[] fields) where T : Component
    {
        // An existing component of that type is reused, so calling Add twice on one object sets
        // fields on the same component.
        T component = go.GetComponent<T>() ?? go.AddComponent<T>();
        return With(component, fields);
    }

    public static T With<T>(T target, params object[] fields)
    {
        // Fields come as name, value pairs, so an even count is expected: ("size", size,
        // "isTrigger", true) sets two fields.
        for (int i = 0; i < fields.Length; i += 2)
        {
            Set(target, (string)fields[i], fields[i + 1]);
        }

        return target;
    }

    /// <summary>
    /// Sets a field, or the serialized backing field of a property, on the type or a base type.
    /// </summary>
    public static void Set(object target, string name, object value)
    {
        // DeclaredOnly makes each type in the chain be searched on its own, which is how private
        // fields declared in base types are found.
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            // The second name is the backing field of an auto-property; a property with a setter
            // is tried only after both field names miss at that level.
            FieldInfo field = t.GetField(name, flags) ?? t.GetField("<" + name + ">k__BackingField", flags);
            if (field != null)
            {
                field.SetValue(target, value);
                return;
            }

            PropertyInfo property = t.GetProperty(name, flags);
            if (property?.SetMethod != null)
            {
                property.SetValue(target, value);
                return;
            }
        }

        // Reached when no type in the chain has a matching field, backing field or settable
        // property.
        throw new MissingFieldException(target.GetType().Name, name);
    }

    public static T Get<T>(object target, string name)
    {
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo field = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
            if (field != null)
            {
                // Only fields are searched here, not backing fields or properties; the cast throws
                // when the stored value isn't a T.
                return (T)field.GetValue(target);
            }
        }

        throw new MissingFieldException(target.GetType().Name, name);
    }

    public static TMP_Text Text(string name, Transform parent, string text, float x = 0, float y = 0)
    {
        return Add<TMP_Text>(UI(name, parent, x, y, 400, 40).gameObject, "text", text);
    }

    public static AnimatedCanvasGroup Group(string name, Transform parent, float x = 0, float y = 0, float width = 400, float height = 300)
    {
        // Alpha starts at 0, so the group is invisible until something shows it.
        AnimatedCanvasGroup group = Add<AnimatedCanvasGroup>(UI(name, parent, x, y, width, height).gameObject, "showTime", 0.25f);
        group.GetComponent<CanvasGroup>().alpha = 0;
        return group;
    }

    public static Button Button(string name, Transform parent, string label)
    {
        Button button = Add<Button>(UI(name, parent, 0, 0, 300, 40).gameObject);
        Add<Image>(button.gameObject);
        Text(name + " label", button.transform, label);
        return button;
    }

    public static AudioClip Clip(string name, float seconds)
    {
        // The sample count is seconds times the 44,100 Hz rate, in one channel: 0.5 seconds gives
        // 22,050 samples.
        return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
    }

    public static AudioSource Source(string name, Transform parent, float seconds = 0.5f)
    {
        return Add<AudioSource>(Obj(name, parent), "clip", Clip(name, seconds));
    }

    public static BoxCollider Box(string name, Transform parent, Vector3 center, Vector3 size, int layer = 0, bool trigger = false)
    {
        GameObject go = Obj(name, parent, center.x, center.y, center.z);
        go.layer = layer;
        return Add<BoxCollider>(go, "size", size, "isTrigger", trigger);
    }

    /// <summary>
    /// An interactable's object with the indicator child every Interactable needs.
    /// </summary>
    public static T Interactable<T>(string name, Transform parent, float x, float y, float z, float yaw, params object[] fields) where T : Interactable
    {
        GameObject go = Obj(name, parent, x, y, z, yaw);
        // The indicator sits 0.4 above the object's origin.
        Transform indicator = Obj(name + " indicator", go.transform, 0, 0.4f).transform;
        T component = Add<T>(go, "interactIndicator", indicator);
        return With(component, fields);
    }

    public static Transform Point(string name, Transform parent, float x, float y, float z, float yaw = 0, float pitch = 0)
    {
        Transform t = Obj(name, parent, x, y, z).transform;
        // Euler applies pitch about x and yaw about y; a positive pitch tilts the forward
        // direction downward.
        t.localRotation = Quaternion.Euler(pitch, yaw, 0);
        return t;
    }
}
