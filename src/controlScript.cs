/*
 * Runs a level's HUD and outcome. Parkingspace calls fireDone, while the groundCheck and
 * hitSomething scripts call fireFailed. Each call plays a hudHolder animation, disables the
 * controlButton-tagged buttons, pauses audio and starts waitTime, which freezes the game once the
 * animation has played and may show an ad. Finishing also unlocks the next level in PlayerPrefs
 * and keeps the best whole-second time. When logged in, it reports that time to the leaderboard id
 * read from the levelData XML in Start.
 */
using UnityEngine;
using System.Collections;
using System.Xml;
using System.IO;
using UnityEngine.UI;

public class controlScript : MonoBehaviour {

	public GameObject hudHolder;
	
	private bool reverse =false;
	
	private bool isPause = false;
	
	 public Text timeText;
	
	private GameObject[] controlBtns;
	
	public Parkingspace parkingScript;
	
	
	/// <summary>
	/// Limits the post-animation ad to one per scene load.
	/// </summary>
	private bool oneTimeDisplay = false;
	
	private string leaderBoardID;
	
	private int allTimes;
	
	/// <summary>
	/// Set by fireFailed so that repeated hits fail the level only once.
	/// </summary>
	private bool failed =false;
	
	// Use this for initialization


public void Awake () {

	Screen.sleepTimeout = SleepTimeout.NeverSleep;
}	
public void Start () {
	
	// Prefetched here so the interstitial can be shown right after a finish in waitTime.
	if (!Prime31.AdMobAndroid.isInterstitialReady())
	Prime31.AdMobAndroid.requestInterstitial("YOUR_ADMOB_INTERSTITIAL_ID");

	
	 // Time.timeScale and audio pause persist across scene loads, so a restart from a frozen pause
	 // or result screen must undo them.
	 Time.timeScale =1;
	 AudioListener.pause =false;
	
	controlBtns = GameObject.FindGameObjectsWithTag("controlButton");	

	if(GameVars.isLoggedIn == true)
	{
		TextAsset _TextAsset = (TextAsset)Resources.Load("levelData");
 		
 		
 		if(_TextAsset != null)
		{
			//search through the xml data for the leaderboard id of the current level
			XmlTextReader reader = new XmlTextReader(new StringReader(_TextAsset.text));
			// No external entities or DTDs are fetched while parsing.
			reader.XmlResolver = null;

			while (reader.Read())
			{  
				// Matches a level element whose id equals the scene name and takes its text; with
				// several matches the last wins, and with none leaderBoardID stays null.
				if (reader.NodeType == XmlNodeType.Element && reader.Name == "level" && reader.GetAttribute("id") == Application.loadedLevelName)
				{
					leaderBoardID = reader.ReadElementString();
				}
			}
		}
	}
	 
	
		if (Application.loadedLevelName == "level1" )
		{
			hudHolder.GetComponent<Animation>().Play("textDown");
		}
		else if (Application.loadedLevelName == "level2" )
		{
			hudHolder.GetComponent<Animation>().Play("textDown");
		}
		else if (Application.loadedLevelName == "level12" )
		{
			hudHolder.GetComponent<Animation>().Play("textDown");
		}

	
}

public void pauseBtn ()
{
		// Audio is paused before waitTime runs, because waitTime freezes time only when it finds
		// AudioListener.pause set.
		AudioListener.pause =true;		
		
	
		for (int i = 0 ; i < controlBtns.Length ; i++)	
		 controlBtns[i].GetComponent<Button>().interactable =false;
		  
			hudHolder.GetComponent<Animation>().Play("pauseUpAnimation");	
			StartCoroutine(waitTime(hudHolder.GetComponent<Animation>().clip.length,false,false));	
}

public void pauseResumeBtn ()
{
		AudioListener.pause =false;
		// waitTime with no delay sees timeScale 0 and sets it back to 1; the audio flag is cleared
		// first so this call cannot freeze instead.
		StartCoroutine(waitTime(0,false,false));
		hudHolder.GetComponent<Animation>().Play("pauseDownAnimation");	
		
		for (int i = 0 ; i < controlBtns.Length ; i++)	
		controlBtns[i].GetComponent<Button>().interactable =true;
		
	
}

public void closeMessage ()
{
	hudHolder.GetComponent<Animation>().Play("textUp");	
}

public void restartBtn ()
{
	// Reloads the current scene by build index; Start then resets time and audio.
	Application.LoadLevel(Application.loadedLevel);
	
}

public void mainBtn ()
{
	Application.LoadLevel(1);
	
}

public void fireDone () {

	hudHolder.GetComponent<Animation>().Play("doneUpAnimation");	
	StartCoroutine(waitTime(hudHolder.GetComponent<Animation>().clip.length,false,true));	
	AudioListener.pause =true;		
	
	for (int i = 0 ; i < controlBtns.Length ; i++)	
		 controlBtns[i].GetComponent<Button>().interactable =false;
		 
		  PlayerPrefs.SetInt(parkingScript.nextLevelName,1);
		  

			var currentTime = Time.timeSinceLevelLoad;
			
			// Best times are whole seconds under the scene name plus _time, with 0 meaning none: a
			// first 42.7 s run stores 42, a later 38.2 s run replaces it, and a 42.9 s run does
			// not.
			if (PlayerPrefs.GetInt(Application.loadedLevelName + "_time" , 0) == 0)
			 PlayerPrefs.SetInt(Application.loadedLevelName + "_time",  (int)currentTime) ;
			 
			if (PlayerPrefs.GetInt(Application.loadedLevelName + "_time") > currentTime )
			 PlayerPrefs.SetInt(Application.loadedLevelName + "_time",  (int)currentTime) ;
			 
			timeText.text =  "Best time: " + PlayerPrefs.GetInt(Application.loadedLevelName + "_time") +" sec";
			
			if (GameVars.isLoggedIn == true)
			{
			 // Submits the stored best, not this run's time.
			 Social.ReportScore(PlayerPrefs.GetInt(Application.loadedLevelName + "_time"), leaderBoardID , OnSubmitScore);
			 
			
			  
			// Five levels grant an achievement at full progress.
			if (Application.loadedLevelName == "level1" )
			{
				
				Social.ReportProgress("YOUR_ACHIEVEMENT_ID_LEVEL1", 100.0,  OnSubmitAchievement);

			}
			else if (Application.loadedLevelName == "level3" )
			{
				Social.ReportProgress("YOUR_ACHIEVEMENT_ID_LEVEL3", 100.0,  OnSubmitAchievement);
			}
			else if (Application.loadedLevelName == "level5" )
			{
				Social.ReportProgress("YOUR_ACHIEVEMENT_ID_LEVEL5", 100.0,  OnSubmitAchievement);
			}
			else if (Application.loadedLevelName == "level10" )
			{
				Social.ReportProgress("YOUR_ACHIEVEMENT_ID_LEVEL10", 100.0,  OnSubmitAchievement);
			}
			else if (Application.loadedLevelName == "level15" )
			{
				Social.ReportProgress("YOUR_ACHIEVEMENT_ID_LEVEL15", 100.0,  OnSubmitAchievement);
			}
			
			}
}

public void nextBtn ()
{
	Application.LoadLevel(parkingScript.nextLevelName);
}

public void fireFailed () {
	
	if (!failed)
	{
	hudHolder.GetComponent<Animation>().Play("failedUpAnimation");	
	StartCoroutine(waitTime(hudHolder.GetComponent<Animation>().clip.length,true,false));	
	AudioListener.pause =true;		
	
	for (int i = 0 ; i < controlBtns.Length ; i++)	
		 controlBtns[i].GetComponent<Button>().interactable =false;
		 failed = true;
	}
}



 /// <summary>
 /// Waits, then toggles timeScale, but freezes it only while the audio is still paused, so a
 /// resume pressed during the animation keeps the game running; isPause drops calls made while
 /// one is already running.
 /// </summary>
 private IEnumerator waitTime (float time, bool failed, bool finished){
 		    if(!isPause)
	        {
              isPause = true;   
             yield return new WaitForSeconds(time);
             if (Time.timeScale == 0)
             	Time.timeScale =1;
             else if (AudioListener.pause)
				 Time.timeScale =0;
				 
				 // Here failed is the parameter, not the field. The GameVars counter shows an ad
				 // on every third failure: 0 becomes 1, 1 becomes 2, and at 2 the ad plays and the
				 // counter resets.
				 if (failed){
				 	if (!oneTimeDisplay)
			{
					if (GameVars.timesFailed > 1 ){
					UnityEngine.Advertisements.Advertisement.Show();
					GameVars.timesFailed = 0;
					}else
					 GameVars.timesFailed ++;
			
			
				oneTimeDisplay = true;
			}
			}
			else if (finished)
			{
				if (!oneTimeDisplay)
			{
			Prime31.AdMobAndroid.displayInterstitial();
			
				oneTimeDisplay = true;
			}
			}
			
				
				isPause = false;
             
	  
	         }
 
 }
 
 
 public void skipBtn(){
 
 
 // Rewarded video: handleShowResult unlocks and loads the next level only when the ad was watched
 // to the end, doing nothing on skip or error.
 UnityEngine.Advertisements.ShowOptions options = new UnityEngine.Advertisements.ShowOptions ();
        options.resultCallback = handleShowResult;
        UnityEngine.Advertisements.Advertisement.Show("rewardedVideo", options);
	
 }
    
  
   
    private void handleShowResult (UnityEngine.Advertisements.ShowResult result) {
        if (result == UnityEngine.Advertisements.ShowResult.Finished) {
            PlayerPrefs.SetInt(parkingScript.nextLevelName,1);
			Application.LoadLevel(parkingScript.nextLevelName);
            // Reward the user for watching the ad to completion.
        }
    }


/// <summary>
/// Callbacks required by the Social report calls; the result is ignored.
/// </summary>
public void OnSubmitScore(bool result)
{

}

public void OnSubmitAchievement(bool result)
{

}
}
