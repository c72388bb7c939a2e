/*
 * Runs the title screen: it drops a candy at this object every spawnTime seconds and draws the
 * title, the credits and a START button that loads the game scene.
 */
using UnityEngine;

[System.Serializable]
public class MenuControl : MonoBehaviour {
	public GUIStyle titleStyle;
	public GUIStyle creditStyle;
	public GameObject candyPrefab;
	public float cTime;
	public float spawnTime;

	public virtual void Update () {
		if(cTime > spawnTime){
			cTime = 0;
			Instantiate (candyPrefab,transform.position,transform.rotation);
		}else
			cTime+= Time.deltaTime;
	}
	public virtual void OnGUI () {
		// Font sizes scale with screen height from a 1080 pixel base; for example, 85 becomes 42
		// at 540 pixels.
		titleStyle.fontSize = (int)(85f*Screen.height/1080f);
		GUI.Box(new Rect(Screen.width/2f -1,Screen.height/4f -1,2,2),"CANDY BLASTER",titleStyle);
		creditStyle.fontSize = (int)(50f*Screen.height/1080f);
		GUI.Box(new Rect(Screen.width/2f -1,Screen.height/2f -1,2,2),"Sam Verdant\n"+"Lee Tarrow\n",creditStyle);
		// The negative factor puts the button's top 18% of the screen height below the center.
		if(GUI.Button(new Rect(Screen.width/2f - Screen.width*.075f, Screen.height/2f - Screen.height*-.18f, Screen.width*.15f, Screen.height*.12f),"START"))
			Application.LoadLevel("game");
	}//function OnGUI
}//class MenuControl
