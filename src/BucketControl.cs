/*
 * Counts the candies dropped into a bucket and shows how full it is as a color between emptyColor
 * and filledColor. Once no candy has arrived for 1.5 seconds, the count drains by one every 0.15
 * seconds. Reaching goalCandies takes the bucket off the shared list for good and fixes it at
 * doneColor.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class BucketControl : MonoBehaviour {
	[System.NonSerialized]
	public static List<BucketControl> allBuckets;
	[HideInInspector]
	public int candies;

	public int goalCandies;
	public float grabRadius;

	public Color emptyColor;
	public Color filledColor;
	public Color doneColor;

	public Renderer bucketRenderer;

	private float candyFalloffTimer;
	private float candyFalloffTicker;
	private int oldCandies;

	private bool allDone;

	public virtual void Start () {
		allBuckets.Add(this);
		candies = 0;
		oldCandies = 0;
	}
	
	public virtual void Update () {
		if(!allDone){
			// oldCandies holds last frame's count, so only a rise restarts the 1.5 second grace
			// period; the drain's own decrements do not.
			if(candies>oldCandies)
				candyFalloffTimer =  0;

			candyFalloffTimer+=Time.deltaTime;
			if(candyFalloffTimer > 1.5f){
				candyFalloffTicker+=Time.deltaTime;
				if(candyFalloffTicker > .15f){
					candies--;
					if(candies < 0)
						candies = 0;
					candyFalloffTicker = 0;
				}
			}
			oldCandies = candies;

			// Example: 15 of 30 candies gives t 0.5, halfway between the two colors.
			bucketRenderer.material.color = Color.Lerp(emptyColor,filledColor,candies*1f/goalCandies);
			if(candies >= goalCandies){
				allDone = true;
				allBuckets.Remove(this);	
			}
		
		}else{//if(allDone)
			bucketRenderer.material.color = doneColor;	
		}
	}//function Update
}//class BucketControl
