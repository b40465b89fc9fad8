/*
 * Reads and writes text files under the app's persistent data folder, storing each object as one
 * JSON line through LitJson. SaveData2Json writes a single line, GetDataList parses every line as
 * one T, and GetData<T> parses only the first line. Writes replace the whole file. Reading a
 * missing file yields an empty list, so GetData<T> returns default(T) rather than failing.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class LocalFileTool
{
    public static string s_FileRootPath = Application.persistentDataPath;

    /// <summary>
    /// Takes a full path rather than one under s_FileRootPath, and does nothing when the file is
    /// absent.
    /// </summary>
    public void DeletData(string filePath)
    {
        var fileInfo = new FileInfo(filePath);
        if (fileInfo.Exists)
        {
            fileInfo.Delete();
        }
    }


    public static T GetData<T>(string filePath)
    {
        // The file is read twice, once to test for lines and once to parse the first line.
        if (GetData(filePath).Count <= 0)
            return default(T);
        else
        {
            return LitJson.JsonMapper.ToObject<T>(GetData(filePath)[0]);
        }
    }
    public static List<T> GetDataList<T>(string filePath)
    {
        var source =new List<T>();
        var lists= GetData(filePath);
        for (int i = 0; i < lists.Count; i++)
        {
            source.Add(LitJson.JsonMapper.ToObject<T>(lists[i]));
        }
        return source;
    }
    public static List<string> GetData(string filePath)
    {
        return ReadLines(s_FileRootPath + "/" + filePath);
    }

    public static List<string> ReadLines(string filePath)
    {
        var lstContents = new List<string>();

        var fileInfo = new FileInfo(filePath);
        if (fileInfo.Exists)
        {
            var sr = fileInfo.OpenText();
            while (!sr.EndOfStream)
            {
                lstContents.Add(sr.ReadLine());
            }

            sr.Close();
            sr.Dispose();
        }

        return lstContents;
    }
    /// <summary>
    /// 转换为json
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    public static string ToJsonStr(object obj)
    {
        return LitJson.JsonMapper.ToJson(obj);
    }
    /// <summary>
    /// 转换为json
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    public static void SaveData2Json(string fileName, object obj)
    {
        List<string> jsonDatas = new List<string> ();
        jsonDatas.Add(LitJson.JsonMapper.ToJson(obj));
        SaveDataStr(fileName, jsonDatas);
    }
    public static void SaveDataStr(string fileName, List<string> data)
    {
        WriteLines2File(s_FileRootPath + "/" + fileName, data);
    }

    public static void WriteLines2File(string filePath, List<string> contents)
    {
        if (contents == null)
            return;
        // 创建为UTF8格式文件。
        var fileInfo = new FileInfo(filePath);
        // Deleting first means the new file holds only these lines.
        if (fileInfo.Exists)
        {
            fileInfo.Delete();
        }

        var sw = fileInfo.CreateText();
        if (sw != null)
        {
            for (int i = 0; i < contents.Count; i++)
            {
                // Each entry becomes one line; ReadLines splits on line breaks, so an entry
                // containing a break would read back as several entries.
                sw.WriteLine(contents[i]);
            }

            sw.Close();
            sw.Dispose();
        }
    }
}
