/*
 * Keeps one Finger record for each active touch, keyed by fingerId. A record is added when a touch
 * begins, ages by frame time each frame and is dropped when its touch ends or is canceled.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Finger{
   public Vector2 startPosition;
   public float holdTime;
   public int targetFingerID;
   public bool didMove;
}

[System.Serializable]
public class TouchManager : MonoBehaviour {
	[System.NonSerialized]
	public static List<Finger> allFingers;
	[System.NonSerialized]
	public static string printText;

    public virtual void Start (){
        allFingers = new List<Finger>();
    }//function Start
    
    public virtual void Update() {
		// Ageing runs before new records are added, so a finger starts at 0 on its first frame.
		for(int i = 0; i < allFingers.Count; i++)
			allFingers[i].holdTime = allFingers[i].holdTime + Time.deltaTime;
		for(int i = 0; i < Input.touchCount; i++){
			if(Input.touches[i].phase == TouchPhase.Began){
				Finger newFinger = new Finger();
				newFinger.startPosition = Input.touches[i].position;
				newFinger.holdTime = 0;
				newFinger.targetFingerID = Input.touches[i].fingerId;
				newFinger.didMove = false;
				allFingers.Add(newFinger);
			}
			if(Input.touches[i].phase == TouchPhase.Ended || Input.touches[i].phase == TouchPhase.Canceled){
				for(int j = 0; j < allFingers.Count; j++)
					if(allFingers[j].targetFingerID == Input.touches[i].fingerId){
					allFingers.RemoveAt(j);
					break;
				}
			}
		}
    }//function Update
    public static Touch TouchFromID(int ID){
    	for(int i = 0; i < Input.touchCount; i++)
    		if(Input.touches[i].fingerId == ID)
    			return Input.touches[i];
    	// With no touch of that ID, this returns a default Touch with all fields zero.
    	return new Touch();
    }
}//class TouchManager
