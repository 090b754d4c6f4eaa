/*
 * Fungus command that picks a Localization language code from the device language and applies it
 * before continuing.
 */
using UnityEngine;
using UnityEngine.UI;
using Fungus;

[CommandInfo("Narrative",
             "Auto set localization",
             "Set localization automatically")]
public class SetLocalization : Command
{
	public Localization localization ;
	public override void OnEnter() {
		localization.SetActiveLanguage (getSystemLanguage ());
		Debug.Log (getSystemLanguage ());
		Continue ();
	}
	/// <summary>
	/// Maps Unity's SystemLanguage name to a code. English gives EN, Spanish gives ES, and Russian,
	/// Ukrainian and Belarusian all give RU. Any other language falls back to EN, so a French
	/// device gets EN.
	/// </summary>
	private string getSystemLanguage(){
		string lang = string.Empty;
		string systemLang = Application.systemLanguage.ToString ();
		if (systemLang.Equals ("English")) {
			lang = "EN";				
		} else if (systemLang.Equals ("Russian")) {
			lang = "RU";
		} else if (systemLang.Equals ("Spanish")) {
			lang = "ES";
		}else if (systemLang.Equals ("Ukrainian")) {
			lang = "RU";
		}else if (systemLang.Equals ("Belarusian")) {
			lang = "RU";
		}
		else{
			lang = "EN";
		}
		return lang;
	}
}
