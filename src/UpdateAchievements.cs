/*
 * Fungus command that re-sends every locally stored achievement through the shared
 * AchievementsController and then continues. The controller reports them only while the user is
 * signed in.
 */
using UnityEngine;
using UnityEngine.UI;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using Fungus;

[CommandInfo("Social",
			 "Update Achievements",
			 "Update Achievements to server")]
public class UpdateAchievements : Command
{
	public override void OnEnter()
	{
		AchievementsController achievementsController = AchievementsController.GetInstance ();
        achievementsController.UpdateAchievements();           
		Continue();
	}
}
