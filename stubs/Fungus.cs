// Stand-in for Fungus, the story flowchart library, which can't be had here: blocks that run
// their commands in order, the flowchart's variables, the dialogs, the stage and localization,
// with only the members that src/ and example/ call.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Fungus
{
	public class CommandInfoAttribute : Attribute
	{
		public CommandInfoAttribute (string category, string name, string help) {}
	}

	public class VariablePropertyAttribute : Attribute
	{
		public VariablePropertyAttribute (params Type[] variableTypes) {}
	}

	public class Command : MonoBehaviour
	{
		public Block parentBlock;

		public virtual void OnEnter () {}

		/// <summary>
		/// Runs the block's next command; does nothing once this command is no longer the active one.
		/// </summary>
		public void Continue ()
		{
			if (parentBlock.activeCommand == this) {
				parentBlock.Run (parentBlock.commandList.IndexOf (this) + 1);
			}
		}

		public void StopParentBlock () { parentBlock.activeCommand = null; }
	}

	/// <summary>
	/// Executing while one of its commands has not continued.
	/// </summary>
	public class Block : MonoBehaviour
	{
		public string blockName;
		public Command activeCommand;
		public List<Command> commandList = new List<Command> ();

		public void Execute () { Run (0); }

		internal void Run (int index)
		{
			activeCommand = index < commandList.Count ? commandList[index] : null;
			if (activeCommand != null) {
				activeCommand.OnEnter ();
			}
		}
	}

	public class Variable
	{
		public string key;
	}

	public class BooleanVariable : Variable
	{
		public bool value;
	}

	public class IntegerVariable : Variable
	{
		public int value;
	}

	public class StringVariable : Variable
	{
		public string value = string.Empty;
	}

	public class Flowchart : MonoBehaviour
	{
		public Block selectedBlock;
		public List<Variable> variables = new List<Variable> ();

		IEnumerable<Block> Blocks () { return gameObject.components.OfType<Block> (); }

		public Block FindBlock (string blockName) { return Blocks ().FirstOrDefault (b => b.blockName == blockName); }

		public List<Block> GetExecutingBlocks () { return Blocks ().Where (b => b.activeCommand != null).ToList (); }

		public void StopAllBlocks ()
		{
			foreach (Block block in Blocks ()) {
				block.activeCommand = null;
			}
		}

		public T GetVariable<T> (string key) where T : Variable
		{
			return variables.OfType<T> ().FirstOrDefault (v => v.key == key);
		}

		public void SetStringVariable (string key, string value) { GetVariable<StringVariable> (key).value = value; }
	}

	public class MenuDialog : MonoBehaviour
	{
		public static MenuDialog GetMenuDialog () { return FindObjectOfType<MenuDialog> (); }

		/// <summary>
		/// Removes the option buttons; the stand-in shows none.
		/// </summary>
		public void Clear () {}
	}

	public class SayDialog : MonoBehaviour
	{
		public float alpha = 1;

		public static SayDialog GetSayDialog () { return FindObjectOfType<SayDialog> (); }

		public void FadeOut () { alpha = 0; }
	}

	public class PortraitState
	{
		public Image portraitImage;
	}

	public class Character : MonoBehaviour
	{
		public PortraitState state = new PortraitState ();
	}

	public class Stage : MonoBehaviour
	{
		public float fadeDuration = 0.5f;
		public bool dimPortraits = true;
		public List<Character> charactersOnStage = new List<Character> ();
		public LeanTweenType fadeEaseType = LeanTweenType.easeOutQuad;
	}

	public class Localization : MonoBehaviour
	{
		public string activeLanguage;

		public void SetActiveLanguage (string languageCode) { activeLanguage = languageCode; }
	}
}
