/*
 * Holds the prefabs and tile size used by Level.CreateMap and picks which level to build when the
 * scene starts. cLevelIndex is static, so it survives scene reloads; other scripts change it and
 * then reload.
 */
using UnityEngine;

[System.Serializable]
public class LevelControl : MonoBehaviour {
	public GameObject basicWallPrefab;
	public GameObject dangerWallPrefab;
	public GameObject rigidBlockPrefab;
	public GameObject rigidHugeBlockPrefab;
	public GameObject movingObstaclePrefab;
	public GameObject ghostPrefab;
	public GameObject playerPrefab;
	public GameObject bucketPrefab;
	public float tileSize;
	public Level[] levels;

	[System.NonSerialized]
	public static Level cLevel;
	[System.NonSerialized]
	public static LevelControl instance;
	[System.NonSerialized]
	public static int cLevelIndex;

	public virtual void Start () {
		instance = this;
		// Wraps out-of-range indices: with 3 levels, 3 becomes 0 and -1 becomes 2.
		if(cLevelIndex >= levels.Length)
			cLevelIndex = 0;
		if(cLevelIndex < 0)
			cLevelIndex = levels.Length-1;
		cLevel = levels[cLevelIndex];
	
		cLevel.CreateMap();
	}//function Start

}//class LevelControl
