// The host's part of the engine: starts the game as the player does, carries out the typed commands and prints what
// shows: one line for each active object that shows something (its path, a label's text, a sprite's name, where it is).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Host
{
	/// Resets the engine on a data folder, registers the scenes and loads the Start scene, then runs frames until the
	/// first scene after Start has shown (or a while, when nothing leads on) and what it opens at once has opened.
	/// The program seeds Random from the clock; tests keep the fixed seed.
	public static void Start(string dataDir, string serverDir = null, int seed = 0)
	{
		Engine.Reset(dataDir, seed);
		GameServer.Server.Directory = serverDir;
		GameServer.Server.Offline = false;
		Scenes.Register();
		Application.LoadLevel("Start");
		Engine.Frame();
		for (int i = 0; i < 600 && Application.loadedLevelName == "Start"; i++) Engine.Frame();
		Settle();
		Engine.Seconds(1);
	}

	/// Runs frames until no scene load is under way, at least half a second.
	public static void Settle()
	{
		Engine.Frames(15);
		for (int i = 0; i < 900 && Loading(); i++) Engine.Frame();
	}

	/// A scene load is under way, or the scene loader still shows its loading object (it fades the new scene in).
	static bool Loading()
	{
		return Engine.LoadPending || (SceneManager2.instance != null && SceneManager2.instance.loading.activeSelf);
	}

	/// Carries out one typed command; returns what to print.
	public static string Command(string line)
	{
		string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return null;
		try
		{
			switch (words[0])
			{
				case "screen": break;
				case "tap":
					GameObject target = Find(line.Trim().Substring(4).Trim());
					if (target == null) return "no active object " + line.Trim().Substring(4).Trim() + "\n";
					Collider collider = target.GetComponent<Collider>();
					if (collider != null && !collider.enabled) return "not tappable now: " + line.Trim().Substring(4).Trim() + "\n";
					UICamera.Tap(target);
					Settle();
					break;
				case "frames": Engine.Frames(int.Parse(words[1])); break;
				case "wait": Engine.Seconds(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
				case "touch":
					string[] xy = words[2].Split(' ');
					var phase = words[1] == "down" ? TouchPhase.Began : words[1] == "up" ? TouchPhase.Ended : TouchPhase.Moved;
					Engine.Touch(phase, float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture));
					Engine.Frame();
					break;
				case "key":
					Engine.Key((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
					Settle();
					break;
				case "type":
					GameObject field = Find(words[1]);
					UIInput input = field == null ? null : field.GetComponentsInChildren<UIInput>(true).FirstOrDefault();
					if (input == null) return "no text field " + words[1] + "\n";
					input.value = words.Length > 2 ? words[2] : "";
					Engine.Frame();
					break;
				case "pause": Engine.Pause(true); break;
				case "resume": Engine.Pause(false); Settle(); break;
				case "quit": Quit(); return null;
				default: return "commands: screen, tap NAME, frames N, wait SECONDS, touch down|move|up X Y, key NAME, type NAME TEXT, pause, resume, quit\n";
			}
		}
		catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
		{
			return "bad command: " + line + "\n";
		}
		return Screen();
	}

	/// Quits as the device does: the application is sent to the background first, then it ends.
	public static void Quit()
	{
		if (!Engine.HasQuit) Engine.Pause(true);
		Engine.Quit();
	}

	static IEnumerable<GameObject> Roots()
	{
		return Resources.FindObjectsOfTypeAll(typeof(Transform)).Cast<Transform>()
			.Where(t => t.parent == null && t.gameObject.activeInHierarchy).Select(t => t.gameObject);
	}

	static IEnumerable<GameObject> Active(GameObject go)
	{
		if (!go.activeInHierarchy) yield break;
		yield return go;
		foreach (Transform child in go.transform)
			foreach (var found in Active(child.gameObject)) yield return found;
	}

	public static string Path(GameObject go)
	{
		return go.transform.parent == null ? go.name : Path(go.transform.parent.gameObject) + "/" + go.name;
	}

	/// The active object of that name, or whose path ends with that path; one that takes taps first.
	public static GameObject Find(string nameOrPath)
	{
		var matches = Roots().SelectMany(Active)
			.Where(g => g.name == nameOrPath || ("/" + Path(g)).EndsWith("/" + nameOrPath)).ToList();
		return matches.FirstOrDefault(g => g.GetComponent<Collider>() != null) ?? matches.FirstOrDefault();
	}

	static float Alpha(GameObject go)
	{
		float alpha = 1f;
		for (Transform t = go.transform; t != null; t = t.parent)
			foreach (var panel in t.gameObject.GetComponents<UIPanel>()) alpha *= panel.alpha;
		return alpha;
	}

	/// A widget drawn see-through (a dimmed icon, a fade under way) says so.
	static string Faded(UIWidget widget)
	{
		return widget.alpha < 0.99f ? "(alpha " + widget.alpha.ToString("0.##", CultureInfo.InvariantCulture) + ")" : "";
	}

	/// Where an object is, in the screen pixels that touches take (640×960, origin bottom left): seen through the camera
	/// of its own root, else the scene's camera, else one that shows the world's origin at the centre, a pixel a unit.
	static string Where(GameObject go)
	{
		Camera camera = go.transform.root.GetComponentsInChildren<Camera>().FirstOrDefault(c => c.enabled)
			?? (Camera)UnityEngine.Object.FindObjectOfType(typeof(Camera));
		Vector3 p = go.transform.position, c = camera == null ? Vector3.zero : camera.transform.position;
		float unit = camera == null ? 1f : 2f * camera.orthographicSize / UnityEngine.Screen.height;
		return string.Format(CultureInfo.InvariantCulture, " @{0:0},{1:0}",
			(p.x - c.x) / unit + UnityEngine.Screen.width / 2f, (p.y - c.y) / unit + UnityEngine.Screen.height / 2f);
	}

	/// One line for each active object that shows something, and where it is.
	public static string Screen()
	{
		var text = new StringBuilder("== " + Application.loadedLevelName + " ==\n");
		foreach (var go in Roots().SelectMany(Active))
		{
			var shown = new List<string>();
			foreach (var label in go.GetComponents<UILabel>().Where(w => w.enabled && w.alpha > 0.01f))
				shown.Add("\"" + label.text.Replace("\n", "\\n") + "\"" + Faded(label));
			foreach (var sprite in go.GetComponents<UISprite>().Where(w => w.enabled && w.alpha > 0.01f && w.spriteName != ""))
				shown.Add("[" + sprite.spriteName + "]" + Faded(sprite));
			foreach (var mesh in go.GetComponents<TextMesh>())
				shown.Add("\"" + mesh.text.Replace("\n", "\\n") + "\"");
			if (shown.Count > 0 && Alpha(go) > 0.01f) text.Append(Path(go)).Append(' ').Append(string.Join(" ", shown)).Append(Where(go)).Append('\n');
		}
		return text.ToString();
	}
}
