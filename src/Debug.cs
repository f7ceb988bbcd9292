/*
 * Wraps Unity's logging so debug, warning and error messages are written only in debug builds and
 * only from non-background threads, with optional string.Format placeholders. Exceptions and
 * console clearing pass straight through to UnityEngine.Debug with no build or thread check.
 */
using System;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

public static class Debug{
	private enum LogType{
		Debug = 1,
		Warning = 2,
		Error = 3,
		Exception = 4
	}

	/// <summary>
	/// Null until first read on a non-background thread, after which the cached value is returned.
	/// </summary>
	private static bool? _isDebugBuild;

	public static bool isDebugBuild{
		get{
			if(_isDebugBuild == null){
				// Background threads get false without caching, so the Unity property is only ever
				// read from a foreground thread.
				if(Thread.CurrentThread.IsBackground){
					return false;
				}else{
					_isDebugBuild = UnityEngine.Debug.isDebugBuild;
				}
			}
			return (bool)_isDebugBuild;
		}
	}

	public static void Log(object message){
		Log(message, null);
	}

	public static void Log(object message, params object[] replacements){
		_Log(LogType.Debug, message, replacements);
	}

	public static void LogWarning(object message){
		LogWarning(message, null);
	}

	public static void LogWarning(object message, params object[] replacements){
		_Log(LogType.Warning, message, replacements);
	}

	public static void LogError(object message){
		LogError(message, null);
	}

	public static void LogError(object message, params object[] replacements){
		_Log(LogType.Error, message, replacements);
	}

	/// <summary>
	/// Unlike the other log methods, exceptions are forwarded whatever the build type or thread.
	/// </summary>
	public static void LogException(System.Exception exception){
		LogException(exception, null);
	}

	public static void LogException(System.Exception exception, UnityEngine.Object context){
		UnityEngine.Debug.LogException(exception, context);
	}

	private static void _Log(LogType logType, object message, params object[] replacements){
		if(!isDebugBuild){
			return;
		}
		// The single-argument overloads pass null here, so braces in plain messages are not
		// treated as placeholders. When replacements are given, message must not be null because
		// ToString is called on it.
		if(replacements != null){
			message = string.Format(message.ToString(), replacements);
		}
		if(Thread.CurrentThread.IsBackground){
			return;
		}
		switch(logType){
			case LogType.Debug:
				UnityEngine.Debug.Log(message);
				break;
			case LogType.Warning:
				UnityEngine.Debug.LogWarning(message);
				break;
			case LogType.Error:
				UnityEngine.Debug.LogError(message);
				break;
		}
	}

	public static void ClearDeveloperConsole(){
		UnityEngine.Debug.ClearDeveloperConsole();
	}
}
