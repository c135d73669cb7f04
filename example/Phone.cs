// One phone, inside its own load context: its scene built in code as the game's scene is wired, and its commands.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// Each phone's scene is wired by hand: the game's behaviours get their fields set here, prefabs
/// are parked in Resources, and Command is the only way the script reaches the phone afterwards.
/// </summary>
public class Phone {
	readonly string name;
	readonly MenuScript menu;
	readonly GameScript game;
	readonly UILabel message;

	Phone (string name) {
		this.name = name;
		// Camera.main is found by type among active objects, so this camera keeps it from being
		// null.
		new GameObject("Main Camera").AddComponent<Camera>();
		menu = new GameObject("Menu").AddComponent<MenuScript>();
		GameObject g = new GameObject("Game");
		game = g.AddComponent<GameScript>();
		// Received rpc messages are matched by viewID, so the same fixed id on every phone lets
		// GameScript's RPCs reach the Game object on the other phones.
		g.AddComponent<PhotonView>().viewID = 1;
		g.AddComponent<AudioSource>();
		GameObject m = new GameObject("Message");
		// The same label becomes both the message field and MessageScript's label; the typewriter
		// must share this object, since it finds its UILabel with GetComponent.
		m.AddComponent<MessageScript>().message = message = m.AddComponent<UILabel>();
		m.GetComponent<MessageScript>().typewriter = m.AddComponent<TypewriterEffect>();

		menu.connectAnimation = new GameObject("Connect Window") { active = false }.AddComponent<Animation>();
		menu.panelAnimation = game.panelAnimation = new GameObject("Panels").AddComponent<Animation>();
		menu.playerName = new GameObject("Player Name").AddComponent<UIInput>();
		menu.hostRoomName = new GameObject("Host Room").AddComponent<UIInput>();
		menu.joinRoomName = new GameObject("Join Room").AddComponent<UIInput>();
		menu.privateGame = new GameObject("Private").AddComponent<UIToggle>();
		game.startButton = new GameObject("Start").AddComponent<UIButton>();
		game.mainPlayerBox = new GameObject("mainPlayerBox").AddComponent<UISprite>();
		game.panel = new GameObject("Game Panel");
		// Under Panels, the game panel and its boxes leave activeInHierarchy whenever a reverse
		// play disables Panels.
		game.panel.transform.parent = game.panelAnimation.transform;
		game.bellClip = new AudioClip { name = "bell" };
		game.victoryClip = new AudioClip { name = "victory" };
		game.buzzerClip = new AudioClip { name = "buzzer" };

		GameObject player = new GameObject("Player");
		player.AddComponent<PhotonView>();
		menu.player = player.AddComponent<Player>();
		// Resources.Add takes the object and its children out of the scene, so only copies made by
		// Instantiate run; Load finds it by the name Player.
		Resources.Add(player);
		game.playerBoxPrefab = new GameObject("PlayerBox");
		game.playerBoxPrefab.AddComponent<UISprite>();
		game.playerBoxPrefab.AddComponent<PlayerBoxScript>();
		// Show reads each box's name through GetComponentInChildren<UILabel>, which finds this
		// child.
		new GameObject("Label").AddComponent<UILabel>().transform.parent = game.playerBoxPrefab.transform;
		Resources.Add(game.playerBoxPrefab);
	}

	public static Func<string, string> Boot (string name) {
		return new Phone(name).Command;
	}

	string Command (string command) {
		// f turns each word after the verb into a number, 0 where it does not parse, so "tilt 0 x
		// 1" gives 0, 0, 1; tilt needs three words and keys two, or indexing f throws.
		string[] w = command.Split(' ', 2);
		string rest = w.Length > 1 ? w[1] : "";
		float[] f = rest.Split(' ').Select(x => float.TryParse(x, CultureInfo.InvariantCulture, out float v) ? v : 0).ToArray();
		switch (w[0]) {
		case "frame": MonoBehaviour.RunFrame(); break;
		case "name": menu.playerName.value = rest; break;
		case "host": menu.hostRoomName.value = rest; menu.StartHost(); break;
		case "join": menu.joinRoomName.value = rest; menu.StartJoin(); break;
		case "private": menu.privateGame.value = !menu.privateGame.value; break;
		case "offline": menu.StartOffline(); break;
		case "start": game.StartGame(); break;
		// Escape stays down for one frame, because RunFrame clears it at the end of each frame.
		case "back": Input.keyDown = KeyCode.Escape; break;
		case "tilt": Input.acceleration = new Vector3(f[0], f[1], f[2]); break;
		case "keys":
			Application.platform = RuntimePlatform.WindowsPlayer;
			Input.axes["Horizontal"] = f[0];
			Input.axes["Vertical"] = f[1];
			break;
		case "show": return Show();
		// Unknown verbs change nothing and only print this line.
		default: return name + ": unknown command \"" + command + "\"\n";
		}
		return "";
	}

	/// <summary>
	/// Each show reports the sounds and vibrations since the last show, because it clears both
	/// counters after building the text.
	/// </summary>
	string Show () {
		ActiveAnimation panel = game.panelAnimation.GetComponent<ActiveAnimation>();
		StringBuilder s = new StringBuilder();
		// The panel reads game only after a forward play; with no ActiveAnimation yet it reads
		// menu.
		s.Append(string.Format(CultureInfo.InvariantCulture, "{0}: message \"{1}\" alpha {2:0.00} | panel {3} | start {4} | me {5} | sounds {6} | vibrations {7} | quit {8}\n",
			name, message.text.Replace("\n", "\\n"), message.alpha, panel != null && panel.direction == AnimationOrTween.Direction.Forward ? "game" : "menu",
			game.startButton.isEnabled ? "on" : "off", Rgb(game.mainPlayerBox.color), AudioSource.played.Count > 0 ? string.Join(",", AudioSource.played) : "-",
			Handheld.vibrations, Application.quitCalled ? "yes" : "no"));
		foreach (GameObject box in game.panel.children) {
			s.Append(string.Format(CultureInfo.InvariantCulture, "{0}: box \"{1}\" at {2:0} colour {3}\n",
				name, box.GetComponentInChildren<UILabel>().text, box.transform.localPosition.y, Rgb(box.GetComponent<UISprite>().color)));
		}
		AudioSource.played.Clear();
		Handheld.vibrations = 0;
		return s.ToString();
	}

	static string Rgb (Color c) {
		return string.Format(CultureInfo.InvariantCulture, "{0:0.00} {1:0.00} {2:0.00}", c.r, c.g, c.b);
	}
}
