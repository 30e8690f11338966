using System;
using System.Collections;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityFramework.UI;

// The engine stand-in is static: tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game the way the engine does: a fresh process and saved-data folder, the first
/// scene, LogoScene to GameController to the menu.
/// </summary>
public abstract unsafe class RunningGame : IDisposable
{
    readonly string dataPath;

    protected RunningGame()
    {
        dataPath = Directory.CreateTempSubdirectory("stickman-test-").FullName;
        EngineHost.persistentDataPath = dataPath;
        Restart();
    }

    /// <summary>
    /// Quits and starts the game again, keeping what was saved: the engine's world and the game's static
    /// state go back to how a new process finds them, then the first scene loads and runs to the menu.
    /// </summary>
    protected static void Restart()
    {
        EngineHost.Reset();
        foreach (Type type in typeof(GameController).Assembly.GetTypes())
        {
            if (!type.ContainsGenericParameters)
            {
                ResetStatics(type);
            }
        }
        ResetStatics(typeof(Singleton<SDKBinding>));
        foreach (UIFormName form in Enum.GetValues(typeof(UIFormName)))
        {
            Type script = typeof(UIFormBase).Assembly.GetType(form.ToString());
            if (script != null && typeof(UIFormBase).IsAssignableFrom(script))
            {
                PrefabContent(UFUIDefine.GetUIFormPath(form));
            }
        }
        FirstScene.Load();
        EngineHost.Run(1f);
    }

    /// <summary>
    /// Gives a prefab's blank placeholder the content its scripts link: a child named after each empty
    /// field that holds an object, carrying the field's component, two of them for an array, and empty lists.
    /// </summary>
    protected static GameObject PrefabContent(string path, Type loadedAs = null)
    {
        UnityEngine.Object asset = Resources.Load(path, loadedAs ?? typeof(GameObject));
        GameObject prefab = asset as GameObject ?? ((Component)asset).gameObject;
        foreach (MonoBehaviour script in prefab.GetComponents<MonoBehaviour>())
        {
            for (Type type = script.GetType(); type != typeof(UIFormBase) && type != typeof(MonoBehaviour); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((field.IsPublic || field.IsDefined(typeof(SerializeField))) && !field.IsInitOnly && field.GetValue(script) == null)
                    {
                        field.SetValue(script, Content(prefab.transform, field.Name, field.FieldType));
                    }
                }
            }
        }
        return prefab;
    }

    /// <summary>
    /// The child at path below root (made if missing), with the components given.
    /// </summary>
    protected static Transform Child(GameObject root, string path, params Type[] components)
    {
        Transform parent = root.transform;
        foreach (string name in path.Split('/'))
        {
            Transform child = parent.Find(name);
            if (child == null)
            {
                child = new GameObject(name, typeof(RectTransform)).transform;
                child.SetParent(parent, false);
            }
            parent = child;
        }
        foreach (Type component in components)
        {
            parent.gameObject.AddComponent(component);
        }
        return parent;
    }

    static object Content(Transform parent, string name, Type type)
    {
        if (type.IsArray)
        {
            // Two entries, as the language-indexed arrays (logos, titles) need.
            Array array = Array.CreateInstance(type.GetElementType(), 2);
            for (int i = 0; i < array.Length; i++)
            {
                array.SetValue(Content(parent, name + i, type.GetElementType()), i);
            }
            return array;
        }
        if (typeof(IList).IsAssignableFrom(type) && !type.IsAbstract)
        {
            return Activator.CreateInstance(type);
        }
        if (type != typeof(GameObject) && (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract))
        {
            return null;
        }
        GameObject child = new GameObject(name, typeof(RectTransform));
        child.transform.SetParent(parent, false);
        if (type == typeof(GameObject))
        {
            return child;
        }
        return child.GetComponent(type) ?? child.AddComponent(type);
    }

    static void ResetStatics(Type type)
    {
        foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
        {
            if (!field.IsLiteral && !field.IsInitOnly)
            {
                field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
            }
        }
        // Reflection won't run a type initializer twice; its code, called directly, sets the fields again.
        if (type.TypeInitializer != null)
        {
            ((delegate*<void>)type.TypeInitializer.MethodHandle.GetFunctionPointer())();
        }
    }

    public void Dispose()
    {
        EngineHost.Reset();
        Directory.Delete(dataPath, true);
    }
}
