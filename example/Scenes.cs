// The host's part: the "menu" and "game" scenes and their prefabs, built in code as the scene files would
// hold them, and the levels read from a file. Art is left blank.
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Scenes {
	/// <summary>
	/// Stores one builder per scene name. Engine.Load runs the builder, so every load makes new
	/// prefabs and objects, while the levels array is captured once and shared by every game load.
	/// </summary>
	public static void Register(Level[] levels) {
		Engine.scenes["menu"] = () => {
			var menu = new GameObject("Menu").AddComponent<MenuControl>();
			menu.titleStyle = new GUIStyle();
			menu.creditStyle = new GUIStyle();
			menu.spawnTime = .5f;
			// The prefab's Rigidbody holds a downward velocity of 3 units a second, which each
			// clone copies.
			menu.candyPrefab = Effect("MenuCandy", 2f);
			menu.candyPrefab.AddComponent<Rigidbody>().velocity = new Vector3(0, -3, 0);
		};
		Engine.scenes["game"] = () => {
			new GameObject("Camera").AddComponent<CameraControl>().moveSmooth = 5;
			var game = new GameObject("Game");
			game.AddComponent<RoundControl>().endingStyle = new GUIStyle();
			game.AddComponent<TouchManager>();
			var level = game.AddComponent<LevelControl>();
			level.tileSize = 1;
			level.levels = levels;
			// Size is the side of the collider's axis-aligned box. The tests show a layer 10 block
			// killing the player and a layer 0 block not.
			level.basicWallPrefab = Block("Wall", 0, 1);
			level.dangerWallPrefab = Block("DangerWall", 10, 1);
			level.rigidBlockPrefab = Block("RigidBlock", 0, 1);
			level.rigidBlockPrefab.AddComponent<Rigidbody>();
			level.rigidHugeBlockPrefab = Block("HugeRigidBlock", 0, 2);
			level.rigidHugeBlockPrefab.AddComponent<Rigidbody>();
			level.movingObstaclePrefab = Block("MovingObstacle", 10, 1);
			level.movingObstaclePrefab.AddComponent<MovingObstacleControl>().moveSpeed = 2;
			var ghost = Prefab("Ghost", 0, 1).AddComponent<GhostControl>();
			ghost.moveSpeed = 20;
			ghost.moveDamping = .95f;
			level.ghostPrefab = ghost.gameObject;

			var bucket = Prefab("Bucket", 0, 1).AddComponent<BucketControl>();
			// Renderer.Copy gives each clone's Renderer its own Material, so colouring one bucket
			// leaves the prefab and the other buckets as they are.
			bucket.bucketRenderer = bucket.gameObject.AddComponent<Renderer>();
			bucket.emptyColor = new Color(.5f, .5f, .5f);
			bucket.filledColor = new Color(1, .5f, 0);
			bucket.doneColor = new Color(0, 1, 0);
			bucket.grabRadius = .8f;
			level.bucketPrefab = bucket.gameObject;

			var player = Block("Player", 8, .8f);
			player.AddComponent<Rigidbody>();
			var blaster = player.AddComponent<CandyBlaster>();
			blaster.targetSpeed = 2;
			blaster.angularAccelSpeed = 2;
			blaster.shootTime = .1f;
			blaster.candyForce = 600;
			blaster.moveForce = 200;
			blaster.giantMoveForce = 30;
			// The two nozzles sit 0.6 left and right of the player's centre as its children, so
			// they follow its position and rotation. The tests expect Q to fire from nozzle 0 and
			// P from nozzle 1.
			blaster.spawnPoints = new[] { -.6f, .6f }.Select(x => {
				Transform spawn = Prefab("SpawnPoint", 0, 1).transform;
				spawn.parent = player.transform;
				spawn.localPosition = new Vector3(x, 0, 0);
				return spawn;
			}).ToArray();
			var candy = Block("Candy", 0, 1);
			candy.AddComponent<Rigidbody>();
			var candyControl = candy.AddComponent<CandyControl>();
			candyControl.popEffect = Effect("Pop", .5f);
			// In the stub's straight-line curve this rises from 0 to 1 at time 0.5 and falls back
			// to 0 at time 1; time 0.25 gives 0.5.
			candyControl.grabCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(.5f, 1), new Keyframe(1, 0));
			blaster.candyPrefabs = new[] { candy };
			blaster.deathEffect = Effect("Explosion", 1);
			blaster.blueButtonStyle = new GUIStyle();
			blaster.yellowButtonStyle = new GUIStyle();
			level.playerPrefab = player;
		};
	}

	// One level a line: name;candyRequirement;cameraDistance;giantCandy;mapString
	public static Level[] Read(string path) =>
		File.ReadAllLines(path).Where(line => line.Trim() != "").Select(line => line.Split(';')).Select(f => new Level {
			name = f[0],
			candyRequirement = int.Parse(f[1]),
			cameraDistance = float.Parse(f[2], CultureInfo.InvariantCulture),
			giantCandy = bool.Parse(f[3]),
			mapString = f[4],
		}).ToArray();

	/// <summary>
	/// Every prefab is built here and taken out of the scene, so it gets no frame calls, collisions
	/// or ray hits until it is cloned. Objects made with Prefab alone, such as Ghost, Bucket and
	/// SpawnPoint, get no Collider and so are not boxes to Physics.
	/// </summary>
	static GameObject Prefab(string name, int layer, float size) {
		GameObject go = Engine.Prefab(new GameObject(name));
		go.layer = layer;
		go.transform.localScale = Vector3.one * size;
		return go;
	}

	static GameObject Block(string name, int layer, float size) {
		GameObject go = Prefab(name, layer, size);
		go.AddComponent<Collider>();
		return go;
	}

	static GameObject Effect(string name, float killTime) {
		GameObject go = Prefab(name, 0, 1);
		go.AddComponent<ParticleKiller>().killTime = killTime;
		return go;
	}
}
