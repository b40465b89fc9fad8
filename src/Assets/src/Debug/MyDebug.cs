/*
 * Mirrors Unity log output into an on-screen list. Each received message is tinted by log type and
 * stored. When the static isShow flag is set, OnGUI draws all stored entries in a scroll view
 * scaled to the screen width. Entries live in two static parallel lists shared by all instances,
 * and Add also accepts entries from any other caller.
 */
using System.Collections.Generic;
using UnityEngine;

public class MyDebug : MonoBehaviour
{
    /// <summary>
    /// Parallel to names: messages[i] belongs to names[i], and Add keeps both lists the same
    /// length.
    /// </summary>
    public static List<string> messages = new List<string>();
    public static List<string> names = new List<string>();
    public static bool isShow = false;

    private Vector2 ScrollPos;
    private void Awake()
    {
        // Subscribing in Awake means messages logged before this component wakes are not captured.
        Application.logMessageReceived += HandleLog;
    }
    public string output = "";
    public string stack = "";
    void HandleLog(string logString, string stackTrace, LogType type)
    {
        output = logString;
        stack = stackTrace;

        if (type == LogType.Error)
        {
            output = "<color=#A90404FF>" + output + "</color>";
            stack = "<color=#A90404FF>" + stack + "</color>";
        }
        else if (type == LogType.Warning)
        {
            output = "<color=#FFD800FF>" + output + "</color>";
            stack = "<color=#FFD800FF>" + stack + "</color>";
        }
        else
        {
            output = "<color=#FFFFFFFF>" + output + "</color>";
            stack = "<color=#FFD800FF>" + stack + "</color>";
        }

        // The tinted message is the key and the tinted stack trace is its value, so a repeated
        // message updates its stack trace instead of adding a row.
        Add(output, stack);
    }
    private void OnGUI()
    {
        if (!isShow)
        {
            return;
        }
        // Sizes scale with Screen.width against a 720-pixel reference: at 1440 pixels wide the
        // view is 1200 pixels across and the font is 80.
        ScrollPos = GUI.BeginScrollView(new Rect(0, 30, 600*(Screen.width/720f), Screen.height), ScrollPos, new Rect(0, 0, 100000000, 100000000));
        float height = 0f;
        for(int i = 0; i < names.Count; ++i)
        {
            GUIContent content = new GUIContent();
            content.text = names[i] + " : "+ messages[i];
            GUIStyle style = new GUIStyle();
            style.fixedWidth = 600 * (Screen.width / 720f);
            style.wordWrap = true;
            style.fontSize = (int)(40 * (Screen.width / 720f));
            // Rows are stacked by measuring each wrapped label's height and adding it to the
            // running offset.
            float heighttemp = style.CalcHeight(content,600 * (Screen.width / 720f));
            GUI.Label(new Rect(0, height, 600 * (Screen.width / 720f), heighttemp),content, style);
            height += heighttemp;
        }
        GUI.EndScrollView();
    }
    public static void Add(string name, string message)
    {
        // A new name appends to both lists. An existing name only replaces its message and keeps
        // its first position.
        if (!names.Contains(name))
        {
            names.Add(name);
            messages.Add(message);
        }
        else
        {
            for(int i = 0; i < names.Count; ++i)
            {
                if(names[i] == name)
                {
                    messages[i] = message;
                    break;
                }
            }
        }
    }
}
