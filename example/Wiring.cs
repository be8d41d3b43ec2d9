// The start's builder helpers (host code, not the game's): make objects, add the game's components and set their
// inspector fields, most of them private, as Unity's scene and prefab files do.
using System;
using System.Reflection;
using UnityEngine;

public static class Wiring
{
    /// <summary>A new object under parent (local pose zero), optionally inactive.</summary>
    public static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent.transform, false);
        }
        if (!active)
        {
            go.SetActive(false);
        }
        return go;
    }

    /// <summary>Adds a component and sets its fields from "name", value pairs.</summary>
    public static T Add<T>(GameObject go, params object[] fields) where T : Component
    {
        return Set(go.AddComponent<T>(), fields);
    }

    /// <summary>Sets fields of any visibility, declared on the type or a base, from "name", value pairs.</summary>
    public static T Set<T>(T target, params object[] fields)
    {
        for (int i = 0; i < fields.Length; i += 2)
        {
            string name = (string)fields[i];
            FieldInfo field = null;
            for (Type t = target.GetType(); field == null && t != null; t = t.BaseType)
            {
                field = t.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            }
            if (field == null)
            {
                throw new MissingFieldException(target.GetType().Name, name);
            }
            field.SetValue(field.IsStatic ? null : target, fields[i + 1]);
        }
        return target;
    }

    /// <summary>A blank sound of that length.</summary>
    public static AudioClip Clip(string name, float seconds = 1f)
    {
        AudioClip clip = AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
        return clip;
    }
}
