/*
 * Static logging wrapper: each overload forwards to Unity's Debug.Log, LogError or LogWarning only
 * while EnableLog is true, passing a null context in the one-argument forms.
 */
using System;
using UnityEngine;
public class Debuger 
{
	/// <summary>
	/// False by default, so nothing is logged, errors included, until code sets it true.
	/// </summary>
	public static bool EnableLog = false;
	public static void Log(object message)
    {   
        Log(message, null);  
    }  
    public static void Log(object message, UnityEngine.Object context)
    {  
        if (EnableLog)
        {  
            UnityEngine.Debug.Log(message, context);  
        }
    }
    public static void LogError(object message)
    {   
        LogError(message, null);  
    }  
    public static void LogError(object message, UnityEngine.Object context)
    {  
        if (EnableLog)
        {  
            UnityEngine.Debug.LogError(message, context);  
        }
    }
    public static void LogWarning(object message)
    {  
        LogWarning(message, null);  
    }  
    public static void LogWarning(object message, UnityEngine.Object context)
    {  
        if (EnableLog)
        {  
            UnityEngine.Debug.LogWarning(message, context);  
        }
    }
}
