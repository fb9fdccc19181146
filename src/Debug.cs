/*
 * Stands in for UnityEngine.Debug on unqualified calls: a type in the global namespace is found
 * before types brought in by a file-level using UnityEngine, so Debug.Log and the rest bind here.
 * Every method is marked Conditional("RELEASE"), so without that symbol the compiler drops the
 * calls, argument expressions included; with it the calls run but the bodies are empty, so nothing
 * is logged or drawn either way.
 */
using System;
using System.Diagnostics;
using UnityEngine;

public static class Debug
{
    /// <summary>
    /// Only this class can set it and nothing here does, so it reads false.
    /// </summary>
    public static bool isDebugBuild { get; private set; }

    [Conditional("RELEASE")]
    public static void Log(object message)
    {
    }

    [Conditional("RELEASE")]
    public static void Log(object message, UnityEngine.Object context)
    {
    }


    [Conditional("RELEASE")]
    public static void LogWarning(object message)
    {
    }

    [Conditional("RELEASE")]
    public static void LogWarning(object message, UnityEngine.Object context)
    {
    }

    [Conditional("RELEASE")]
    public static void LogError(object message)
    {
    }

    [Conditional("RELEASE")]
    public static void LogError(object message, UnityEngine.Object context)
    {
    }


    [Conditional("RELEASE")]
    public static void LogException(Exception exception)
    {
    }

    [Conditional("RELEASE")]
    public static void LogException(Exception exception, UnityEngine.Object context)
    {
    }

    [Conditional("RELEASE")]
    public static void DrawLine(Vector3 start, Vector3 end)
    {
    }

    [Conditional("RELEASE")]
    public static void DrawLine(Vector3 start, Vector3 end, Color color)
    {
    }

    [Conditional("RELEASE")]
    public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration)
    {
    }

    [Conditional("RELEASE")]
    public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration, bool depthTest)
    {
    }

    [Conditional("RELEASE")]
    public static void DrawRay(Vector3 start, Vector3 dir)
    {
    }

    [Conditional("RELEASE")]
    public static void DrawRay(Vector3 start, Vector3 dir, Color color)
    {
    }

    [Conditional("RELEASE")]
    public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration)
    {
    }

    [Conditional("RELEASE")]
    public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration, bool depthTest)
    {
    }

    [Conditional("RELEASE")]
    public static void Break()
    {
    }

    [Conditional("RELEASE")]
    public static void DebugBreak()
    {
    }

    [Conditional("RELEASE")]
    public static void ClearDeveloperConsole()
    {
    }
}
