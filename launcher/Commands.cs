// The player's touches, keys and typing, and a look at the screen, for the launcher and the tests.
using System;
using System.Collections.Generic;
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

    // A call into the game as the engine makes it: an exception is logged and the game goes on.
    public static bool Logged(Action call)
    {
        try
        {
            call();
            return true;
        }
        catch (Exception e)
        {
            Debug.LogError(e);
            return false;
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
            Logged(() => h.OnPointerDown(data));
        }
        Frames(1);
        foreach (IPointerUpHandler h in go.GetComponents<IPointerUpHandler>())
        {
            Logged(() => h.OnPointerUp(data));
        }
        Frames(1);
        return true;
    }

    // Typing into the active input field of that name, or setting its slider (a number), then a frame.
    public static bool Set(string name, string value)
    {
        GameObject go = GameObject.Find(name);
        InputField field = go != null ? go.GetComponent<InputField>() : null;
        Slider slider = go != null ? go.GetComponent<Slider>() : null;
        float number;
        if (field != null)
        {
            field.text = value;
        }
        else if (slider != null && float.TryParse(value, out number))
        {
            slider.value = number;
        }
        else
        {
            return false;
        }
        Frames(1);
        return true;
    }

    public static void Key(KeyCode key)
    {
        Input.PressKey(key);
        Frames(1);
    }

    // The active menus, each with the objects that take a tap, and the texts, input fields and sliders shown in it.
    public static string Look()
    {
        StringBuilder sb = new StringBuilder();
        foreach (MenuBase menu in Scenes.ActiveMenus())
        {
            sb.AppendLine("[" + menu.gameObject.name + "]");
            List<GameObject> taps = new List<GameObject>();
            foreach (IEventSystemHandler handler in menu.GetComponentsInChildren<IEventSystemHandler>())
            {
                GameObject go = ((Component)handler).gameObject;
                if (!taps.Contains(go))
                {
                    taps.Add(go);
                    sb.AppendLine("  tap " + go.name);
                }
            }
            foreach (Text text in menu.GetComponentsInChildren<Text>())
            {
                sb.AppendLine("  " + text.gameObject.name + ": " + text.text);
            }
            foreach (InputField field in menu.GetComponentsInChildren<InputField>())
            {
                sb.AppendLine("  " + field.gameObject.name + ": " + field.text);
            }
            foreach (Slider slider in menu.GetComponentsInChildren<Slider>())
            {
                sb.AppendLine("  " + slider.gameObject.name + ": " + slider.value);
            }
        }
        return sb.ToString();
    }
}
