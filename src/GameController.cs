/*
 * Drives the game's screen flow on a Fungus flowchart and shows AdMob banner and interstitial ads.
 * Start publishes the inspector-assigned flowchart through the static generalFlowchart, which
 * FixedUpdate, Save and OpenBlock read, so they depend on Start having run. FixedUpdate records
 * the first executing block's name, and Update uses it to decide whether Escape goes back to the
 * menu or quits. OpenMenu stores the current block, background and music names in flowchart
 * variables before switching to the Menu block.
 */
using UnityEngine;
using System.Text.RegularExpressions;
using Fungus;
using System;
using GoogleMobileAds.Api;

public class GameController : MonoBehaviour
{
	public static Flowchart generalFlowchart;
	public Flowchart mainFlowchart;
	public SpriteRenderer background;
	InterstitialAd interstitial;
	public Sprite backgroundSprite;
	public GameObject soundOn;
	public GameObject soundOff;
	public GameObject soundOn2;
	public GameObject soundOff2;
	/// <summary>
	/// Last seen executing block name; it starts as Menu, so Escape quits before any block has run.
	/// </summary>
	string currentBlock = "Menu";
	public void OpenAchievements(){
		Social.ShowAchievementsUI ();
		// Opening a social screen also tries to show an interstitial ad.
		ShowInterstitial ();
	}
	public void OpenLeaderboard(){
		Social.ShowLeaderboardUI ();
		ShowInterstitial ();
	}
	void FixedUpdate () {
		// Only the first executing block is tracked; while none runs, the previous name is kept.
		if (generalFlowchart.GetExecutingBlocks ().Count > 0) {
			currentBlock = generalFlowchart.GetExecutingBlocks()[0].blockName;
		}
	}
	void Update () {
		if (Input.GetKeyDown (KeyCode.Escape)) {
			// These blocks are menu-level screens where Escape quits the app; from any other block
			// Escape saves progress and opens Menu.
			if (currentBlock != "Init" && currentBlock != "Menu" && currentBlock != "OnSound" && currentBlock != "OffSound" && currentBlock != "Achievements" && currentBlock != "Load" && currentBlock != "Authors") {
				OpenMenu ();
			} else {
				Application.Quit ();
			}
		}
	}
	public void OpenURL(string url)
	{
		Application.OpenURL (url);
	}
	void Save(){
		// Nothing is stored when no block is running, so earlier saved values stay in place.
		if (generalFlowchart.GetExecutingBlocks ().Count > 0) {
			string block = generalFlowchart.GetExecutingBlocks ()[0].blockName;
			string background_n = background.sprite.name;
			string music = string.Empty;
			MusicController _musicController = MusicController.GetInstance ();
			// Without a music controller the Music variable is set to an empty string.
			if (_musicController != null) {
				music = _musicController.GetComponent<AudioSource>().clip.name;
			}
			generalFlowchart.SetStringVariable ("Block", block);
			generalFlowchart.SetStringVariable ("Background", background_n);
			generalFlowchart.SetStringVariable ("Music", music);
		}
	}
	public void OpenMenu(){
		Save ();
		background.sprite = backgroundSprite;
		currentBlock = "Menu";
		OpenBlock ("Menu");
	}
	public void SoundChange(){
		MusicController _musicController = MusicController.GetInstance ();
		if (_musicController != null) {
			AudioSource _audioSource = _musicController.GetComponent<AudioSource>();
			BooleanVariable isActive = generalFlowchart.GetVariable<BooleanVariable>("Sound");
			// A true Sound variable means audio is on. Toggling it also swaps which object of each
			// on/off pair is visible, so soundOn shows while muted.
			if(isActive.value){
				_audioSource.volume = 0;
				isActive.value = false;
				soundOn.SetActive(true);
				soundOff.SetActive(false);
				soundOn2.SetActive(true);
				soundOff2.SetActive(false);
			}
			else
			{
				_audioSource.volume = 1;
				isActive.value = true;
				soundOn.SetActive(false);
				soundOff.SetActive(true);
				soundOn2.SetActive(false);
				soundOff2.SetActive(true);
			}
		}
	}
	public void OpenBlock(string blockTitle,string backgroundTitle,string musicTitle)
	{
		// Int32.Parse throws when a title has no digits, and then the block below is not opened;
		// "bg12" gives 12.
		string backgroundIndexString = Regex.Match (backgroundTitle, @"\d+").Value;
		int backgroundIndex = Int32.Parse (backgroundIndexString);
		MusicController _musicController = MusicController.GetInstance ();
		AudioSource _audioSource = _musicController != null ? _musicController.GetComponent<AudioSource> () : null;
		string musicIndexString = Regex.Match (musicTitle, @"\d+").Value;
		Int32 musicIndex = Int32.Parse (musicIndexString);
		OpenBlock (blockTitle);
	}
	/// <summary>
	/// Does nothing when no block has this name.
	/// </summary>
	public static void OpenBlock(string blockTitle){
		Block block = generalFlowchart.FindBlock (blockTitle);
		if (block != null) {
			// Stop whatever is executing first
			if (generalFlowchart.selectedBlock.activeCommand != null) {
				generalFlowchart.selectedBlock.activeCommand.StopParentBlock ();
			}
			generalFlowchart.StopAllBlocks();
			generalFlowchart.selectedBlock = block;
			// Clear the Menu options
			MenuDialog menu = MenuDialog.GetMenuDialog();
			if (menu != null)
			{
				menu.Clear();
				menu.gameObject.SetActive(false);
			}
			// A visible say dialog fades out so text from the stopped block does not stay on
			// screen.
			SayDialog sd = SayDialog.GetSayDialog();
			if (sd != null) {
				sd.FadeOut();
			}
			block.Execute();
		}
	}
	void Start () {
		RequestBanner ();
		RequestInterstitial ();
		Debug.Log(mainFlowchart);
		// The other methods read the static field, so it must be set before they run.
		generalFlowchart = mainFlowchart;
	}
	public void ShowInterstitial(){
		// If no ad has loaded yet, nothing happens; after showing one, a new ad is requested for
		// the next call.
		if (interstitial.IsLoaded()) {
			interstitial.Show ();
			RequestInterstitial();
		}
	}
	private void RequestInterstitial()
	{
		string adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";
		// Each request replaces the previous InterstitialAd object.
		interstitial = new InterstitialAd(adUnitId);
		// Load the interstitial with the request.
		AdRequest request = new AdRequest.Builder().Build();
		interstitial.LoadAd(request);
		
	}
	private void RequestBanner(){
		string adBannerId = "YOUR_BANNER_AD_UNIT_ID";
		// The banner is created once from Start, anchored to the bottom, and no reference to it is
		// kept.
		BannerView bannerView = new BannerView (adBannerId, AdSize.SmartBanner, AdPosition.Bottom);
		AdRequest request = new AdRequest.Builder().Build();
		bannerView.LoadAd(request);
		
	}
}
