// The engine's part of loading a scene: each scene's root objects, as its scene file would hold them.
// A view's inspector fields are filled with new child objects named after the field.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Scenes
{
    static readonly List<GameObject> roots = new List<GameObject>();

    // Sizes of the inspector arrays that a scene file would give; other arrays are left empty.
    static readonly Dictionary<string, int> arraySizes = new Dictionary<string, int>
    {
    };

    public static string FindAssets()
    {
        for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
        {
            string assets = Path.Combine(d.FullName, "001_VELVEREN", "Assets");
            if (Directory.Exists(assets))
            {
                return assets;
            }
        }
        throw new DirectoryNotFoundException("001_VELVEREN/Assets");
    }

    public static void Load(int index)
    {
        roots.RemoveAll(r => r == null);
        List<GameObject> scene = index == 0 ? MainScene() : GameScene();
        scene.Add(Root("EventSystem", typeof(EventSystem)));
        foreach (GameObject root in scene)
        {
            roots.Add(root);
        }
        foreach (GameObject root in scene)
        {
            root.SetActive(true);
        }
    }

    public static IEnumerable<MenuBase> ActiveMenus()
    {
        foreach (GameObject root in roots)
        {
            if (root != null)
            {
                foreach (MenuBase menu in root.GetComponentsInChildren<MenuBase>())
                {
                    yield return menu;
                }
            }
        }
    }

    static List<GameObject> MainScene()
    {
        List<GameObject> scene = new List<GameObject>();
        scene.Add(Root("GameManager", typeof(GameManager)));
        GameObject ui = Root("UIManager");
        Child(ui, "DeepBackground", typeof(Image));
        Child(ui, "MainMenu", typeof(MainMenuView), typeof(MainMenu));
        Child(ui, "ShopMenu", typeof(ShopView), typeof(ShopMenu));
        Child(ui, "LevelSelect", typeof(LevelSelectView), typeof(LevelSelect));
        Child(ui, "TestToolMenu", typeof(TestToolView), typeof(TestToolMenu));
        Child(ui, "UserInfoMenu", typeof(UserInfoView), typeof(UserInfoMenu));
        Child(ui, "NoviceGuidance", typeof(NoviceGuidanceView), typeof(NoviceGuidance));
        Child(ui, "ResourceLoading", typeof(ResourceLoadingView), typeof(ResourceLoading));
        Child(ui, "QuitConfirmMenu", typeof(QuitConfirmView), typeof(QuitConfirmMenu));
        ui.AddComponent<UIManager>();
        scene.Add(ui);
        return scene;
    }

    static List<GameObject> GameScene()
    {
        List<GameObject> scene = new List<GameObject>();
        return scene;
    }

    // An inactive root (activated when the whole scene is built, as Unity wakes a loaded scene).
    static GameObject Root(string name, params Type[] components)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        Add(go, components);
        return go;
    }

    static GameObject Child(GameObject parent, string name, params Type[] components)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        Add(go, components);
        return go;
    }

    // Adds the components in order and returns the last one.
    static Component Add(GameObject go, Type[] components)
    {
        Component c = null;
        foreach (Type type in components)
        {
            c = (Component)typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(type).Invoke(go, null);
            if (c is MenuViewBase)
            {
                Fill(c);
            }
        }
        return c;
    }

    // The view's inspector fields: each empty GameObject or component field gets a new child named after it.
    static void Fill(Component view)
    {
        foreach (FieldInfo f in view.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (f.GetValue(view) != null && !(f.GetValue(view) is Array))
            {
                continue;
            }
            Type t = f.FieldType;
            if (t.IsArray && IsSceneObject(t.GetElementType()))
            {
                int size;
                arraySizes.TryGetValue(view.GetType().Name + "." + f.Name, out size);
                Array items = Array.CreateInstance(t.GetElementType(), size);
                for (int i = 0; i < size; i++)
                {
                    items.SetValue(Make(view.gameObject, f.Name + i, t.GetElementType()), i);
                }
                f.SetValue(view, items);
            }
            else if (IsSceneObject(t))
            {
                f.SetValue(view, Make(view.gameObject, f.Name, t));
            }
        }
    }

    static bool IsSceneObject(Type t)
    {
        return t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t);
    }

    static object Make(GameObject parent, string name, Type t)
    {
        if (t == typeof(GameObject))
        {
            return Child(parent, name);
        }
        if (t == typeof(Transform))
        {
            return Child(parent, name).transform;
        }
        List<Type> components = new List<Type>();
        Type view = t.Assembly.GetType(t.Name + "View");
        if (view != null && typeof(MenuViewBase).IsAssignableFrom(view))
        {
            components.Add(view);
        }
        components.Add(t);
        GameObject go = Child(parent, name);
        return Add(go, components.ToArray());
    }
}
