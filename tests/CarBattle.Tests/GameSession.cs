using System;
using System.Collections;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Boots the scene that the start builds, in this process, on a new persistent folder, and drives it with console commands.
/// </summary>
static class GameSession
{
    public static string s_Folder;

    public static string Boot(string commands = "")
    {
        s_Folder = Path.Combine(Path.GetTempPath(), "carbattle-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(s_Folder);
        return Restart(commands);
    }

    /// <summary>
    /// Starts the game again on the same persistent folder.
    /// </summary>
    public static string Restart(string commands = "")
    {
        Engine.Reset();
        LocalFileTool.s_FileRootPath = s_Folder;
        // a new process starts with no tables registered or loaded
        foreach (string table in new[] { "GameDataBaseDic", "GameDataBaseFileDic" })
        {
            ((IDictionary)typeof(GameLocalData).GetField(table, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
        }
        return Printed(() =>
        {
            GameStart.CreateMainScene();
            ConsolePlayer.Run(new StringReader(commands));
        });
    }

    public static string Run(string commands)
    {
        return Printed(() => ConsolePlayer.Run(new StringReader(commands)));
    }

    public static string Printed(Action action)
    {
        TextWriter old = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(old);
        }
        return output.ToString();
    }

    public static GameObject Find(string path)
    {
        int slash = path.IndexOf('/');
        GameObject root = GameObject.Find(slash < 0 ? path : path.Substring(0, slash));
        if (root == null || slash < 0)
        {
            return root;
        }
        Transform child = root.transform.Find(path.Substring(slash + 1));
        return child == null ? null : child.gameObject;
    }

    public static bool Active(string path)
    {
        GameObject go = Find(path);
        return go != null && go.activeInHierarchy;
    }

    public static string Text(string path)
    {
        return Find(path).GetComponent<Text>().text;
    }
}
