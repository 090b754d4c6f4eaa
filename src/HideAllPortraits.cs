/*
 * Fungus command that fades every portrait on a stage to full transparency with LeanTween. OnEnter
 * falls back to the first Stage in the scene and continues at once if there is none. It takes the
 * stage's fade duration when useDefaultSettings is set. With waitUntilFinished set and characters
 * present, the flowchart continues from the tween completion callback.
 */
using UnityEngine;
using UnityEngine.UI;
using Fungus;

[CommandInfo("Narrative",
             "Hide All Portraits",
             "Hide all characters portraits on stage.")]
public class HideAllPortraits : Command
{
	[Tooltip("Stage to display characters on")]
	public Stage stage ;
	
	[Tooltip("Fade Duration")]
	public float fadeDuration ;
	
	[Tooltip("Wait until the tween has finished before executing the next command")]
	public bool waitUntilFinished ;
	
	[Tooltip("Use Default Settings")]
	public bool useDefaultSettings = true;

	
	public override void OnEnter() {
		if (stage == null) {
			stage = GameObject.FindObjectOfType<Stage>();
		}
		
		if (stage == null) {
			Continue();
			return;
		}

		if (useDefaultSettings) {
			fadeDuration = stage.fadeDuration;
		}

		UndimAllPortraits (stage);
		
		// With no characters, no tween would call OnComplete, so the command continues here
		// instead of stalling.
		if (!waitUntilFinished || stage.charactersOnStage.Count == 0)
		{
			Continue();
		}
	}
	protected void UndimAllPortraits(Stage stage){
		// Portrait dimming is switched off for the stage before the fade starts.
		stage.dimPortraits = false;

		foreach( var activeCharacter in stage.charactersOnStage )
		{
			// A zero or negative duration becomes float.Epsilon so the tween still runs and fires
			// its completion callback.
			float d = fadeDuration > 0 ? fadeDuration : float.Epsilon;				
			LeanTween.alpha(activeCharacter.state.portraitImage.rectTransform, 0, d).setEase(stage.fadeEaseType).setOnComplete(OnComplete);
		}
	}
	
	protected void OnComplete()
	{
		if (waitUntilFinished)
		{
			Continue();
		}
	}
}
