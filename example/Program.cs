// The start of the game: does the engine's part and no more. It loads a scene by name, adds the scripts
// that scene holds, runs frames, delivers the input given on the command line and prints what a player sees.
//   dotnet run --project example -- SCENE [--stage N] [--seed N] [ACTION ...]
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Runs the game's scripts without a player: reads the arguments, loads one scene, steps frames,
/// applies each action in order and prints what is on screen after each one.
/// </summary>
static class Program
{
	/// <summary>
	/// Every Run steps the engine in frames of this length, so "wait 1" is 30 frames and "wait 0.5"
	/// is 15.
	/// </summary>
	const float FrameTime = 1f / 30f;

	// the scripts each scene holds, on objects of these names
	static readonly Dictionary<string, (string obj, Type script)[]> SceneScripts = new Dictionary<string, (string, Type)[]>
	{
		{ "Splash", new[] { ("SplashManager", typeof(SplashManager)) } },
		{ "Intro", new (string, Type)[0] },
		{ "Map1", new[] { ("StageMain", typeof(StageMain)) } },
		{ "Map2", new[] { ("StageMain", typeof(StageMain)) } },
		{ "Map3", new[] { ("StageMain", typeof(StageMain)) } },
		{ "Main", new[] { ("GamePlay", typeof(GamePlay)), ("Map", typeof(Map)) } },
	};

	// the board's item colours (ItemType 0 to 5) and the directions of a swap
	const string Colours = "bgpryo";
	/// <summary>
	/// x is the column step and y the row step. Item.Swap adds y to the row, so "up" means the next
	/// row up, the row PrintBoard prints above.
	/// </summary>
	static readonly Dictionary<string, Vector2> Directions = new Dictionary<string, Vector2>
	{
		{ "left", new Vector2(-1, 0) }, { "right", new Vector2(1, 0) }, { "up", new Vector2(0, 1) }, { "down", new Vector2(0, -1) },
	};

	/// <summary>
	/// Simulated seconds since start. Only Run advances it, and it is the time printed with each
	/// scene load and each board.
	/// </summary>
	static float s_Clock;

	/// <summary>
	/// The exit code is 0 when the engine logged no errors and 1 when it did. It is 2 for no scene,
	/// an unknown action, an unknown script or a swap on a square with no item.
	/// </summary>
	static int Main(string[] args)
	{
		var actions = new List<string>();
		string scene = null;
		for (int i = 0; i < args.Length; i++)
		{
			// The stage on the command line counts from 1, m_nStage from 0, so "--stage 1" sets 0.
			// A trailing "--stage" with no number after it is taken as the scene or an action.
			if (args[i] == "--stage" && i + 1 < args.Length)
			{
				MyInfo.Instance.m_nStage = int.Parse(args[++i]) - 1;
				LevelData.LoadDataFromLocal(MyInfo.Instance.m_nStage);
				MyInfo.Instance.m_nRealNowstage = MyInfo.Instance.SaveStage;
			}
			else if (args[i] == "--seed" && i + 1 < args.Length)
				UnityEngine.Random.InitState(int.Parse(args[++i]));
			else if (scene == null)
				scene = args[i];
			else
				actions.Add(args[i]);
		}
		if (scene == null)
		{
			Console.Error.WriteLine("usage: SCENE [ACTION ...]");
			return 2;
		}
		// the layers the game's popups open under: the scenes' Popup, and HUD for the world map's daily bonus
		Engine.PopupLayers.UnionWith(new[] { "Popup", "HUD" });
		// This must be registered before LoadScene, or the first scene would get no scripts.
		SceneManager.sceneLoaded += (s, mode) =>
		{
			Console.WriteLine("[{0:F2} s] scene {1} loaded", s_Clock, s.name);
			if (!SceneScripts.TryGetValue(s.name, out var scripts))
				Console.WriteLine("  (the scene {0} holds none of the game's scripts here)", s.name);
			else
			{
				foreach (var (obj, script) in scripts)
				{
					// Each script gets a new object with the table's name, which is what
					// GameObject.Find in add, click and send looks for.
					Component added = new GameObject(obj).AddComponent(script);
					if (added is StageMain map)
						HoldMap(map, int.Parse(s.name.Substring(3)) - 1);
				}
			}
		};
		// a map started directly: its area, as the game sets it before it loads that map
		if (scene.StartsWith("Map"))
			MyInfo.Instance.m_nArea = int.Parse(scene.Substring(3)) - 1;
		Engine.LoadScene(scene);
		// One frame before the first print, so the scene's new scripts have stepped once.
		Run(FrameTime);
		Print();
		for (int i = 0; i < actions.Count; i++)
		{
			string action = actions[i];
			// By default one second of frames follows each action. wait sets its own length, and
			// swap sets none because Settle has already run the frames.
			float seconds = 1f;
			switch (action)
			{
				case "wait":
					// An action's arguments are taken with ++i, so a missing one throws.
					// InvariantCulture reads "0.5" the same in every locale.
					seconds = float.Parse(actions[++i], CultureInfo.InvariantCulture);
					Console.WriteLine("> wait {0}", seconds);
					break;
				case "add":
				{
					string name = actions[++i], scriptName = actions[++i];
					// Script names are looked up only in the assembly named Game.
					Type type = Type.GetType(scriptName + ", Game");
					if (type == null)
					{
						Console.Error.WriteLine("no script " + scriptName);
						return 2;
					}
					Console.WriteLine("> add {0} {1}", name, scriptName);
					GameObject.Find(name).AddComponent(type);
					break;
				}
				case "click":
				{
					string name = actions[++i];
					Console.WriteLine("> click {0}", name);
					GameObject clicked = GameObject.Find(name);
					// NGUI touches only what has its collider on (a button the game turned off)
					if (clicked.GetComponents<Collider>().Any(c => !c.enabled))
						Console.WriteLine("  ({0} takes no touch: its collider is off)", name);
					else
						clicked.SendMessage("OnClick");
					break;
				}
				case "send":
				{
					string name = actions[++i], method = actions[++i];
					Console.WriteLine("> send {0} {1}", name, method);
					GameObject.Find(name).SendMessage(method);
					break;
				}
				case "swap":
				{
					int row = int.Parse(actions[++i]), col = int.Parse(actions[++i]);
					string dir = actions[++i];
					Console.WriteLine("> swap {0} {1} {2}", row, col, dir);
					// A direction other than left, right, up or down throws KeyNotFoundException.
					if (!Swap(row, col, Directions[dir]))
						return 2;
					seconds = 0f;
					Settle();
					break;
				}
				case "key":
				{
					// The key name must match a KeyCode member exactly, case included.
					KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), actions[++i]);
					Console.WriteLine("> key {0}", key);
					Input.ReleaseKey(key);
					break;
				}
				default:
					Console.Error.WriteLine("unknown action " + action);
					return 2;
			}
			Run(seconds);
			Print();
			// Once the game quits, the remaining actions are skipped and the exit code still
			// depends only on the errors.
			if (Application.isQuitting)
			{
				Console.WriteLine("the game quit");
				break;
			}
		}
		return Engine.Errors.Count == 0 ? 0 : 1;
	}

	static void Run(float seconds)
	{
		// The 1e-4 margin keeps the rounding of repeated 1/30 additions from adding a frame:
		// Run(1f) steps 30 frames, Run(FrameTime) one, Run(0f) none.
		for (float t = 0f; t < seconds - 1e-4f && !Application.isQuitting; t += FrameTime)
		{
			s_Clock += FrameTime;
			Engine.Step(FrameTime);
		}
	}

	// the board's input is open: the level has started and nothing is falling
	static bool BoardReady()
	{
		GamePlay game = GamePlay.Instance;
		return game != null && game.currentState == GameState.Playing && !game.isBlockedInput && !game.m_IsMoveCheck;
	}

	// a finger presses the item on the square, drags it a square's width and lets go
	static bool Swap(int row, int col, Vector2 dir)
	{
		// Waits at most 300 frames (10 s) for the board. If it never becomes ready, the swap is
		// tried anyway.
		for (int n = 0; n < 300 && !BoardReady(); n++)
			Run(FrameTime);
		Square square = Map.Instance == null ? null : Map.Instance.GetSquare(row, col);
		if (square == null || square.item == null)
		{
			Console.Error.WriteLine("no item on square {0} {1}", row, col);
			return false;
		}
		GameObject go = square.item.itemObject.gameObject;
		Vector3 at = go.transform.position;
		Input.SetPointer(at, go);
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		Run(FrameTime);
		Input.SetPointer(at + new Vector3(dir.x, dir.y) * 70f, go);
		Run(FrameTime);
		// The item's object may have been destroyed during those two frames if the swap matched.
		if (go != null)
			go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		// The pointer is left with no target, so later frames see no drag.
		Input.SetPointer(at, null);
		return true;
	}

	// frames until the board is still again: at least a second, at most ten
	static void Settle()
	{
		Run(1f);
		// After the first second it steps one frame at a time, up to ten seconds in all.
		for (float seconds = 1f; seconds < 10f && !BoardReady(); seconds += FrameTime)
			Run(FrameTime);
	}

	// the board, top row first: an item by its colour's letter (a special in capitals: - row, | column,
	// + area; U* the unicorn, V1 V2 vaccines, [] a box, a digit the dynamite's count), then the square
	// under it (. plain, _ plate, = double plate, # glass, ^ vaccine start, v vaccine end); a square
	// without an item shows its block (Sn stone, Ch chocolate, Bn bomb, Hn shield, Fa/Fh flower,
	// Bo boss, BB big boss, Za boss attack, Rb random block) or nothing
	static void PrintBoard()
	{
		Map map = Map.Instance;
		// Prints nothing until every square of the board exists.
		if (map == null || map.squares.Count < Map.maxRow * Map.maxCol)
			return;
		for (int row = Map.maxRow - 1; row >= 0; row--)
		{
			var line = new List<string>();
			for (int col = 0; col < Map.maxCol; col++)
				line.Add(Cell(map.GetSquare(row, col)));
			Console.WriteLine("{0} |{1}|", row, string.Join(" ", line));
		}
		// Each column label is three characters wide, like a cell: two for the item and one for
		// the square.
		Console.WriteLine("   " + string.Join(" ", Enumerable.Range(0, Map.maxCol).Select(c => " " + c + " ")));
		GamePlay game = GamePlay.Instance;
		// -1 is the row of a boss that is gone; Combine sets it when a boss's life reaches zero.
		if (game.m_nStartBoss1Row != -1)
			Console.WriteLine("boss 1 life {0}/{1}", game.m_nBoss1Life, game.m_nBoss1DataLife);
		if (game.m_nStartBoss2Row != -1)
			Console.WriteLine("boss 2 life {0}/{1}", game.m_nBoss2Life, game.m_nBoss2DataLife);
		if (game.m_nStartBoss3Row != -1)
			Console.WriteLine("boss 3 life {0}/{1}", game.m_nBoss3Life, game.m_nBoss3DataLife);
		if (game.m_nBigBoss1Row != -1)
			Console.WriteLine("big boss life {0}/{1}", game.m_nBigBoss1Life, game.m_nBigBoss1DataLife);
		Animation notice = game.spriteNoMatchMore.GetComponent<Animation>();
		if (notice.isPlaying)
			Console.WriteLine("notice: " + notice.playing);
		var hinted = map.squares.Where(s => s.item != null && s.item.itemObject != null && s.item.itemObject.anim.playing == "ItemHint").ToList();
		if (hinted.Count > 0)
			Console.WriteLine("hint: " + string.Join(" ", hinted.Select(s => s.row + "," + s.col)));
		// the clear popup's stars: the grade's prefab under its star sprite
		GameObject stars = Engine.Objects.FirstOrDefault(o => o.name == "Sprite (Clear-Star)");
		if (Engine.Objects.Any(o => o.name == "ClearPopup" && o.activeInHierarchy) && stars != null && stars.transform.childCount > 0)
			Console.WriteLine("clear stars: " + stars.transform.GetChild(stars.transform.childCount - 1).name.Replace("ClearPop-Level-", "").Replace("(Clone)", ""));
	}

	static string Cell(Square square)
	{
		if (square.item != null)
			return ItemCode(square.item) + SquareCode(square);
		switch (square.type)
		{
			case SquareType.block_stone: return "Sn ";
			case SquareType.block_choco: case SquareType.block_chocoplate: case SquareType.block2_chocoplate:
			case SquareType.block_chocoplate_plate: case SquareType.blockchoco_dropstart: case SquareType.blockchoco_dropfinish: return "Ch ";
			case SquareType.block_Bomb5: case SquareType.block_Bomb7: case SquareType.block_Bomb10:
				// The bomb's count is read from its label, so it shows what the player sees. "B10"
				// is already three characters.
				return ("B" + square.blockObjects[0].GetComponentInChildren<UILabel>().text).PadRight(3);
			case SquareType.block_shield1: case SquareType.block_shield2: case SquareType.block_shield3:
				return ("H" + square.shieldCounter).PadRight(3);
			// This stays three characters only while the count has one digit.
			case SquareType.block_flowerA: return "Fa" + square.m_nCheckCnt;
			case SquareType.block_flowerH: return "Fh" + square.m_nCheckCnt;
			case SquareType.block_boss: return "Bo ";
			case SquareType.block_BigBoss1: return "BB ";
			case SquareType.block_bossattack1: return "Za ";
			case SquareType.block_RanBlock: return "Rb ";
		}
		// An empty square shows its floor only if an item could move into it. Otherwise it is
		// blank.
		return square.CanMoveItemIn() ? "  " + SquareCode(square) : "   ";
	}

	static string ItemCode(Item item)
	{
		switch (item.type)
		{
			case ItemType.Special: return "U*";
			case ItemType.VaccineBlue: return "V1";
			case ItemType.VaccineRed: return "V2";
			case ItemType.block: return "[]";
		}
		if (item.type > ItemType.orange)
			return "??";
		// The colour letter is indexed by ItemType, 0 for b through 5 for o.
		char c = Colours[(int)item.type];
		// The special comes from the image name set in Item's constructor: a purple horizontal
		// line, "Item3-Hor", prints "P-".
		if (item.defaultImage.EndsWith("-Hor"))
			return char.ToUpper(c) + "-";
		if (item.defaultImage.EndsWith("-Ver"))
			return char.ToUpper(c) + "|";
		if (item.defaultImage.EndsWith("-Cross"))
			return char.ToUpper(c) + "+";
		// The dynamite count is capped at 9 to keep two characters: a count of 12 prints "b9".
		return c + (item.boomitem > 0 ? Math.Min(item.boomitem, 9).ToString() : " ");
	}

	static string SquareCode(Square square)
	{
		if (square.IsGlassType())
			return "#";
		if (square.IsPlatetype())
			return square.type.ToString().Contains("plateX2") || square.type == SquareType.item_blockplate2 ? "=" : "_";
		if (square.type.ToString().EndsWith("dropstart") || square.type == SquareType.drop_start)
			return "^";
		if (square.type.ToString().EndsWith("dropfinish") || square.type == SquareType.drop_finish)
			return "v";
		return ".";
	}

	// what a map scene holds for StageMain: its arrays sized a place for each of the area's 300 stages, the popups'
	// layer under its anchor, the area's five themes in its theme list, and, a theme every 60 stages, the stage
	// buttons and navi places up the map with the theme locks (10001 + i) between the themes
	static void HoldMap(StageMain map, int area)
	{
		map.m_NaviViewPos = new GameObject[300];
		map.m_ClearStage = new GameObject[300];
		map.anchor.transform.Find("Panel (NoneDrag)/Popup");
		Transform contents = map.m_Panel.transform.Find("Drag contents");
		// Five themes per area: area 1 takes Theme6 to Theme10.
		for (int i = 5 * area + 1; i <= 5 * area + 5; i++)
			map.themelist.Add(new ThemeObj { themeObject = contents.Find("Theme" + i).gameObject, themeStage = contents.Find("ThemeStage" + i).gameObject });
		for (int i = 0; i < 300; i++)
		{
			// For example, area 1 with i 61 is stage 362 in theme 7.
			int stage = 300 * area + i + 1, theme = 5 * area + i / 60 + 1;
			// Each stage sits StageGap (88) above the one before it, so index i is at y = 88 * i.
			var place = new Vector3(0f, StageGap * i, 0f);
			map.m_Panel.transform.Find(string.Format("Navi Location/Theme{0}/Stage{1}", theme, stage)).localPosition = place;
			contents.Find(string.Format("Theme{0}/Stage-{1}", theme, stage)).localPosition = place;
		}
		// Four locks per area, between its five themes. In area 1, i runs 4..7 and gives themes 6
		// to 9. The first lock sits at 88 * 59.5 = 5236, midway between indexes 59 and 60.
		for (int i = 4 * area; i < 4 * area + 4; i++)
			contents.Find(string.Format("Theme{0}/Stage-{1}", i + i / 4 + 1, MyInfo.MAX_OPEN_STAGE + i)).localPosition = new Vector3(0f, StageGap * (60 * (i % 4 + 1) - 0.5f), 0f);
	}

	const float StageGap = 88f;

	static void Print()
	{
		Console.WriteLine("--- {0} [{1:F2} s]", SceneManager.GetActiveScene().name, s_Clock);
		PrintBoard();
		string[] shown = Engine.TakeShown();
		if (shown.Length > 0)
			Console.WriteLine("shown: " + string.Join(", ", Runs(shown)));
		if (StageMain.instance != null && StageMain.instance.gameObject.activeInHierarchy)
			PrintMap(StageMain.instance);
		foreach (GameObject go in Engine.Objects.Where(o => o.activeInHierarchy))
		{
			foreach (UILabel label in go.GetComponents<UILabel>())
			{
				if (label.enabled && !string.IsNullOrEmpty(label.text))
					Console.WriteLine("{0}: {1}", go.name, label.text);
			}
		}
		// the popups, and the world map's daily bonus
		foreach (string layer in Engine.PopupLayers)
		{
			// The open popups are the active children of the first active object named as the
			// layer. If all its children are inactive, the layer is printed with an empty list.
			GameObject popup = Engine.Objects.FirstOrDefault(o => o.name == layer && o.activeInHierarchy);
			if (popup != null && popup.transform.childCount > 0)
			{
				var open = new List<string>();
				for (int i = 0; i < popup.transform.childCount; i++)
				{
					if (popup.transform.GetChild(i).gameObject.activeSelf)
						open.Add(popup.transform.GetChild(i).name);
				}
				Console.WriteLine(layer + ": " + string.Join(", ", open));
			}
		}
	}

	// the world map: the area, the stage the navi stands on, the grade marks of the cleared stages, the jewels
	static void PrintMap(StageMain map)
	{
		// The area is read from the scene name, so this expects a "MapN" scene. Only those scenes
		// get a StageMain.
		int area = int.Parse(SceneManager.GetActiveScene().name.Substring(3)) - 1;
		string navi = "-";
		if (map.m_Navi != null)
		{
			// The navi counts as on a stage only where a sibling named "Stage-…" has its exact
			// local position. Without a parent it is shown as between stages.
			Transform at = map.m_Navi.transform.parent?.Cast<Transform>().FirstOrDefault(t => t.name.StartsWith("Stage-") && t.localPosition == map.m_Navi.transform.localPosition);
			navi = at != null ? at.name : "(between stages)";
		}
		var marks = new List<string>();
		for (int i = 0; i < map.m_ClearStage.Length; i++)
		{
			// A null entry is a stage not cleared.
			if (map.m_ClearStage[i] != null)
				marks.Add(string.Format("{0}:{1}", 300 * area + i + 1, map.m_ClearStage[i].name.Replace("Stage-Level-", "").Replace("(Clone)", "")));
		}
		Console.WriteLine("map: area {0}, saved stage {1}, navi at {2}, jewels {3}, cleared (stage:grade) {4}", area + 1, MyInfo.Instance.SaveStage, navi,
			MyInfo.Instance.SaveJewel, marks.Count > 0 ? string.Join(" ", marks) : "none");
	}

	// names that differ only in a number that counts up are written as one run: "Sprite (Road) D-1..300"
	static List<string> Runs(string[] names)
	{
		var runs = new List<string>();
		string prefix = null;
		int first = 0, last = 0;
		// The empty name added at the end closes the last run and is never printed.
		foreach (string name in names.Append(""))
		{
			// The prefix must end in a non-digit, so "Item12" splits into "Item" and 12, not
			// "Item1" and 2.
			Match m = Regex.Match(name, @"^(.*\D)(\d+)$");
			if (m.Success && m.Groups[1].Value == prefix && int.TryParse(m.Groups[2].Value, out int n) && n == last + 1)
			{
				last = n;
				continue;
			}
			if (prefix != null)
				runs.Add(last > first ? string.Format("{0}{1}..{2}", prefix, first, last) : prefix + first);
			prefix = null;
			if (m.Success && int.TryParse(m.Groups[2].Value, out first))
			{
				prefix = m.Groups[1].Value;
				last = first;
			}
			else if (name != "")
				runs.Add(name);
		}
		return runs;
	}
}
