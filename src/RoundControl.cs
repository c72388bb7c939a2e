/*
 * Runs the round and the in-game buttons. With the player gone it shows YOU LOSE and reloads after
 * 4 seconds or on RESTART. With no unfinished buckets left it shows VICTORY and advances a level
 * after 4 seconds. The level keys and buttons change the static index and reload, leaving
 * LevelControl to wrap it.
 */
using UnityEngine;

[System.Serializable]
public class RoundControl : MonoBehaviour {
	public GUIStyle endingStyle;

	private float resetTimer;
	private float victoryTimer;
	public bool restartLevel;

	public virtual void Start () {
		resetTimer = 0;
		victoryTimer = 0;
		restartLevel = false;
	}
	

	public virtual void Update () {
		// Reloading without changing cLevelIndex replays the same level.
		if(CandyBlaster.instance ==null){
			resetTimer+=Time.deltaTime;
			if(resetTimer > 4f || restartLevel == true)
				Application.LoadLevel("game");	
		}
		if(Input.GetKeyDown(KeyCode.Period)){
			LevelControl.cLevelIndex++;
			Application.LoadLevel("game");
		}
		if(Input.GetKeyDown(KeyCode.Comma)){
			LevelControl.cLevelIndex--;
			Application.LoadLevel("game");
		}
		// A level with no buckets starts with an empty list, so it counts as won after 4 seconds.
		if(BucketControl.allBuckets.Count==0){
			victoryTimer+=Time.deltaTime;
			if(victoryTimer > 4f){
				LevelControl.cLevelIndex++;
				Application.LoadLevel("game");
			}
		}
	}

	
	public virtual void OnGUI () {
		endingStyle.fontSize = (int)(70f*Screen.height/1080f);
		// VICTORY is checked first, so it stays on screen even if the player then dies.
		if(victoryTimer > 0){
			GUI.Box(new Rect(0,0,Screen.width,Screen.height),"VICTORY",endingStyle);	
		}else if(resetTimer > 0)
			GUI.Box(new Rect(0,0,Screen.width,Screen.height),"YOU LOSE",endingStyle);

		//Buttons
		float buttonMargin = 10f;
		if(GUI.Button(new Rect(buttonMargin, buttonMargin, Screen.width*.1f, Screen.height*.06f),"Previous")){
			LevelControl.cLevelIndex--;
			Application.LoadLevel("game");	
		}if(GUI.Button(new Rect(Screen.width-Screen.width*.1f - buttonMargin, buttonMargin, Screen.width*.1f, Screen.height*.06f),"Next")){
			LevelControl.cLevelIndex++;
			Application.LoadLevel("game");	
		}
		if(CandyBlaster.instance==null){
			// Drawn only after death, in the same places as the BLUE and YELLOW fire buttons.
			if(GUI.RepeatButton(new Rect(buttonMargin, Screen.height - Screen.height*.13f, Screen.width*.15f, Screen.height*.12f),"RESTART"))
				restartLevel = true;
			if(GUI.RepeatButton(new Rect(Screen.width-Screen.width*.15f - buttonMargin, Screen.height - Screen.height*.13f, Screen.width*.15f, Screen.height*.12f),"RESTART"))
				restartLevel = true;
		}
	}//function OnGUI
}//class RoundControl
