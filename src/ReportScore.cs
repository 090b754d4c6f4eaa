/*
 * Fungus command that sends an integer flowchart variable to the Google Play leaderboard named by
 * LEADERBOARD_ID, then continues without waiting for the result.
 */
using UnityEngine;
using UnityEngine.UI;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using Fungus;

[CommandInfo("Social",
			 "Report Score",
			 "Report score to LEADERBOARD")]
public class ReportScore : Command
{	
	public string LEADERBOARD_ID;
	[VariableProperty(new System.Type[] { typeof(IntegerVariable) })]
	public Variable score;
    
    public override void OnEnter()
    {
		// Nothing is sent when no variable is assigned.
		if (score != null) {
			IntegerVariable scoreInt = score as IntegerVariable;
			SendScore(scoreInt.value);
		}           
        Continue();
    }
	public void SendScore(int score)
	{
		// Signed-out users send nothing, and the success flag is ignored, so a failed report is
		// not retried.
		if (Social.localUser.authenticated) {
			Social.ReportScore(score, LEADERBOARD_ID, success => {});
		}
	}
}
