using System;
using System.Collections;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Does the engine's part: builds the level, then takes typed commands, one a line, and runs frames.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Level.Open();
        Console.WriteLine("Level built. Commands: hold KEY..., release KEY..., press KEY, step N, event OBJECT METHOD, pick OBJECT VALUE, type digit|phone TEXT, show OBJECT");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            try
            {
                Console.WriteLine(Run(words));
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }
        }
    }

    public static string Run(string[] _words)
    {
        switch (_words[0])
        {
            case "hold":
            case "release":
                for (int i = 1; i < _words.Length; i++)
                {
                    KeyCode key = Enum.Parse<KeyCode>(_words[i]);
                    if (_words[0] == "hold")
                    {
                        Engine.Hold(key);
                    }
                    else
                    {
                        Engine.Release(key);
                    }
                }
                return _words[0] + " " + string.Join(" ", _words, 1, _words.Length - 1);
            case "press":
                Engine.Press(Enum.Parse<KeyCode>(_words[1]));
                return "pressed " + _words[1] + ", t=" + Time.time.ToString("0.###");
            case "step":
                for (int i = int.Parse(_words[1]); i > 0; i--)
                {
                    Engine.Frame();
                }
                return "t=" + Time.time.ToString("0.###");
            case "event":
                Find(_words[1]).SendMessage(_words[2]);
                return "sent " + _words[2] + " to " + _words[1];
            case "pick":
                Find(_words[1]).GetComponent<TMP_Dropdown>().value = int.Parse(_words[2]);
                return _words[1] + " = " + _words[2];
            case "type":
                return Type(_words[1] == "phone" ? new TMP_PhoneNumberValidator() : new TMP_DigitValidator(), _words[2]);
            case "show":
                return Show(Find(_words[1]));
            default:
                return "unknown command: " + _words[0];
        }
    }

    /// <summary>
    /// Feeds each character from empty text through the validator, as a TMP input field does.
    /// </summary>
    public static string Type(TMP_InputValidator _validator, string _typed)
    {
        string text = "";
        int pos = 0;
        foreach (char ch in _typed)
        {
            _validator.Validate(ref text, ref pos, ch);
        }
        return "\"" + text + "\" pos " + pos;
    }

    static GameObject Find(string _name)
    {
        foreach (GameObject go in Engine.Objects)
        {
            if (go.name == _name)
            {
                return go;
            }
        }
        throw new ArgumentException("no object named " + _name);
    }

    static string Show(GameObject _go)
    {
        StringBuilder text = new StringBuilder();
        text.Append("t=" + Time.time.ToString("0.###") + " scene " + SceneManager.GetActiveScene().buildIndex + ": " + _go.name + " at " + _go.transform.position + (_go.activeInHierarchy ? " active" : " inactive"));
        foreach (Component c in _go.GetComponents<Component>())
        {
            text.Append("\n  " + c.GetType().Name);
            for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    text.Append("\n    " + field.Name.Replace("<", "").Replace(">k__BackingField", "") + " = " + Format(field.GetValue(c)));
                }
            }
        }
        return text.ToString();
    }

    static string Format(object _value)
    {
        switch (_value)
        {
            case null:
                return "null";
            case string s:
                return "\"" + s + "\"";
            case Component c:
                return c.gameObject.name;
            case UnityEngine.Object o:
                return o.name;
            case PlayerStateMachine m:
                return m.currentState.GetType().Name;
            case IEnumerable items:
                StringBuilder list = new StringBuilder("[");
                foreach (object item in items)
                {
                    list.Append((list.Length > 1 ? ", " : "") + Format(item));
                }
                return list + "]";
            default:
                return _value.ToString();
        }
    }
}
