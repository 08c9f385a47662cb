using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// GlobalData, PlayerPrefs and the scene are shared, as in Unity: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts with no saved data and fresh GlobalData, loads the host's scenes and steps
/// frames in game time; the log (Debug.Log and the SDK stand-ins) is kept in Log.
/// </summary>
public abstract class SceneTest
{
    private static readonly Dictionary<FieldInfo, object> startValues = typeof(GlobalData).GetFields().ToDictionary(field => field, field => Copy(field.GetValue(null)));
    private readonly StringWriter log = new StringWriter();

    protected SceneTest()
    {
        Console.SetOut(log);
        Scenes.Register();
        Reset();
    }

    protected string Log
    {
        get { return log.ToString(); }
    }

    protected static void Reset()
    {
        PlayerPrefs.DeleteAll();
        foreach (var pair in startValues)
        {
            pair.Key.SetValue(null, Copy(pair.Value));
        }
    }

    private static object Copy(object value)
    {
        return value is Array array ? array.Clone() : value;
    }

    protected static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Engine.Frame(1f / 60);
    }

    protected static void Run(float seconds)
    {
        for (int n = (int)(seconds * 60); n > 0; n--)
        {
            Engine.Frame(1f / 60);
        }
    }

    protected static T Get<T>(string name)
    {
        return Scenes.Find(name).GetComponent<T>();
    }

    protected static bool Shown(string name)
    {
        return Scenes.Find(name).activeInHierarchy;
    }

    protected static string Text(string name)
    {
        return Get<Text>(name).text;
    }

    /// <summary>
    /// Saves the calendar's start date, days before today.
    /// </summary>
    protected static void SaveStartDate(int daysBack)
    {
        var date = DateTime.Today.AddDays(-daysBack);
        PlayerPrefs.SetInt("isFirstStart", 2);
        PlayerPrefs.SetInt("Day", date.Day);
        PlayerPrefs.SetInt("Month", date.Month);
        PlayerPrefs.SetInt("Year", date.Year);
    }
}
