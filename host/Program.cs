// The host example: does the engine's part and no more. It points the engine at assets/ and a data
// folder, creates the object that carries GameManager, runs frames, and reads typed commands from
// standard input, one a line:
//   click PATH        sends OnClick to the object at PATH (NGUI's UIEventListener/UIButton react)
//   drag PATH DX DY [ONTO]  presses the object at PATH, drags it by DX, DY pixels and lets it go
//                     over the object at ONTO, if given (OnPress, OnDragStart, OnDrag, OnDragEnd,
//                     OnPress as NGUI's camera sends them)
//   input PATH TEXT   sets the UIInput's value at PATH
//   tree [PATH]       prints the active objects (from PATH) with the text of their UILabels
//   frames N          runs N frames
//   tap X Y           touches the screen at pixel X, Y (from the bottom left of 1280x720), as a tap
//                     or a left click that the scripts read through Input during the next frame
//   key K             presses the key K (A, E, I, Q, S, W) for the next frame
//   pos PATH          prints the world position of the object at PATH (where a tap walked the player)
// In a PATH, NAME#N names the Nth of the active siblings called NAME (Tab(Clone)#2).
//   quit              stops (so does the end of the input)
// Usage: Host [DATA_FOLDER]   (the saved session and PlayerPrefs; default: run/ beside assets/)
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using UnityEngine;

public static class Program
{
	private const float FRAME_TIME = 0.05f;
	// Frames keep pace with the clock, as the engine's do: the game's clock (GameManager's server
	// time) keeps with the server's, and the answers of the server arrive while frames run.
	private static readonly Stopwatch clock_ = Stopwatch.StartNew();
	private static double framesTime_;
	private const int START_FRAMES = 5;
	private const int COMMAND_FRAMES = 20;

	public static int Main(string[] args)
	{
		EngineHost.AssetsRoot = FindAssets();
		EngineHost.PersistentDataPath = args.Length > 0 ? args[0] : Path.Combine(Path.GetDirectoryName(EngineHost.AssetsRoot), "run");
		Directory.CreateDirectory(EngineHost.PersistentDataPath);

		GameObject go = new GameObject("GameManager");
		go.AddComponent<GameManager>();
		RunFrames(START_FRAMES);

		string line;
		while ((line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0)
			{
				continue;
			}
			string[] parts = line.Split(new[] { ' ' }, 2);
			string rest = parts.Length > 1 ? parts[1].Trim() : string.Empty;
			switch (parts[0])
			{
				case "click":
					Click(rest);
					break;
				case "drag":
					Drag(rest);
					break;
				case "input":
					SetInput(rest);
					break;
				case "tree":
					Tree(rest);
					break;
				case "tap":
					Tap(rest);
					break;
				case "key":
					KeyCode key;
					if (Enum.TryParse(rest, true, out key))
					{
						EngineHost.PressKey(key);
					}
					else
					{
						Console.WriteLine("? no key " + rest);
					}
					break;
				case "pos":
					GameObject target = Find(rest);
					if (target != null)
					{
						Vector3 p = target.transform.position;
						Console.WriteLine(rest + " at " + p.x.ToString("0.##") + ", " + p.y.ToString("0.##") + ", " + p.z.ToString("0.##"));
					}
					break;
				case "frames":
					int count;
					RunFrames(int.TryParse(rest, out count) ? count : 1);
					break;
				case "quit":
					return 0;
				default:
					Console.WriteLine("? unknown command: " + parts[0]);
					break;
			}
			RunFrames(COMMAND_FRAMES);
		}
		return 0;
	}

	private static void RunFrames(int count)
	{
		for (int i = 0; i < count; i++)
		{
			framesTime_ += FRAME_TIME;
			Thread.Sleep(Math.Max(0, (int)((framesTime_ - clock_.Elapsed.TotalSeconds) * 1000)));
			EngineHost.RunFrame(FRAME_TIME);
		}
	}

	// A segment NAME#N names the Nth active child of that name (from 1): the part before the first
	// such segment is found as GameObject.Find finds it, the rest child by child.
	private static GameObject Find(string path)
	{
		string[] parts = path.Split('/');
		int first = Array.FindIndex(parts, part => part.Contains("#"));
		GameObject go = first < 0 ? GameObject.Find(path) : first == 0 ? null : GameObject.Find(string.Join("/", parts, 0, first));
		for (int i = first; i >= 0 && go != null && i < parts.Length; i++)
		{
			int hash = parts[i].LastIndexOf('#');
			int nth;
			if (hash < 0 || !int.TryParse(parts[i].Substring(hash + 1), out nth))
			{
				nth = 1;
				hash = parts[i].Length;
			}
			string name = parts[i].Substring(0, hash);
			Transform found = null;
			foreach (Transform child in go.transform)
			{
				if (child.gameObject.activeSelf && child.name == name && --nth == 0)
				{
					found = child;
					break;
				}
			}
			go = found != null ? found.gameObject : null;
		}
		if (go == null)
		{
			Console.WriteLine("? no active object at " + path);
		}
		return go;
	}

	private static void Click(string path)
	{
		GameObject go = Find(path);
		if (go != null)
		{
			go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		}
	}

	private static void Drag(string rest)
	{
		string[] parts = rest.Split(' ');
		GameObject go = Find(parts[0]);
		float x, y;
		if (go == null || parts.Length < 3 || !float.TryParse(parts[1], out x) || !float.TryParse(parts[2], out y))
		{
			return;
		}
		GameObject onto = parts.Length > 3 ? Find(parts[3]) : null;
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnDragStart", SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnDrag", new Vector2(x, y), SendMessageOptions.DontRequireReceiver);
		UICamera.hoveredObject = onto;
		go.SendMessage("OnDragEnd", SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		UICamera.hoveredObject = null;
	}

	private static void Tap(string rest)
	{
		string[] xy = rest.Split(' ');
		float x, y;
		if (xy.Length == 2 && float.TryParse(xy[0], out x) && float.TryParse(xy[1], out y))
		{
			EngineHost.Tap(x, y);
		}
		else
		{
			Console.WriteLine("? tap X Y");
		}
	}

	private static void SetInput(string rest)
	{
		string[] parts = rest.Split(new[] { ' ' }, 2);
		GameObject go = Find(parts[0]);
		if (go == null)
		{
			return;
		}
		UIInput input = go.GetComponent<UIInput>();
		if (input == null)
		{
			Console.WriteLine("? no UIInput on " + parts[0]);
			return;
		}
		input.value = parts.Length > 1 ? parts[1] : string.Empty;
	}

	private static void Tree(string path)
	{
		StringBuilder sb = new StringBuilder();
		if (path.Length > 0)
		{
			GameObject go = Find(path);
			if (go != null)
			{
				Print(go.transform, 0, sb);
			}
		}
		else
		{
			foreach (GameObject root in EngineHost.Roots)
			{
				if (root.activeSelf)
				{
					Print(root.transform, 0, sb);
				}
			}
		}
		Console.Write(sb.ToString());
	}

	private static void Print(Transform t, int depth, StringBuilder sb)
	{
		sb.Append(' ', depth * 2).Append(t.name);
		UILabel label = t.GetComponent<UILabel>();
		if (label != null && label.enabled)
		{
			sb.Append(" \"").Append((label.text ?? string.Empty).Replace("\n", "\\n")).Append('"');
		}
		sb.Append('\n');
		for (int i = 0; i < t.childCount; i++)
		{
			Transform child = t.GetChild(i);
			if (child.gameObject.activeSelf)
			{
				Print(child, depth + 1, sb);
			}
		}
	}

	// The assets/ folder beside the project: found by walking up from the program's folder.
	private static string FindAssets()
	{
		for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
		{
			string assets = Path.Combine(d.FullName, "assets");
			if (Directory.Exists(Path.Combine(assets, "Resources")))
			{
				return assets;
			}
		}
		return Path.Combine(Directory.GetCurrentDirectory(), "assets");
	}
}
