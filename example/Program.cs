/*
 * Reads commands line by line from the file named by the first argument, or from standard input,
 * echoes each with "> " and prints any answer Run returns. Run splits a command on spaces and
 * switches on its first word. The commands step frames, fake touches, reachability and sign-in,
 * send messages to objects, describe objects, load scenes and set up friends. They also push
 * opponent messages into the RealTimeService instance as if they came from the network. The scene
 * builders are registered before the first scene is loaded.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Starts the game at the Loading scene and runs the commands read from standard input, or from
/// the file named as the argument.
/// </summary>
public static class Program
{
	/// <summary>
	/// Each simulated frame advances the game by a sixtieth of a second.
	/// </summary>
	public const float FrameTime = 1f / 60f;

	public static void Main(string[] args)
	{
		Scenes.Register();
		EngineHost.LoadScene("Loading");
		TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
		string line;
		while ((line = input.ReadLine()) != null)
		{
			line = line.Trim();
			// Blank lines and lines starting with # are skipped without an echo, so every command
			// that reaches Run has a first word.
			if (line.Length == 0 || line.StartsWith("#")) continue;
			Console.WriteLine("> " + line);
			string answer = Run(line);
			if (answer != null) Console.WriteLine(answer);
		}
	}

	public static void Frames(float seconds)
	{
		// The frame count is rounded, so "run 0.5" gives 30 frames and "run 0.01" gives 0.6, which
		// rounds to 1.
		for (int i = 0; i < Math.Round(seconds / FrameTime); i++) EngineHost.Frame(FrameTime);
	}

	/// <summary>Runs one command; the answer, if it has one.</summary>
	public static string Run(string command)
	{
		string[] w = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		RealTimeService server = TTUSingleton<RealTimeService>.Instance;
		switch (w[0])
		{
			case "run":
				Frames(float.Parse(w[1], CultureInfo.InvariantCulture));
				return "scene " + EngineHost.currentScene + ", time " + Time.time.ToString("0.00", CultureInfo.InvariantCulture);
			case "touch":
				// Any word other than none, both or left touches the right edge. GameInputManager
				// counts an x below half the width as left, so "left" gives a move direction of
				// +1.
				Input.touches = w[1] == "none" ? new Touch[0] : w[1] == "both" ? new[] { Touch(0), Touch(Screen.width - 1) }
					: new[] { Touch(w[1] == "left" ? 0 : Screen.width - 1) };
				return null;
			case "send":
				GameObject target = GameObject.Find(w[1]);
				if (target == null) return "no active object " + w[1];
				target.SendMessage(w[2], w.Length > 3 ? Arg(w[3]) : null);
				return null;
			case "pause":
				// The objects are copied into an array first, so the sends do not walk a sequence
				// that their handlers may change.
				foreach (GameObject go in GameObject.FindObjectsOfType<Transform>().Select(t => t.gameObject).ToArray())
					go.SendMessage("OnApplicationPause", w[1] == "on");
				return null;
			case "show":
				GameObject[] shown = EngineHost.FindAll(w[1]);
				if (shown.Length == 0) return w[1] + ": none";
				return string.Join(Environment.NewLine, shown.Select(Describe));
			case "scene":
				Application.LoadLevel(w[1]);
				// A scene loads at the end of a frame and its scripts start in the next one, which may
				// load the next scene in turn.
				do EngineHost.Frame(FrameTime);
				while (EngineHost.loadedFrame == Time.frameCount);
				return "scene " + EngineHost.currentScene;
			case "net":
				Application.internetReachability = w[1] == "on" ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
				return null;
			case "signin":
				Social.localUser.authenticated = w[1] == "on";
				return null;
			case "fb":
				if (w[1] == "pick") FB.PickFriends(w.Skip(2).ToArray());
				else FB.AddFriend(w[2], w[3], w.Length > 4 ? int.Parse(w[4]) : (int?)null);
				return null;
			case "opponent":
				// dir takes -1, 0 or 1 and sends it plus one, the byte form MultiplayerGameMain
				// decodes: "opponent dir -1" goes as 0 and steers the opponent's runner right.
				if (w[1] == "join") server.OpponentJoin(w[2]);
				else if (w[1] == "leave") server.OpponentLeave();
				else if (w[1] == "dir") server.OpponentSend(new ChangeDirDto { dir = (byte)(int.Parse(w[2]) + 1) }.Serialize());
				else if (w[1] == "die")
				{
					// The message order matches what MultiplayerGameMain sends when its own runner
					// crashes.
					server.OpponentSend(new DieDto().Serialize());
					server.OpponentSend(new GameOverDto { score = int.Parse(w[2]) }.Serialize());
				}
				return null;
		}
		return "unknown command " + w[0];
	}

	/// <summary>A label's text, or whether the object is active, where it is and where it faces.</summary>
	private static string Describe(GameObject shown)
	{
		UILabel label = shown.GetComponent<UILabel>();
		if (label != null) return shown.name + ": \"" + label.text + "\"";
		Vector3 up = shown.transform.up;
		UIWidget widget = shown.GetComponent<UIWidget>();
		// The facing is the angle of the up vector from the x axis, so an unrotated object reports
		// 90°.
		return string.Format(CultureInfo.InvariantCulture, "{0}: {1}, at {2}, facing {3:0}°{4}", shown.name, shown.activeInHierarchy ? "active" : "inactive",
			shown.transform.position, Math.Atan2(up.y, up.x) * 180 / Math.PI, widget != null ? ", alpha " + widget.alpha : string.Empty);
	}

	private static Touch Touch(float x) { return new Touch { position = new Vector2(x, Screen.height / 2f) }; }

	private static object Arg(string value)
	{
		int i;
		bool b;
		// An integer is tried before a boolean, and plain text is the fallback: "5" passes 5 and
		// "true" passes true.
		if (int.TryParse(value, out i)) return i;
		if (bool.TryParse(value, out b)) return b;
		return value;
	}
}
