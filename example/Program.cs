using System;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// The engine's part: registers the scenes and prefabs, sets the platform and the Android store code
/// from the environment (PLATFORM, STORE_CODE) as the device would report them, loads "Launch" (or
/// the scene named as the argument) and reads commands from the input, one a line.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		Scenes.Register();
		string platform = Environment.GetEnvironmentVariable("PLATFORM"), storeCode = Environment.GetEnvironmentVariable("STORE_CODE");
		if (!string.IsNullOrEmpty(platform))
		{
			Application.platform = Enum.Parse<RuntimePlatform>(platform);
		}
		if (!string.IsNullOrEmpty(storeCode))
		{
			Host.JavaStatics["platformCode"] = int.Parse(storeCode);
		}
		Host.LoadScene(args.Length > 0 ? args[0] : "Launch");
		Host.Frame();
		string line;
		while ((line = Console.In.ReadLine()) != null)
		{
			if (!Run(line))
			{
				break;
			}
		}
	}

	/// <summary>
	/// Runs one command; false on quit.
	/// </summary>
	public static bool Run(string line)
	{
		string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#"))
		{
			return true;
		}
		switch (words[0])
		{
			case "quit":
				return false;
			case "load":
				Host.LoadScene(words[1]);
				Host.Frame();
				break;
			case "wait":
				Host.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
				break;
			case "tap":
				Report(words[0], words[1], Host.Tap(Find(words[1])));
				Host.Frame();
				break;
			case "drag":
				Report(words[0], words[1], Host.Drag(Find(words[1]), Find(words[2]), words.Length > 3 ? int.Parse(words[3]) : 1));
				break;
			case "touch":
				Host.Touch(Find(words[1]), Find(words[2]));
				break;
			case "show":
				Host.Print(Describe(Find(words[1])));
				break;
			default:
				Host.Print("[error] unknown command: " + words[0]);
				break;
		}
		return true;
	}

	static GameObject Find(string nameOrPath)
	{
		GameObject go = GameObject.Find(nameOrPath) ?? Host.Find(nameOrPath);
		if (go == null)
		{
			throw new InvalidOperationException("no object " + nameOrPath);
		}
		return go;
	}

	static void Report(string command, string name, bool delivered)
	{
		if (!delivered)
		{
			Host.Print("[input] " + command + " " + name + " blocked");
		}
	}

	/// <summary>
	/// What a player would see of the object: active, position, scale, alpha, text and the
	/// state flags of its components.
	/// </summary>
	public static string Describe(GameObject go)
	{
		Transform t = go.transform;
		string text = string.Format(CultureInfo.InvariantCulture, "[show] {0} active={1} pos=({2:0.##},{3:0.##}) scale={4:0.##}",
			go.name, go.activeInHierarchy, t.position.x, t.position.y, t.localScale.x);
		foreach (Component c in go.GetComponents<Component>())
		{
			foreach (string member in new[] { "color", "text", "Complete", "isOn", "isLocked", "fillAmount", "animationName" })
			{
				var field = c.GetType().GetField(member);
				var property = c.GetType().GetProperty(member);
				object value = field != null ? field.GetValue(c) : property != null && property.GetIndexParameters().Length == 0 ? property.GetValue(c) : null;
				if (value is Color color)
				{
					value = color.a.ToString("0.##", CultureInfo.InvariantCulture);
					text += " alpha=" + value;
				}
				else if (value != null)
				{
					text += " " + member + "=" + value;
				}
			}
		}
		return text;
	}
}
