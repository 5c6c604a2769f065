// The host's scene-building kit: makes objects at paths and gives every serialized reference that a
// builder leaves empty a blank placeholder, as a scene saved in the editor would hold.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class SceneKit
{
    /// <summary>Finds or makes the object at a slash path under a root (or at the scene's root); sets its state when given.</summary>
    public static GameObject Obj(string path, GameObject root = null, bool? active = null)
    {
        Transform parent = root == null ? null : root.transform;
        GameObject go = null;
        foreach (var name in path.Split('/'))
        {
            go = parent == null
                ? EngineLoop.Objects.FirstOrDefault(o => o.transform.parent == null && o.name == name)
                : parent.Cast<Transform>().Select(t => t.gameObject).FirstOrDefault(o => o.name == name);
            if (go == null)
            {
                go = new GameObject(name) { placeholder = true };
                go.AddComponent<RectTransform>();
                go.transform.SetParent(parent, false);
            }
            parent = go.transform;
        }
        if (active.HasValue)
        {
            go.SetActive(active.Value);
        }
        return go;
    }

    /// <summary>Puts a component on the object at a path (made if missing).</summary>
    public static T Add<T>(string path, GameObject root = null, bool? active = null) where T : Component
    {
        var go = Obj(path, root, active);
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    /// <summary>Sets a field (public or private) of a script by name, as the inspector would.</summary>
    public static void Set(object script, string field, object value)
    {
        FieldOf(script.GetType(), field).SetValue(script, value);
    }

    static FieldInfo FieldOf(Type type, string name)
    {
        for (; type != null; type = type.BaseType)
        {
            var f = type.GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            if (f != null)
            {
                return f;
            }
        }
        throw new Exception("no field " + name);
    }

    /// <summary>
    /// Gives each serialized field a builder left empty what the editor would hold: a blank child
    /// object for a reference, an empty list or array, an empty string, a new serializable object.
    /// A reference to one of the game's scripts is pointed at that script in the scene when there is one.
    /// A hidden field is saved too, but holds no reference: only its empty value is given.
    /// </summary>
    public static void FillAll()
    {
        foreach (var go in EngineLoop.Objects.ToList())
        {
            foreach (var script in go.GetComponents<MonoBehaviour>().ToList())
            {
                Fill(script);
            }
        }
    }

    public static void Fill(Component script)
    {
        var fields = new List<FieldInfo>();
        for (var type = script.GetType(); type != null && type.Assembly != typeof(GameObject).Assembly; type = type.BaseType)
        {
            fields.AddRange(type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                .Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly
                    && !(f.IsDefined(typeof(HideInInspector)) && typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType))));
        }
        foreach (var field in fields)
        {
            if (field.GetValue(script) is object value && !(value is UnityEngine.Object o && o == null))
            {
                continue;
            }
            var made = Blank(field.FieldType, field.Name, script.gameObject);
            if (made != null)
            {
                field.SetValue(script, made);
            }
        }
    }

    static object Blank(Type type, string name, GameObject owner)
    {
        if (type == typeof(string))
        {
            return "";
        }
        if (type.IsArray)
        {
            return Array.CreateInstance(type.GetElementType(), 0);
        }
        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
        {
            return Activator.CreateInstance(type);
        }
        if (type == typeof(GameObject))
        {
            return Obj(name, owner);
        }
        if (typeof(Component).IsAssignableFrom(type))
        {
            bool engineType = type.Assembly == typeof(GameObject).Assembly;
            var inScene = engineType ? null : EngineLoop.Objects.Select(o => o.GetComponent(type)).FirstOrDefault(c => c != null);
            if (inScene != null || type.IsAbstract || type.Assembly == typeof(GameManager).Assembly)
            {
                return inScene;
            }
            var go = Obj(name, owner);
            return go.GetComponent(type) ?? go.AddComponent(type);
        }
        if (typeof(UnityEngine.Object).IsAssignableFrom(type) && !type.IsAbstract)
        {
            return Activator.CreateInstance(type);
        }
        if (type.IsClass && type.IsDefined(typeof(SerializableAttribute)) && type.GetConstructor(Type.EmptyTypes) != null)
        {
            return Activator.CreateInstance(type);
        }
        return null;
    }
}
