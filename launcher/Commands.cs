// The player's touches and keys, and a look at the screen, for the launcher and the tests.
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Commands
{
    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            EngineLoop.RunFrame();
        }
    }

    // A tap on the active object of that name: its pointer down, a frame, its pointer up, a frame.
    public static bool Tap(string name)
    {
        GameObject go = GameObject.Find(name);
        if (go == null)
        {
            return false;
        }
        EventSystem.current.SetSelectedGameObject(go);
        PointerEventData data = new PointerEventData(EventSystem.current);
        foreach (IPointerDownHandler h in go.GetComponents<IPointerDownHandler>())
        {
            h.OnPointerDown(data);
        }
        Frames(1);
        foreach (IPointerUpHandler h in go.GetComponents<IPointerUpHandler>())
        {
            h.OnPointerUp(data);
        }
        Frames(1);
        return true;
    }

    public static void Key(KeyCode key)
    {
        Input.PressKey(key);
        Frames(1);
    }

    // The active menus, each with the texts and sliders shown in it.
    public static string Look()
    {
        StringBuilder sb = new StringBuilder();
        foreach (MenuBase menu in Scenes.ActiveMenus())
        {
            sb.AppendLine("[" + menu.gameObject.name + "]");
            foreach (Text text in menu.GetComponentsInChildren<Text>())
            {
                sb.AppendLine("  " + text.gameObject.name + ": " + text.text);
            }
            foreach (Slider slider in menu.GetComponentsInChildren<Slider>())
            {
                sb.AppendLine("  " + slider.gameObject.name + ": " + slider.value);
            }
        }
        return sb.ToString();
    }
}
