/*
 * Keeps the set of unlocked achievement IDs in PlayerPrefs under the key "Achievements" as one
 * pipe-separated string, and pushes them to Google Play Games. The constructor loads and splits
 * that string once, and GetInstance hands out one shared controller built that way. AddAchievement
 * appends a new ID, rewrites the whole saved string and then reports every stored ID as complete.
 * Reports only reach the server while the local user is authenticated. GP holds the achievement ID
 * strings the game passes in.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;

public static class GP{
	public const string achievement_fight = "ACHIEVEMENT_ID_FIGHT";
	public const string achievement_infernal_couple = "ACHIEVEMENT_ID_INFERNAL_COUPLE";
	public const string achievement_home_sweet_home = "ACHIEVEMENT_ID_HOME_SWEET_HOME";
	public const string achievement_tasty_buns = "ACHIEVEMENT_ID_TASTY_BUNS";
	public const string achievement_stony_bitch = "ACHIEVEMENT_ID_STONY_BITCH";
	public const string achievement_so_dormant = "ACHIEVEMENT_ID_SO_DORMANT";
	public const string achievement_freshee = "ACHIEVEMENT_ID_FRESHEE";
	public const string achievement_tapboy = "ACHIEVEMENT_ID_TAPBOY";
	public const string achievement_stronger_than_your_head = "ACHIEVEMENT_ID_STRONGER_THAN_YOUR_HEAD";
	public const string achievement_optimist = "ACHIEVEMENT_ID_OPTIMIST";
	public const string achievement_the_reverse_korea = "ACHIEVEMENT_ID_THE_REVERSE_KOREA";
	public const string achievement_a_new_commandant = "ACHIEVEMENT_ID_A_NEW_COMMANDANT";
	public const string achievement_sissi_a_la_spikey = "ACHIEVEMENT_ID_SISSI_A_LA_SPIKEY";
	public const string achievement_maid_of_bond_street = "ACHIEVEMENT_ID_MAID_OF_BOND_STREET";
	public const string achievement_nyan___ = "ACHIEVEMENT_ID_NYAN";
	public const string achievement_smashed_hopes = "ACHIEVEMENT_ID_SMASHED_HOPES";
}
public class AchievementsController: MonoBehaviour {
    /// <summary>
    /// Shared instance created lazily by GetInstance; null until the first call.
    /// </summary>
    private static AchievementsController achievementsController;
    /// <summary>
    /// Unlocked IDs in unlock order, matching the order saved in PlayerPrefs; AddAchievement keeps
    /// it free of duplicates.
    /// </summary>
    private List<string> openedAchievements;
    public AchievementsController(){
        openedAchievements = new List<string> ();
        string achievements =  PlayerPrefs.GetString ("Achievements");
        // Empty pieces come from an unset key, which gives an empty string, or from doubled
        // separators, and are skipped: "A||B" yields A and B.
        string[] achievementArr = achievements.Split ('|');
        foreach (string ach in achievementArr) {
            if(ach != string.Empty){
                openedAchievements.Add(ach); 
            }
        }
        
            
    }
    public static AchievementsController GetInstance(){
        // The cast to object makes this a plain reference check instead of Unity's overloaded null
        // comparison.
        if ((object)achievementsController == null) {
            achievementsController = new AchievementsController();
        }
        return achievementsController;
    }

    public bool AchievementOpened(string achievement){
        return (openedAchievements.Contains (achievement));
    }
    public void AddAchievement(string achievement)
    {
        if (!openedAchievements.Contains (achievement)) {            
            openedAchievements.Add(achievement);
            string newAchievements = string.Empty;
            // Rebuilds the saved string from the full list, with a separator between entries but
            // none after the last: [A, B, C] becomes "A|B|C".
            for(int i = 0;i<openedAchievements.Count;i++){
                string a = openedAchievements[i];
                if(i < openedAchievements.Count - 1){
                    newAchievements += a + "|";
                }else{
                    newAchievements += a;
                }
            }
            PlayerPrefs.SetString ("Achievements", newAchievements);
            
        }
        // Exactly 15 unlocked IDs also unlocks so_dormant through a nested call; this check runs
        // even when the ID passed in was already present.
        if (openedAchievements.Count == 15) {
            AddAchievement(GP.achievement_so_dormant);
        }
        this.UpdateAchievements ();         
    }
    public void UpdateAchievements(){
        foreach (string achievement in openedAchievements) {
            // Authentication is checked per ID and each ID is reported at 100 percent with the
            // result ignored, so nothing is sent while signed out and IDs go out again on a later
            // call.
            if (Social.localUser.authenticated) {
                (Social.Active as PlayGamesPlatform).ReportProgress(achievement, 100.0f, success =>
                                                                          {
                    return;
                });
            }
        }
    }
}
