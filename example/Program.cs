// The start: does Unity's part, as Unity can't run here. It builds the game's scene in code, as
// the scene file would, starts it, and runs one frame for each line typed on standard input.
using System;
using System.Linq;
using System.Reflection;
using Fungus;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Stands for Fungus's Say or Menu line: it waits for the player and does not continue by itself.
/// </summary>
public class WaitLine : Command {}

/// <summary>
/// Holds the scene that BuildScene makes in static fields shared by StartGame, Frame and the tests,
/// so BuildScene must run first.
/// </summary>
public static class Program
{
	public static Flowchart flowchart;
	public static GameController game;

	/// <summary>
	/// Each call makes a new GameObject, which joins the scene as it is constructed, and puts one
	/// component of type T on it.
	/// </summary>
	static T Add<T> (string name) where T : Component, new ()
	{
		return new GameObject (name).AddComponent<T> ();
	}

	/// <summary>
	/// Every command goes on the flowchart's own object, so FindObjectOfType for a command type
	/// finds it there.
	/// </summary>
	static T New<T> () where T : Command, new ()
	{
		return flowchart.gameObject.AddComponent<T> ();
	}

	/// <summary>
	/// Flowchart finds its blocks among its object's components, so blocks must go on that object.
	/// parentBlock lets Continue find the next command by its index in commandList.
	/// </summary>
	static Block AddBlock (string blockName, params Command[] commands)
	{
		Block block = flowchart.gameObject.AddComponent<Block> ();
		block.blockName = blockName;
		foreach (Command command in commands) {
			command.parentBlock = block;
			block.commandList.Add (command);
		}
		return block;
	}

	static GameObject SoundButton (string name, bool shown)
	{
		GameObject button = new GameObject (name);
		button.SetActive (shown);
		return button;
	}

	public static void BuildScene ()
	{
		// Clears the objects of an earlier build. Otherwise FindObjectOfType, which returns the
		// first match, could find a stale object.
		GameObject.NewScene ();
		flowchart = Add<Flowchart> ("Flowchart");
		// ReportScore sends Score's 42. Sound starts true, which matches the buttons below.
		flowchart.variables.AddRange (new Variable[] {
			new BooleanVariable { key = "Sound", value = true },
			new StringVariable { key = "Block" },
			new StringVariable { key = "Background" },
			new StringVariable { key = "Music" },
			new IntegerVariable { key = "Score", value = 42 }
		});
		SetLocalization setLocalization = New<SetLocalization> ();
		setLocalization.localization = Add<Localization> ("Localization");
		ReportScore reportScore = New<ReportScore> ();
		reportScore.LEADERBOARD_ID = "LEADERBOARD_ID";
		reportScore.score = flowchart.GetVariable<IntegerVariable> ("Score");
		// Each block ends in a WaitLine, which never continues, so the block stays executing and
		// Frame can print its name.
		flowchart.selectedBlock = AddBlock ("Init", setLocalization, New<AuthenticateInGP> (), New<UpdateAchievements> (), New<WaitLine> ());
		AddBlock ("Menu", New<WaitLine> ());
		AddBlock ("Chapter1", New<HideAllPortraits> (), reportScore, New<WaitLine> ());
		AddBlock ("Achievements", New<ShowAchievements> (), New<WaitLine> ());

		game = Add<GameController> ("GameController");
		game.mainFlowchart = flowchart;
		game.background = Add<SpriteRenderer> ("Background");
		game.background.sprite = new Sprite { name = "bg1" };
		game.backgroundSprite = new Sprite { name = "menu" };
		// Set as for sound on: both Off buttons are shown and both On buttons are hidden.
		game.soundOn = SoundButton ("SoundOn", false);
		game.soundOff = SoundButton ("SoundOff", true);
		game.soundOn2 = SoundButton ("SoundOn2", false);
		game.soundOff2 = SoundButton ("SoundOff2", true);

		// The volume is read through MusicController.GetInstance().GetComponent, so both
		// components must share one object.
		GameObject music = new GameObject ("Music");
		music.AddComponent<MusicController> ();
		music.AddComponent<AudioSource> ().clip = new AudioClip { name = "music1" };

		Stage stage = Add<Stage> ("Stage");
		for (int i = 1; i <= 2; i++) {
			Character character = Add<Character> ("Character" + i);
			// LeanTween.alpha here takes the Image from the RectTransform's object, so each
			// character needs both components.
			character.gameObject.AddComponent<RectTransform> ();
			character.state.portraitImage = character.gameObject.AddComponent<Image> ();
			stage.charactersOnStage.Add (character);
		}
		Add<MenuDialog> ("MenuDialog");
		Add<SayDialog> ("SayDialog");
	}

	static void Send (string message)
	{
		// Calls a non-public, parameterless instance method by name, as Unity calls Start,
		// FixedUpdate and Update.
		typeof (GameController).GetMethod (message, BindingFlags.Instance | BindingFlags.NonPublic).Invoke (game, null);
	}

	/// <summary>
	/// GameController's Start, then Init runs, as on Fungus's game-started event.
	/// </summary>
	public static void StartGame ()
	{
		Send ("Start");
		// Runs Init's commands in order until its WaitLine.
		flowchart.FindBlock ("Init").Execute ();
	}

	/// <summary>
	/// A button's call on the GameController, else on the AchievementsController, with string arguments.
	/// </summary>
	static void Call (string[] words)
	{
		// The first word names a public method and the rest are its string arguments, so
		// "OpenBlock Chapter1" needs OpenBlock taking one string. The GameController is searched
		// first, so its method wins over one of the same name on the AchievementsController.
		string[] args = words.Skip (1).ToArray ();
		foreach (object target in new object[] { game, AchievementsController.GetInstance () }) {
			MethodInfo method = target.GetType ().GetMethods ().FirstOrDefault (m => m.Name == words[0] && !m.IsGenericMethod
				&& m.GetParameters ().Length == args.Length && m.GetParameters ().All (p => p.ParameterType == typeof (string)));
			if (method != null) {
				try {
					object result = method.Invoke (target, args);
					if (method.ReturnType != typeof (void)) {
						Console.WriteLine ("=> " + result);
					}
				} catch (TargetInvocationException e) {
					Console.WriteLine ("Error: " + e.InnerException.GetType ().Name + ": " + e.InnerException.Message);
				}
				return;
			}
		}
		Console.WriteLine ("Unknown: " + string.Join (" ", words));
	}

	/// <summary>
	/// One frame: the line's key press or call, then FixedUpdate and Update.
	/// </summary>
	public static void Frame (string line)
	{
		// A blank line gives no words, so the frame runs with no call.
		string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		// Only a trimmed line of exactly Escape counts as the key press, and then no method is
		// called.
		Input.keyDown = line.Trim () == "Escape" ? KeyCode.Escape : KeyCode.None;
		if (Input.keyDown == KeyCode.None && words.Length > 0) {
			Call (words);
		}
		Send ("FixedUpdate");
		Send ("Update");
		// Cleared after Update so the key is down for one frame only.
		Input.keyDown = KeyCode.None;
		Block block = flowchart.GetExecutingBlocks ().FirstOrDefault ();
		float volume = MusicController.GetInstance ().GetComponent<AudioSource> ().volume;
		Console.WriteLine ("[block " + (block == null ? "none" : block.blockName) + ", background " + game.background.sprite.name + ", music volume " + volume + "]");
	}

	public static void Main ()
	{
		BuildScene ();
		StartGame ();
		string line;
		// Quit only sets a flag, which is checked before the next line is read. The loop also ends
		// at the end of input.
		while (!Application.quitRequested && (line = Console.ReadLine ()) != null) {
			Frame (line);
		}
	}
}
