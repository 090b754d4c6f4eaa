/*
 * Fungus command that opens the platform achievements screen and continues the flowchart at once,
 * without waiting for the screen to close.
 */
using UnityEngine;
using UnityEngine.UI;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using Fungus;

[CommandInfo("Social",
			 "Show Achievements",
			 "Show Achievements")]
public class ShowAchievements : Command
{            
	public override void OnEnter()
	{	      
		Social.ShowAchievementsUI ();
		Continue();
	}
}
