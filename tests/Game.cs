using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game afresh for a test: the game's static state is reset, the start builds the scene on its own settings file.
public static class Game
{
	public static string Prefs;

	public static void ResetStatics()
	{
		foreach (Type type in typeof(StartGame).Assembly.GetTypes())
		{
			if (type.TypeInitializer == null || type.IsGenericTypeDefinition || type.GetCustomAttribute<CompilerGeneratedAttribute>() != null) continue;
			// Invoking a type initializer through reflection does nothing once it has run; a call from IL runs it again.
			DynamicMethod reset = new DynamicMethod("reset", null, null, type, true);
			ILGenerator il = reset.GetILGenerator();
			il.Emit(OpCodes.Call, type.TypeInitializer);
			il.Emit(OpCodes.Ret);
			((Action)reset.CreateDelegate(typeof(Action)))();
		}
	}

	public static void Start(string prefsText = null)
	{
		ResetStatics();
		Prefs = Path.Combine(Path.GetTempPath(), "rencounter-test-" + Guid.NewGuid().ToString("N") + ".prefs");
		if (prefsText != null) File.WriteAllText(Prefs, prefsText);
		Host.Program.Start(Prefs);
		Host.Program.Wait(3);
	}

	public static bool Shows(string text)
	{
		return GUI.LastFrame.Any(c => c.PlainText.Contains(text));
	}

	public static void Press(string text)
	{
		Host.Program.Press(text);
	}

	public static void Wait(float seconds)
	{
		Host.Program.Wait(seconds);
	}

	public static string[] Errors()
	{
		return Engine.Log.Where(l => l.StartsWith("Exception") || l.StartsWith("Error")).ToArray();
	}
}
