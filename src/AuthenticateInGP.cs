/*
 * Fungus command that configures Google Play Games to require Google+, enables its debug log,
 * activates it as the Social platform and starts sign-in. The sign-in result is ignored and
 * Continue runs at once, so later commands may run before authentication completes.
 */
using UnityEngine;
using UnityEngine.UI;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using Fungus;

[CommandInfo("Social",
			 "Authenticate",
			 "Authenticate to GP")]
public class AuthenticateInGP : Command
{        
    public override void OnEnter()
    {
		PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
			.RequireGooglePlus().Build();
		
		PlayGamesPlatform.InitializeInstance(config);
		PlayGamesPlatform.DebugLogEnabled = true;
		// Activate the Google Play Games platform
		PlayGamesPlatform.Activate();
		Social.localUser.Authenticate((bool success) => {});       
        Continue();
    }

}
