/*
 * Holds one level's settings and builds it from mapString, a grid of characters with rows
 * separated by '|'. CreateMap resets the shared bucket list and sets the camera distance. It then
 * instantiates a prefab from the level controller for each recognised character. Unrecognised
 * characters leave the tile empty.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Level{
    public string name;
    public int candyRequirement;
	public float cameraDistance;
	public bool giantCandy;
	public string mapString;
	[HideInInspector]
	public int width;
	[HideInInspector]
	public int height;

	public Level(){
		// Defaults for a new level entry.
		candyRequirement = 30;
		cameraDistance = 20f;
	}//constructor

	public virtual void CreateMap(){
		int i = 0;
		int j = 0;
		string[] rows;
		string currentChar;
		Transform spawn;
		Vector3 spawnPosition;

		MovingObstacleControl mObControl;
		BucketControl currentBucket;

		// A fresh list is needed on each load; buckets add themselves to it in their own Start,
		// after this returns.
		BucketControl.allBuckets = new List<BucketControl>();
		CameraControl.zoomDistance = cameraDistance;

		rows = mapString.Split(new char[]{'|'});
		// Width comes from the first row, and every row must be at least that long, since
		// Substring reads each column of every row.
		width = rows[0].Length;
		height = rows.Length;
		for(i = 0; i < width; i++){
			for(j = 0; j < height; j++){
				// Row j runs downward: with tileSize 2, i 3 and j 1 give the tile center (7, -3,
				// 0).
				spawnPosition = new Vector3(i+.5f,-j-.5f,0)*LevelControl.instance.tileSize;
				currentChar = rows[j].Substring(i,1);
				if(currentChar == "1"){
					spawn = ((GameObject)Object.Instantiate(LevelControl.instance.basicWallPrefab,spawnPosition,Quaternion.identity)).transform;
					spawn.localScale = Vector3.one*LevelControl.instance.tileSize;
				}
				else if(currentChar == "x"){
					spawn = ((GameObject)Object.Instantiate(LevelControl.instance.dangerWallPrefab,spawnPosition,Quaternion.identity)).transform;
					spawn.localScale = Vector3.one*LevelControl.instance.tileSize;
				}
				else if(currentChar == "p"){
					spawn = ((GameObject)Object.Instantiate(LevelControl.instance.playerPrefab,spawnPosition,Quaternion.identity)).transform;
					CameraControl.followTarget = spawn;
				}
				else if(currentChar == "b"){
					// Buckets sit 3 units back on z and take the level's candyRequirement as their
					// goal.
					currentBucket = (BucketControl)((GameObject)Object.Instantiate(LevelControl.instance.bucketPrefab,spawnPosition+Vector3.forward*3f,Quaternion.Euler(0,-90,0))).GetComponent(typeof(BucketControl));
					currentBucket.goalCandies = candyRequirement;
				}else if(currentChar == "r"){
					Object.Instantiate(LevelControl.instance.rigidBlockPrefab,spawnPosition,Quaternion.identity);	
				}else if(currentChar == "R"){
					Object.Instantiate(LevelControl.instance.rigidHugeBlockPrefab,spawnPosition,Quaternion.identity);
				}else if(currentChar == "-" || currentChar == "+"){
					mObControl = (MovingObstacleControl)((GameObject)Object.Instantiate(LevelControl.instance.movingObstaclePrefab,spawnPosition,Quaternion.identity)).GetComponent(typeof(MovingObstacleControl));
					// vertical is set before the obstacle's Start runs, and Start reads it to
					// choose the axis.
					if(currentChar == "-")
						mObControl.vertical = false;
					else
						mObControl.vertical = true;
				}else if(currentChar == "g"){
					Object.Instantiate(LevelControl.instance.ghostPrefab,spawnPosition,Quaternion.identity);
				}
			}//j
		}//i
	}//function CreateMap

}//class Level
