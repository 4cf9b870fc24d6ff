// The start: does the engine's part for the game's scripts. It builds the scenes (Scenes.cs), runs
// frames at the target frame rate, feeds the input of typed commands, answers contacts as the
// physics engine would, and prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using LanreTro;
using UnityEngine;

namespace Play
{
	public partial class Host
	{
		/// <summary>
		/// Runs the game without a screen, driven by text commands. The constructor resets the
		/// engine, registers Build as the level builder and Contacts as the after-physics hook,
		/// builds scene 0 and steps one frame. Do parses each command and turns it into input,
		/// pointer messages, contacts or waiting, and Frame advances the engine by FrameTime.
		/// Between physics steps Contacts keeps wallContact and inside, so enter and exit messages
		/// go out only when a contact changes. Show walks every root object and writes a line for
		/// each active thing it recognises.
		/// </summary>
		readonly TextWriter output;
		/// <summary>
		/// The wall side each player touched at the last step: 1 for the plus wall, -1 for the
		/// minus wall, 0 for none. A player with no entry reads as 0.
		/// </summary>
		readonly Dictionary<PlayerScript, int> wallContact = new Dictionary<PlayerScript, int>();
		/// <summary>
		/// Pairs of width trigger and player that are already inside the trigger box.
		/// OnTriggerEnter2D is sent once per entry, and again only after the player has left the
		/// box.
		/// </summary>
		readonly HashSet<(ModuleWidthTrigger, PlayerScript)> inside = new HashSet<(ModuleWidthTrigger, PlayerScript)>();
		/// <summary>
		/// The object that last received OnHover(true). It is sent OnHover(false) when a different
		/// object is hovered.
		/// </summary>
		GameObject hovered;

		public Host(string platform = "PC", string server = null, string data = null, TextWriter output = null)
		{
			// With no writer given, everything written to output is discarded.
			this.output = output ?? TextWriter.Null;
			// Enum.Parse is case-sensitive here and throws for a name that is not a
			// GameManager.Platform value.
			this.platform = (GameManager.Platform)Enum.Parse(typeof(GameManager.Platform), platform);
			this.server = server;
			// The engine and the service events are cleared before the new hooks and the first
			// scene are set up, so nothing registered earlier carries into this host.
			Engine.Reset();
			ZaldaVoServices.events.ClearAll();
			Application.persistentDataPath = data ?? Path.Combine(Path.GetTempPath(), "climber-data");
			// The engine calls Build with the level number whenever a level loads, and calls
			// Contacts after every fixed step.
			Engine.LevelBuilder = Build;
			Engine.AfterFixedStep = Contacts;
			// Level 0 is built directly and then stepped once, so its scripts have run a frame
			// before the first command arrives.
			Build(0);
			Frame();
		}

		public bool Quit { get { return Engine.QuitRequested; } }
		/// <summary>
		/// The manager is looked up by name on every access. In scene 0 this returns null, because
		/// only BuildGame creates GameManagerObject.
		/// </summary>
		public GameManager GM { get { GameObject go = GameObject.Find("GameManagerObject"); return go == null ? null : go.GetComponent<GameManager>(); } }

		public void Run(params string[] lines)
		{
			// Once the application has quit, the remaining lines are skipped.
			foreach (string line in lines) if (!Quit) Do(line);
		}

		/// <summary>Carries out one command line.</summary>
		public void Do(string line)
		{
			// RemoveEmptyEntries collapses runs of spaces, so "key  A" is read the same as "key
			// A".
			string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			// Blank lines and lines whose first word starts with # are ignored.
			if (words.Length == 0 || words[0].StartsWith("#")) return;
			string rest = string.Join(" ", words.Skip(1));
			switch (words[0])
			{
				// All listed keys are held down together for one frame, then released together for
				// a second frame. For example, "key A B" takes two frames.
				case "key": foreach (string key in words.Skip(1)) Input.PressKey(key); Frame(); foreach (string key in words.Skip(1)) Input.ReleaseKey(key); Frame(); break;
				// The button is pressed for one frame, and nothing here releases it.
				case "button": Input.PressButton(rest); Frame(); break;
				// Setting an axis or the joystick count steps no frame, and the value stays until
				// it is set again. The invariant culture makes "0.5" parse the same way in every
				// locale.
				case "axis": Input.SetAxis(words[1], float.Parse(words[2], CultureInfo.InvariantCulture)); break;
				case "joysticks": Input.SetJoysticks(int.Parse(words[1])); break;
				case "touch": Input.TouchBegan(); Frame(); break;
				case "hover": case "click": case "select": Pointer(words[0], rest); break;
				case "choose": Choose(words[1], string.Join(" ", words.Skip(2))); break;
				// A missing player number means player 1.
				case "hit": case "leave": case "trigger": Contact(words[0], words[1], words.Length > 2 ? int.Parse(words[2]) : 1); break;
				case "wait": Wait(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
				case "show": output.Write(Show()); break;
				case "quit": Application.Quit(); break;
				default: output.WriteLine("unknown command: " + line); break;
			}
			// Once the application has quit, this line is written after every command that
			// follows.
			if (Quit) output.WriteLine("the application quit");
		}

		public void Wait(float seconds)
		{
			// Seconds are rounded to a whole number of frames, with a minimum of one. At 60 fps,
			// 0.5 s gives 30 frames and 0.001 s gives 1. The loop stops early if the application
			// quits.
			for (int i = Math.Max(1, (int)Math.Round(seconds / FrameTime)); i > 0 && !Quit; i--) Frame();
		}

		/// <summary>
		/// A target frame rate of zero or less falls back to 60. For example, a rate of 30 gives
		/// steps of about 0.0333 s.
		/// </summary>
		static float FrameTime { get { return 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60); } }

		/// <summary>One frame; while a request is under way, frames keep to real time so it can answer.</summary>
		void Frame()
		{
			Engine.Step(FrameTime);
			// While a web request is pending, each frame also waits its own length in real time,
			// about 16 ms at 60 fps, so the reply can arrive within the frames the script expects.
			if (WWW.Pending > 0) Thread.Sleep((int)(FrameTime * 1000));
		}

		/// <summary>What NGUI's camera sends a UI object that the pointer moves over, clicks or selects.</summary>
		void Pointer(string what, string name)
		{
			GameObject target = GameObject.Find(name);
			// GameObject.Find only finds active objects, so an object under an inactive panel is
			// reported here and no frame is stepped.
			if (target == null) { output.WriteLine("no active object " + name); return; }
			if (what == "hover")
			{
				// The old target gets OnHover(false) only when the pointer moves to a different
				// object. Hovering the same object again only repeats OnHover(true).
				if (hovered != null && hovered != target) hovered.SendMessage("OnHover", false, SendMessageOptions.DontRequireReceiver);
				hovered = target;
				target.SendMessage("OnHover", true, SendMessageOptions.DontRequireReceiver);
			}
			else if (what == "click")
			{
				// A click is sent as press down, press up and then click, all within one frame.
				target.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
				target.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
				target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			}
			else UICamera.selectedObject = target;
			Frame();
		}

		/// <summary>NGUI's click on an item of a popup list: the item becomes its selection.</summary>
		void Choose(string name, string item)
		{
			GameObject target = GameObject.Find(name);
			UIPopupList popup = target == null ? null : target.GetComponent<UIPopupList>();
			if (popup == null) { output.WriteLine("no active popup list " + name); return; }
			// The item text is assigned as given, without checking that it is one of the popup's
			// items.
			popup.selection = item;
			Frame();
		}

		/// <summary>A collision or trigger between player P and a new object with the tag, at the player.</summary>
		void Contact(string what, string tag, int player)
		{
			// Any player number other than 2 selects player 1. In scene 0, GM is null, so this
			// command fails there.
			PlayerScript ps = player == 2 ? GM.Player2 : GM.Player1;
			var other = new GameObject(tag);
			other.tag = tag;
			other.transform.position = ps.transform.position;
			BoxCollider2D box = other.AddComponent<BoxCollider2D>();
			if (what == "hit") ps.SendMessage("OnCollisionEnter2D", new Collision2D(other), SendMessageOptions.DontRequireReceiver);
			else if (what == "leave") ps.SendMessage("OnCollisionExit2D", new Collision2D(other), SendMessageOptions.DontRequireReceiver);
			else ps.SendMessage("OnTriggerEnter2D", box, SendMessageOptions.DontRequireReceiver);
			UnityEngine.Object.Destroy(other);
			Frame();
		}

		/// <summary>
		/// After each physics step, what the physics engine would report: the walls stop a player at
		/// the width and centre the module trigger gave (with contact messages), players entering a
		/// module's width trigger, and pieces that fell below a spawn trigger.
		/// </summary>
		void Contacts()
		{
			// The active objects are copied into a list first, so message handlers that create or
			// remove objects do not change the set being walked.
			List<GameObject> live = Engine.Objects.Where(g => g.activeInHierarchy).ToList();
			List<PlayerScript> players = live.Select(g => g.GetComponent<PlayerScript>()).Where(p => p != null).ToList();
			foreach (PlayerScript ps in players)
			{
				Rigidbody2D body = ps.rigidbody2D;
				Vector3 at = ps.transform.position;
				float half = ps.widthBetweenWalls / 2;
				int contact = 0;
				// Kinematic players are never stopped. Example: with centre 10 and width 8 the
				// walls are at 6 and 14, so x = 14.3 gives contact 1 and the player is snapped
				// back to x = 14.
				if (!body.isKinematic && at.x >= ps.centerBetweenWalls + half) contact = 1;
				if (!body.isKinematic && at.x <= ps.centerBetweenWalls - half) contact = -1;
				if (contact != 0)
				{
					ps.transform.position = new Vector3(ps.centerBetweenWalls + contact * half, at.y, at.z);
					// Only velocity pushing into the touched wall is removed; motion away from the
					// wall is kept.
					if (body.velocity.x * contact > 0) body.velocity = new Vector2(0, body.velocity.y);
				}
				wallContact.TryGetValue(ps, out int before);
				// When the wall side has not changed, no message goes out for this player.
				if (before == contact) continue;
				wallContact[ps] = contact;
				// The exit from the old wall is sent before the enter on the new one, so going
				// straight from one wall to the other gives exit, then enter.
				if (before != 0) ps.SendMessage("OnCollisionExit2D", new Collision2D(Wall(ps, before)), SendMessageOptions.DontRequireReceiver);
				if (contact != 0) ps.SendMessage("OnCollisionEnter2D", new Collision2D(Wall(ps, contact)), SendMessageOptions.DontRequireReceiver);
			}
			foreach (ModuleWidthTrigger trigger in live.Select(g => g.GetComponent<ModuleWidthTrigger>()).Where(t => t != null))
			{
				Vector2 size = trigger.GetComponent<BoxCollider2D>().size;
				foreach (PlayerScript ps in players)
				{
					Vector3 d = ps.transform.position - trigger.transform.position;
					// The box is centred on the trigger's world position. A module trigger of 8 by
					// 60 counts the player inside when |dx| <= 4 and |dy| <= 30.
					bool within = Math.Abs(d.x) <= size.x / 2 && Math.Abs(d.y) <= size.y / 2;
					// HashSet.Add is false for a pair that is already present, so a player who
					// stays inside triggers no further messages.
					if (within && inside.Add((trigger, ps))) trigger.SendMessage("OnTriggerEnter2D", ps.GetComponent<Collider2D>(), SendMessageOptions.DontRequireReceiver);
					if (!within) inside.Remove((trigger, ps));
				}
			}
			foreach (SpawnTrigger spawn in live.Select(g => g.GetComponent<SpawnTrigger>()).Where(s => s != null))
			{
				float y = spawn.transform.position.y;
				// For each live list, the piece at index 0 is reported to the spawn trigger while
				// it lies below the trigger's height. The guard caps this at 10 messages per list
				// per step, in case the handler does not remove that piece.
				foreach (List<Transform> pieces in new[] { spawn.WS.nodes, spawn.PBGS.LiveBackgrounds, spawn.PMGS.LiveMidgrounds })
					for (int guard = 0; pieces.Count > 0 && pieces[0].position.y < y && guard < 10; guard++)
						spawn.SendMessage("OnTriggerEnter2D", pieces[0].GetComponent<Collider2D>(), SendMessageOptions.DontRequireReceiver);
			}
		}

		static GameObject Wall(PlayerScript ps, int side)
		{
			// The wall is found by name among the children of the player's parent, so it depends
			// on Player naming the walls plusWall and minusWall inside the container.
			return ps.transform.parent.FindChild(side > 0 ? "plusWall" : "minusWall").gameObject;
		}

		/// <summary>What the screen shows and what is heard: logos, active panels (objects named so), texts, sprites,
		/// sliders, scroll bars, the language, cameras, sounds and players.</summary>
		public string Show()
		{
			var screen = new StringBuilder();
			screen.AppendLine("-- scene " + Application.loadedLevel + " at " + F(Time.time) + "s, sound " + (AudioListener.pause ? "paused" : "on"));
			// One line per logo drawn through GUI, with its alpha.
			foreach (var (texture, color) in GUI.drawn)
				screen.AppendLine("logo " + texture.name + " alpha " + F(color.a));
			// Only root objects start the walk, and Describe recurses through their children.
			foreach (GameObject root in Engine.Objects.Where(g => g.transform.parent == null).ToList()) Describe(root, screen);
			return screen.ToString();
		}

		static void Describe(GameObject g, StringBuilder screen)
		{
			// An inactive object hides its whole subtree.
			if (!g.activeInHierarchy) return;
			UILabel label = g.GetComponent<UILabel>();
			// An object is listed as a panel if its name contains "Panel" and it carries no label.
			if (g.name.Contains("Panel") && label == null) screen.AppendLine("panel " + g.name);
			HighscoreLabelContainer row = g.GetComponent<HighscoreLabelContainer>();
			if (row != null)
			{
				// A high-score row prints its three labels on one line and returns, so those
				// labels do not appear again as separate label lines.
				screen.AppendLine("row " + row.position.text + " " + row.name.text + " " + row.score.text);
				return;
			}
			if (label != null) screen.AppendLine("label " + g.name + ": " + label.text.Replace("\n", " / "));
			UISprite sprite = g.GetComponent<UISprite>();
			// A sprite is listed if it has a name or is partly transparent. A transparent sprite
			// with no name still shows, for example as "sprite X:  alpha 0.00".
			if (sprite != null && (sprite.spriteName != "" || sprite.color.a < 1))
				screen.AppendLine("sprite " + g.name + ": " + sprite.spriteName + (sprite.color.a < 1 ? " alpha " + F(sprite.color.a) : ""));
			UISlider slider = g.GetComponent<UISlider>();
			if (slider != null) screen.AppendLine("slider " + g.name + ": " + slider.sliderValue.ToString("0.0", CultureInfo.InvariantCulture));
			UIScrollBar bar = g.GetComponent<UIScrollBar>();
			if (bar != null) screen.AppendLine("scroll bar " + g.name + ": " + F(bar.scrollValue));
			Localization language = g.GetComponent<Localization>();
			if (language != null) screen.AppendLine("language " + language.currentLanguage);
			Camera camera = g.GetComponent<Camera>();
			if (camera != null && camera.enabled)
				screen.AppendLine("camera " + g.name + ": rect " + F(camera.pixelRect.x) + " " + F(camera.pixelRect.y) + " " + F(camera.pixelRect.width) + "x" + F(camera.pixelRect.height)
					+ " at " + F(g.transform.position.x) + " " + F(g.transform.position.y) + " " + F(g.transform.position.z));
			AudioSource source = g.GetComponent<AudioSource>();
			if (source != null && source.lastClip != null)
				screen.AppendLine("sound " + g.name + ": " + source.lastClip.name + " volume " + F(source.volume) + " pan " + F(source.pan));
			UIPopupList popup = g.GetComponent<UIPopupList>();
			if (popup != null) screen.AppendLine("popup " + g.name + ": " + popup.selection + " of " + string.Join(", ", popup.items));
			SpriteRenderer image = g.GetComponent<SpriteRenderer>();
			if (image != null && image.enabled && image.sprite != null)
				screen.AppendLine("image " + g.name + ": " + image.sprite.name + (image.material.color.a < 1 ? " alpha " + F(image.material.color.a) : ""));
			PlayerScript ps = g.GetComponent<PlayerScript>();
			if (ps != null)
				screen.AppendLine("player " + ps.playerNumber + ": " + ps.currentPlayerState + " height " + Mathf.Round(ps.currentHeightMeters) + "m x "
					+ F(ps.transform.position.x) + " pickups " + ps.pickUps + " boosts " + ps.boosts);
			foreach (Transform child in g.transform) Describe(child.gameObject, screen);
		}

		/// <summary>
		/// Two decimals in the invariant culture, so 0.5f prints as "0.50" whatever the locale.
		/// </summary>
		static string F(float value) { return value.ToString("0.00", CultureInfo.InvariantCulture); }
	}
}
