// The start: plays the Unity player's part. Loads a scene, then runs the commands read from standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// Runs the game without a display: Main loads a scene through Start, then hands each script line
/// to Run, which sends one command to the engine, the cross-platform input manager or an object
/// found by path.
/// </summary>
public static class Program
{
	/// <summary>
	/// Invariant culture makes "0.5" parse the same under any machine locale, and makes F always
	/// print a dot.
	/// </summary>
	static readonly CultureInfo inv = CultureInfo.InvariantCulture;

	static void Main(string[] args)
	{
		// The first argument names the starting scene; with no arguments, Splash is loaded.
		Start(args.Length > 0 ? args[0] : "Splash");
		string line;
		// The loop checks Engine.quitRequested before each read, so it ends when the game asks to
		// quit as well as at the end of input.
		while (!Engine.quitRequested && (line = Console.ReadLine()) != null) {
			line = line.Trim();
			// Blank lines and lines starting with # are script comments; they are skipped without
			// being echoed.
			if (line.Length == 0 || line.StartsWith("#")) {
				continue;
			}
			// Each command is echoed with "> " so the output that follows can be matched to the
			// line that caused it.
			Console.WriteLine("> " + line);
			if (line == "quit") {
				break;
			}
			// An ArgumentException (unknown key, object or server call) prints only its message;
			// any other exception also prints its type and stack trace. Either way, the loop goes
			// on to the next line.
			try {
				Run(line);
			} catch (ArgumentException e) {
				Console.WriteLine("[Player] " + e.Message);
			} catch (Exception e) {
				Console.WriteLine("[Player] " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
			}
		}
	}

	public static void Start(string scene)
	{
		// The order matters: Reset clears the engine, and Register rebuilds the prefabs and scene
		// builders, so LoadScene can find the scene by name.
		Engine.Reset();
		Layouts.Register();
		Engine.LoadScene(scene);
		// Splash moves on only when its controller gets OnSplashComplete, so one second of engine
		// time runs first and the message is then sent directly.
		if (scene == "Splash") {
			// the splash animation's event at its end
			Engine.Run(1f);
			UnityEngine.Object.FindObjectOfType<SplashController>().SendMessage("OnSplashComplete");
		}
	}

	public static void Run(string line)
	{
		// Only the first space splits the line: command is the first word and rest is everything
		// after it, trimmed. words splits rest on runs of spaces, so "type Canvas/Nickname Bob
		// Smith" gives ["Canvas/Nickname","Bob","Smith"].
		int space = line.IndexOf(' ');
		string command = space < 0 ? line : line.Substring(0, space);
		string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
		string[] words = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (command) {
		case "wait":
			Engine.Run(double.Parse(rest, inv));
			break;
		case "away":
			Engine.Away(double.Parse(rest, inv));
			break;
		case "axis":
			// "axis X Y" sets both axes; with fewer than two numbers, the index fails and is
			// reported with a stack trace.
			CrossPlatformInputManager.SetAxis("Horizontal", float.Parse(words[0], inv));
			CrossPlatformInputManager.SetAxis("Vertical", float.Parse(words[1], inv));
			break;
		case "down":
			Press(rest, true);
			break;
		case "up":
			Press(rest, false);
			break;
		// A tap holds the key for exactly one engine step, so that frame sees it down before it is
		// released.
		case "tap":
			Press(rest, true);
			Engine.Step();
			Press(rest, false);
			break;
		case "click":
			Click(Find(rest));
			Engine.Step();
			break;
		case "type": {
			// A path may contain spaces, so the shortest leading words that name an object are
			// used and the remaining words are typed, rejoined with single spaces; in the example
			// above, "Bob Smith" is typed.
			var go = Find(words, out int used);
			go.GetComponent<InputField>().Type(string.Join(" ", words.Skip(used)));
			break;
		}
		case "send": {
			// The "EzRestApi" route is checked before any object lookup, so it wins even if an
			// object has that name.
			if (words.Length > 1 && words[0] == "EzRestApi") {
				Server(words);
				break;
			}
			var go = Find(words, out int used);
			// The word after the object path is the method name. If the path used up every word,
			// this index fails.
			string method = words[used];
			if (words.Length > used + 1) {
				// All the remaining words form one argument, converted by Parse: "send A M 3"
				// passes the int 3, "send A M 2.5" passes the float 2.5, and anything else passes
				// the text.
				go.SendMessage(method, Parse(string.Join(" ", words.Skip(used + 1))));
			} else {
				go.SendMessage(method);
			}
			break;
		}
		case "show":
			Console.WriteLine("scene: " + SceneManager.GetActiveScene().name);
			// With a path, only that object's subtree is printed, labelled by the path as given;
			// without one, every root is printed under its own name.
			foreach (var go in rest.Length > 0 ? new[] { Find(rest) } : Roots()) {
				Show(go.transform, rest.Length > 0 ? rest : go.name);
			}
			break;
		default:
			Console.WriteLine("[Player] unknown command: " + command);
			break;
		}
	}

	// the share and promo server's host calls: `send EzRestApi RecordVisit URL [ID [COUNT]]` (ID: the one in
	// URL, else this device's), `send EzRestApi RecordLaunch DEVICE PACKAGE`
	static void Server(string[] words)
	{
		// An explicit ID word wins. Otherwise null is passed when the URL contains "id=", and
		// EzIds.deviceID when it does not; COUNT defaults to 1.
		if (words[1] == "RecordVisit" && words.Length > 2) {
			string id = words.Length > 3 ? words[3] : words[2].Contains("id=") ? null : EzIds.deviceID;
			EzRestApi.RecordVisit(words[2], id, words.Length > 4 ? int.Parse(words[4], inv) : 1);
		} else if (words[1] == "RecordLaunch" && words.Length > 3) {
			EzRestApi.RecordLaunch(words[2], words[3]);
		} else {
			// Unknown calls and calls with too few words both end here, so Main prints only the
			// message.
			throw new ArgumentException("EzRestApi has no call " + string.Join(" ", words.Skip(1)));
		}
	}

	// a key, or the Skill button of the joystick's UI
	static void Press(string name, bool down)
	{
		// Every other name is parsed as a KeyCode ignoring case, so "space" works like "Space"; an
		// unknown name makes Enum.Parse throw an ArgumentException.
		if (name == "Skill" || name == "SkillButton") {
			if (down) {
				CrossPlatformInputManager.SetButtonDown("Skill");
			} else {
				CrossPlatformInputManager.SetButtonUp("Skill");
			}
		} else {
			Engine.SetKey((KeyCode)Enum.Parse(typeof(KeyCode), name, true), down);
		}
	}

	// a press, then the release that clicks a Button or flips a Toggle
	static void Click(GameObject go)
	{
		// The press result matters only when the object has neither a Button nor a Toggle; in that
		// case, false gets the "nothing to click" report.
		bool pressed = PointerEventData.Press(go);
		var button = go.GetComponent<Button>();
		var toggle = go.GetComponent<Toggle>();
		if (button != null) {
			if (!button.Click()) {
				Console.WriteLine("[Player] not clickable: " + go.name);
			}
		} else if (toggle != null) {
			toggle.Click();
		} else if (!pressed) {
			Console.WriteLine("[Player] nothing to click on " + go.name);
		}
	}

	static object Parse(string arg)
	{
		// Ints are tried first, so "3" stays an int rather than a float. "1e3" fails as an int and
		// becomes the float 1000.
		if (int.TryParse(arg, NumberStyles.Integer, inv, out int i)) {
			return i;
		}
		if (float.TryParse(arg, NumberStyles.Float, inv, out float f)) {
			return f;
		}
		return arg;
	}

	static IEnumerable<GameObject> Roots()
	{
		return Engine.roots;
	}

	// the object at path: a root of the active scene or kept across loads, then children, inactive ones too
	public static GameObject Find(string path)
	{
		// The text before the first slash names the root, and the rest goes to Transform.Find as a
		// relative path. Roots sharing that name are tried in order, and the first one holding the
		// path wins.
		int slash = path.IndexOf('/');
		string rootName = slash < 0 ? path : path.Substring(0, slash);
		foreach (var root in Roots()) {
			if (root.name != rootName) {
				continue;
			}
			var t = slash < 0 ? root.transform : root.transform.Find(path.Substring(slash + 1));
			if (t != null) {
				return t.gameObject;
			}
		}
		throw new ArgumentException("no object at " + path);
	}

	// the shortest leading words that name an object (a name may hold spaces)
	static GameObject Find(string[] words, out int used)
	{
		// For ["A","B","C"], the names tried are "A", then "A B", then "A B C"; the exception
		// comes only when none of them names an object.
		for (used = 1; used <= words.Length; used++) {
			try {
				return Find(string.Join(" ", words.Take(used)));
			} catch (ArgumentException) {
			}
		}
		throw new ArgumentException("no object at " + string.Join(" ", words));
	}

	static void Show(Transform t, string path)
	{
		// An inactive object and its whole subtree are left out of the listing, even though Find
		// can still reach them.
		if (!t.gameObject.activeInHierarchy) {
			return;
		}
		var p = t.position;
		// F rounds to at most two decimals and drops trailing zeros: 1.5 prints "1.5", 2 prints
		// "2" and 0.123 prints "0.12".
		string info = path + " (" + F(p.x) + ", " + F(p.y) + ")";
		var text = t.GetComponent<Text>();
		if (text != null) {
			info += " text=\"" + text.text + "\"" + C(text.color);
		}
		var input = t.GetComponent<InputField>();
		if (input != null) {
			info += " text=\"" + input.text + "\"";
		}
		var image = t.GetComponent<Image>();
		if (image != null) {
			info += " sprite=" + (image.sprite != null ? image.sprite.name : "none") + C(image.color);
		}
		var sprite = t.GetComponent<SpriteRenderer>();
		if (sprite != null) {
			info += " sprite=" + (sprite.sprite != null ? sprite.sprite.name : "none") + C(sprite.color);
		}
		var toggle = t.GetComponent<Toggle>();
		if (toggle != null) {
			info += toggle.isOn ? " on" : " off";
		}
		Console.WriteLine(info);
		for (int i = 0; i < t.childCount; i++) {
			var child = t.GetChild(i);
			// Children print depth-first under their parent, each with a "/name" path that Find
			// accepts back.
			Show(child, path + "/" + child.name);
		}
	}

	static string F(float v)
	{
		return v.ToString("0.##", inv);
	}

	static string C(Color c)
	{
		return " colour=(" + F(c.r) + ", " + F(c.g) + ", " + F(c.b) + ", " + F(c.a) + ")";
	}
}
