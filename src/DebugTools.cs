/*
 * Static logging helpers that write to Unity's Debug console, each gated by one shared logLevel
 * threshold. LogError also appends every message to errorInfo, and that collected text is printed
 * in one block when the singleton instance is destroyed.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class DebugTools : UFSingleton<DebugTools>
{
    /// <summary>
    /// Ordered from quietest to most verbose. Each method prints when logLevel is at or above its
    /// own level, so Detail enables every gated call and None silences them all.
    /// </summary>
    public enum LogLevel
    {
        None,
        ErrorOnly,
        Warning,
        Log,
        Detail
    }
    /// <summary>
    /// With this ErrorOnly default, LogError is the only level-gated method that reaches the
    /// console.
    /// </summary>
    static LogLevel logLevel = LogLevel.ErrorOnly;
    static StringBuilder errorInfo = new StringBuilder();
    public static void LogDetail(object message)
    {
        if (logLevel >= LogLevel.Detail)
        {
            Debug.Log(message.ToString());
        }
    }

    public static void Log(object message)
    {
        if (logLevel >= LogLevel.Log)
        {
            Debug.Log(message.ToString());
        }
    }
    public static void Log(string tag, object message)
    {
        if (logLevel >= LogLevel.Log)
        {
            Debug.Log("<color=cyan>" + tag + "</color> : " + message.ToString());
        }
    }
    public static void LogWarning(object message)
    {
        if (logLevel >= LogLevel.Warning)
        {
            Debug.Log("<color=yellow>[WARNING]</color> : " + message.ToString());
        }
    }
    public static void LogError(object message, bool pause = false)
    {
        // Recorded before the level check, so an error still goes into the end-of-run summary even
        // when logLevel is None and hides it here.
        errorInfo.Append(message.ToString() + "\n");
        if (logLevel >= LogLevel.ErrorOnly)
        {
            Debug.LogError(message.ToString());
        }
    }

    public static void Log(params object[] messages)
    {
        if (logLevel >= LogLevel.Log)
        {
            string output = string.Empty;
            foreach (var item in messages)
            {
                output += item.ToString() + "   ";
            }
            Debug.Log(output);
        }
    }
    /// <summary>
    /// The array and list overloads print without consulting logLevel. Each element is followed by
    /// two spaces, and a null element adds an empty string.
    /// </summary>
    public static void Log<T>(T[] tArray)
    {
        string resault = string.Empty;
        for (int i = 0; i < tArray.Length; i++)
        {
            resault += tArray[i] + "  ";
        }
        Debug.Log(resault);
    }
    public static void Log<T>(List<T> tList)
    {
        string resault = string.Empty;
        for (int i = 0; i < tList.Count; i++)
        {
            resault += tList[i] + "  ";
        }
        Debug.Log(resault);
    }
    /// <summary>
    /// Prints one row per line: GetLength(0) gives the rows and GetLength(1) the columns. Unlike
    /// the one-dimensional overloads, it calls ToString on each element directly.
    /// </summary>
    public static void Log<T>(T[,] tArray)
    {
        string resault = string.Empty;
        for (int i = 0; i < tArray.GetLength(0); i++)
        {
            for (int j = 0; j < tArray.GetLength(1); j++)
            {
                resault += tArray[i, j].ToString() + "  ";
            }
            resault += "\n";
        }
        Debug.Log(resault);
    }
    void OnDestroy()
    {
        // errorInfo is static and never cleared, so the summary holds every LogError message
        // recorded so far.
        if (errorInfo.ToString() != string.Empty)
        {
            Debug.LogError("【错误统计】\n" + errorInfo.ToString());
        }
    }
}
