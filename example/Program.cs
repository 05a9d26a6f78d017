// The start: plays Unity's part and no more. It registers the scenes, loads StartingScene and runs
// frames. Each line read is a tap, a public handler's name (and its argument), called on the active
// component that has it, or "wait SECONDS". After each line it prints the scene's name and what the
// active texts and sliders show. It exits with 1 if an error or exception was logged.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	public static int Main()
	{
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Scenes.Register();
		Application.LoadLevel("StartingScene");
		Settle();
		Console.WriteLine(Screen());
		string line;
		while (!Host.quit && (line = Console.ReadLine()) != null)
		{
			string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#"))
				continue;
			Console.WriteLine("> " + line.Trim());
			if (words[0] == "wait")
				Scenes.Run(float.Parse(words[1]));
			else if (!Tap(words[0], words.Length > 1 ? words[1] : null))
				Debug.LogError("No active component has " + words[0]);
			Settle();
			Console.WriteLine(Screen());
		}
		return Host.errors.Count == 0 ? 0 : 1;
	}

	// Runs a frame, and more while scenes load, so that the scene which stands has started.
	public static void Settle()
	{
		string scene;
		int frames = 0;
		do
		{
			scene = Application.loadedLevelName;
			Host.Frame(Scenes.frame);
		}
		while (scene != Application.loadedLevelName && ++frames < 10);
	}

	static bool Tap(string handler, string argument)
	{
		foreach (MonoBehaviour b in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
		{
			MethodInfo m = b.GetType().GetMethod(handler, BindingFlags.Public | BindingFlags.Instance);
			if (m == null)
				continue;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 0 ? new object[0] : new[] { Convert.ChangeType(argument, ps[0].ParameterType) };
			try
			{
				m.Invoke(b, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
			return true;
		}
		return false;
	}

	static string Screen()
	{
		List<string> shown = new List<string> { Application.loadedLevelName };
		foreach (MonoBehaviour b in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
			if (b is Text t && t.text != "")
				shown.Add((t.name == "Label" ? "" : t.name + ": ") + t.text.Replace('\n', ' '));
			else if (b is Slider s)
				shown.Add(s.name + " bar: " + s.value.ToString("0.##"));
		return string.Join(" | ", shown);
	}
}
