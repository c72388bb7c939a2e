using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in keeps one scene for the whole process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests {
	// Screen pixels from the bottom left: the buttons of a 1920 x 1080 screen.
	static readonly Vector2 blue = new Vector2(100, 80), yellow = new Vector2(1800, 80), previous = new Vector2(100, 1040), next = new Vector2(1800, 1040);

	/// <summary>
	/// Replaces the held keys for the whole call, so a key left out counts as released; GetKeyDown
	/// compares with the keys of the frame before.
	/// </summary>
	static void Run(int frames, params KeyCode[] keys) {
		Engine.keys.Clear();
		Engine.keys.UnionWith(keys);
		for (int i = 0; i < frames; i++)
			Engine.Frame(1 / 60f);
	}

	// A touch for one frame; what a button set acts in the next.
	static void Tap(params Vector2[] points) {
		Engine.touches = points.Select(p => new Touch { position = p, phase = TouchPhase.Began }).ToArray();
		Run(1);
		Engine.touches = new Touch[0];
		Run(1);
	}

	// Two levels on the same map, the first as given.
	static void Play(string map, bool giantCandy = false, int candyRequirement = 2) {
		// Register replaces the builders on each call. cLevelIndex is static and outlives a Load,
		// so it is reset here, and the single frame runs Start on everything the scene built.
		Scenes.Register(new[] {
			new Level { name = "first", mapString = map, giantCandy = giantCandy, candyRequirement = candyRequirement, cameraDistance = 9 },
			new Level { name = "second", mapString = map },
		});
		LevelControl.cLevelIndex = 0;
		Engine.touches = new Touch[0];
		Engine.Load("game");
		Run(1);
	}

	static GameObject[] All(string name) => Engine.objects.Where(o => o.name == name).ToArray();
	static T Get<T>(string name) where T : Component => (T)All(name)[0].GetComponent(typeof(T));
	static void Near(Vector3 expected, Vector3 actual, float within = .05f) => Assert.True((expected - actual).magnitude < within, $"{actual} is not {expected}");

	[Fact]
	public void MenuDrawsTitleSpawnsCandyAndStarts() {
		Play("pb");
		Engine.Load("menu");
		// With spawnTime 0.5 s, 40 frames (0.67 s) hold one candy and 100 frames hold three. After
		// 190 frames (3.2 s) the first candy, with killTime 2 s, is gone.
		Run(40);
		Assert.Equal(new[] { "CANDY BLASTER", "Sam Verdant\nLee Tarrow\n", "START" }, Engine.gui);
		GameObject first = All("MenuCandy").Single();
		Run(60);
		Assert.Equal(3, All("MenuCandy").Length);
		Run(90);
		Assert.DoesNotContain(first, Engine.objects);
		Tap(new Vector2(960, 300));
		Assert.Equal("game", Application.loadedLevelName);
	}

	[Fact]
	public void LevelPutsEachCharacterAtItsTileAndWraps() {
		// Each character fills the tile at column c, row r, centred at (c + 0.5, -(r + 0.5)) with
		// tileSize 1. A '|' starts a new row, so '+' at column 0 of row 1 lands at (0.5, -1.5);
		// the bucket alone sits at z 3.
		Play("1xrR-|+gpb ");
		Near(new Vector3(.5f, -.5f, 0), All("Wall")[0].transform.position);
		Near(new Vector3(1.5f, -.5f, 0), All("DangerWall")[0].transform.position);
		Near(new Vector3(2.5f, -.5f, 0), All("RigidBlock")[0].transform.position);
		Near(new Vector3(3.5f, -.5f, 0), All("HugeRigidBlock")[0].transform.position);
		Near(new Vector3(.5f, -1.5f, 0), All("MovingObstacle")[0].transform.position);
		Near(new Vector3(4.5f, -.5f, 0), All("MovingObstacle")[1].transform.position);
		Near(new Vector3(1.5f, -1.5f, 0), All("Ghost")[0].transform.position);
		Near(new Vector3(2.5f, -1.5f, 0), All("Player")[0].transform.position);
		Near(new Vector3(3.5f, -1.5f, 3), All("Bucket")[0].transform.position);
		Assert.Equal(2, Get<BucketControl>("Bucket").goalCandies);
		Assert.Equal(9, CameraControl.zoomDistance);

		// With two levels the index wraps: -1 picks the last level and 2 picks the first.
		LevelControl.cLevelIndex = -1;
		Engine.Load("game");
		Run(1);
		Assert.Equal("second", LevelControl.cLevel.name);
		LevelControl.cLevelIndex = 2;
		Engine.Load("game");
		Run(1);
		Assert.Equal("first", LevelControl.cLevel.name);
	}

	// Holds the keys for a second; each candy must appear at the nozzle. Gives the number fired.
	static int Stream(int nozzle, params KeyCode[] keys) {
		// Each frame's new candies are checked against the nozzle in the frame they appear. Sixty
		// frames make one second, and 8 to 11 candies bracket the ten that the 0.1 s shootTime
		// gives.
		for (int i = 0; i < 60; i++) {
			GameObject[] before = All("Candy");
			Run(1, keys);
			foreach (GameObject candy in All("Candy").Except(before))
				Near(CandyBlaster.instance.spawnPoints[nozzle].position, candy.transform.position, .001f);
		}
		return All("Candy").Length;
	}

	[Fact]
	public void HeldKeysFireFromTheirOwnNozzleOneKeyAtATime() {
		Play("p");
		Assert.InRange(Stream(0, KeyCode.Q), 8, 11);
		Play("p");
		Assert.InRange(Stream(1, KeyCode.P), 8, 11);
		Play("p");
		// Q is held alone for one frame first, then Q and P together; the candies still come from
		// nozzle 0 only.
		Run(1, KeyCode.Q);
		Assert.InRange(Stream(0, KeyCode.Q, KeyCode.P), 8, 11);
	}

	[Fact]
	public void GiantCandyFiresOnceAPress() {
		Play("p", giantCandy: true);
		// Half a second of P held yields one giant candy; a frame without P and then a new press
		// give the second.
		Run(30, KeyCode.P);
		Assert.Single(All("Candy"));
		Run(1);
		Run(1, KeyCode.P);
		Assert.Equal(2, All("Candy").Length);
	}

	[Fact]
	public void ButtonsFireAndRecoilPushesAway() {
		Play("p");
		Tap(blue);
		Near(CandyBlaster.instance.spawnPoints[0].position, All("Candy").Single().transform.position, .001f);
		Run(1);
		// The shot from the left nozzle leaves the player moving in +x, and one from the right
		// nozzle then lowers that speed.
		float pushed = CandyBlaster.instance.rigidbody.velocity.x;
		Assert.True(pushed > 0);
		Tap(yellow);
		Assert.Equal(2, All("Candy").Length);
		Run(1);
		Assert.True(CandyBlaster.instance.rigidbody.velocity.x < pushed);
	}

	[Fact]
	public void SpinEasesToTargetSpeed() {
		Play("pb");
		Assert.InRange(CandyBlaster.instance.rigidbody.angularVelocity.z, .01f, .1f);
		Run(300);
		Assert.Equal(2, CandyBlaster.instance.rigidbody.angularVelocity.z, .01f);
	}

	[Fact]
	public void CandyPopsAfterASecondUnlessABucketTakesIt() {
		Play("p");
		Tap(blue);
		GameObject candy = All("Candy").Single();
		Run(58);
		Assert.Contains(candy, Engine.objects);
		Run(4);
		Assert.DoesNotContain(candy, Engine.objects);
		Assert.Single(All("Pop"));
	}

	[Fact]
	public void FirstBucketNotFullTakesCandyAndCountsItAtOnce() {
		Play("bpb", candyRequirement: 1);
		// grabRadius 5 puts both buckets, at x 0.5 and 2.5, within reach of both shots. With
		// candyRequirement 1 a bucket is full after one candy, so each ends with one, and the
		// taken candies are gone in 61 frames without a Pop.
		BucketControl.allBuckets.ForEach(b => b.grabRadius = 5);
		Tap(blue, yellow);
		Run(1);
		Assert.Equal(new[] { 1, 1 }, All("Bucket").Select(b => ((BucketControl)b.GetComponent(typeof(BucketControl))).candies));
		Run(61);
		Assert.Empty(All("Candy"));
		Assert.Empty(All("Pop"));
	}

	[Fact]
	public void GiantCandyIsBiggerAndHeavier() {
		Play("p", giantCandy: true);
		Tap(blue);
		Run(1);
		var candy = All("Candy").Single().transform;
		Assert.InRange(candy.localScale.x, .3f, .5f);
		Assert.Equal(5, candy.rigidbody.mass);
		Play("p");
		Tap(blue);
		Run(1);
		Assert.InRange(All("Candy").Single().transform.localScale.x, .1f, .2f);
	}

	[Fact]
	public void BucketColourFollowsCandiesWhichDrainAfterAGracePeriod() {
		Play("pb", candyRequirement: 4);
		var bucket = Get<BucketControl>("Bucket");
		// 2 of 4 candies colour the bucket halfway from emptyColor to filledColor: (0.5, 0.5, 0.5)
		// + ((1, 0.5, 0) - (0.5, 0.5, 0.5)) * 0.5 = (0.75, 0.5, 0.25). The count holds for 85
		// frames, is 1 at frame 104 and 0 at frame 125.
		bucket.candies = 2;
		Run(85);
		Assert.Equal(2, bucket.candies);
		Assert.Equal(new Color(.75f, .5f, .25f).ToString(), bucket.bucketRenderer.material.color.ToString());
		Run(19);
		Assert.Equal(1, bucket.candies);
		Run(21);
		Assert.Equal(0, bucket.candies);

		bucket.candies = 4;
		Run(2);
		Assert.Empty(BucketControl.allBuckets);
		Assert.Equal(bucket.doneColor.ToString(), bucket.bucketRenderer.material.color.ToString());
	}

	[Fact]
	public void FullBucketsWinAndTheNextLevelFollows() {
		Play("pb");
		// goalCandies is 2, so this count fills the only bucket. VICTORY shows within two frames,
		// and 245 frames later the second level is loaded.
		Get<BucketControl>("Bucket").candies = 2;
		Run(2);
		Assert.Contains("VICTORY", Engine.gui);
		Run(245);
		Assert.Equal("second", LevelControl.cLevel.name);
	}

	[Fact]
	public void LosingReloadsTheSameLevelLaterOrAtRestart() {
		Play("pb");
		CandyBlaster.dead = true;
		Run(2);
		Assert.Contains("YOU LOSE", Engine.gui);
		Run(245);
		Assert.Equal("first", LevelControl.cLevel.name);
		Assert.True(CandyBlaster.instance != null);
		CandyBlaster.dead = true;
		Run(2);
		Tap(blue);
		Run(1);
		Assert.True(CandyBlaster.instance != null);
	}

	[Fact]
	public void ButtonsAndKeysChangeTheLevel() {
		Play("pb");
		Tap(next);
		Assert.Equal(1, LevelControl.cLevelIndex);
		Engine.touches = new[] { new Touch { position = previous, phase = TouchPhase.Began } };
		Run(1);
		Engine.touches[0].phase = TouchPhase.Stationary;
		Run(3);
		Engine.touches = new Touch[0];
		Assert.Equal(0, LevelControl.cLevelIndex);
		Run(1, KeyCode.Period);
		Run(1);
		Assert.Equal(1, LevelControl.cLevelIndex);
		Run(1, KeyCode.Comma);
		Run(1);
		Assert.Equal(0, LevelControl.cLevelIndex);
	}

	[Fact]
	public void OnlyLayerTenKills() {
		// The block in "p1" is a layer 0 wall and the one in "px" is a layer 10 danger wall.
		// Moving 3 units a second for 20 frames carries the player 1 unit, into the block at x
		// 1.5.
		Play("p1");
		CandyBlaster.instance.rigidbody.velocity = new Vector3(3, 0, 0);
		Run(20);
		Assert.True(CandyBlaster.instance != null);
		Play("px");
		CandyBlaster.instance.rigidbody.velocity = new Vector3(3, 0, 0);
		Run(20);
		Assert.True(CandyBlaster.instance == null);
		Assert.Single(All("Explosion"));
	}

	[Fact]
	public void GhostChasesSlowlyAtFirstThenKills() {
		Play("pb  g");
		Run(60);
		// The ghost starts at x 4.5 and covers less than half a unit in the first second.
		Assert.InRange(All("Ghost")[0].transform.position.x, 4f, 4.45f);
		Run(240);
		Assert.True(CandyBlaster.instance == null);
	}

	[Fact]
	public void MovingObstaclesTurnBeforeWalls() {
		// The '-' at (1.5, -0.5) runs along x between walls at x 0.5 and 4.5 and turns at 1.5 and
		// 3.5, a tile short of each wall. The '+' at (0.5, -1.5) runs along y between walls at y
		// -0.5 and -3.5 and turns at -1.5 and -2.5.
		Play("1-  1|+    |     |1 bp1");
		Transform across = All("MovingObstacle").First(o => o.transform.position.y > -1).transform;
		Transform down = All("MovingObstacle").First(o => o.transform.position.y < -1).transform;
		float left = 9, right = -9, top = -9, bottom = 9;
		for (int i = 0; i < 200; i++) {
			Run(1);
			Assert.Equal(-.5f, across.position.y);
			Assert.Equal(.5f, down.position.x);
			left = Mathf.Min(left, across.position.x);
			right = System.Math.Max(right, across.position.x);
			bottom = Mathf.Min(bottom, down.position.y);
			top = System.Math.Max(top, down.position.y);
		}
		Assert.InRange(left, 1.49f, 1.6f);
		Assert.InRange(right, 3.4f, 3.51f);
		Assert.InRange(bottom, -2.51f, -2.4f);
		Assert.InRange(top, -1.6f, -1.49f);
	}

	[Fact]
	public void CameraFollowsThePlayerAtZoomDistance() {
		Play("  b|  p");
		Run(150);
		// The player starts at (2.5, -1.5), and the camera's z of -9 comes from cameraDistance 9.
		Near(new Vector3(2.5f, -1.5f, -9), All("Camera")[0].transform.position);
	}

	[Fact]
	public void EffectsRemoveThemselvesAfterKillTime() {
		Play("p");
		CandyBlaster.dead = true;
		Run(58);
		Assert.Single(All("Explosion"));
		Run(5);
		Assert.Empty(All("Explosion"));
	}

	[Fact]
	public void TouchManagerKeepsOneRecordAFingerUntilItEnds() {
		Play("pb");
		Engine.touches = new[] { new Touch { fingerId = 3, position = new Vector2(500, 500) }, new Touch { fingerId = 4, position = new Vector2(600, 600) } };
		Run(1);
		Engine.touches = Engine.touches.Select(t => { t.phase = TouchPhase.Stationary; return t; }).ToArray();
		Run(30);
		Assert.Equal(new[] { 3, 4 }, TouchManager.allFingers.Select(f => f.targetFingerID));
		Assert.Equal(500, TouchManager.allFingers[0].startPosition.x);
		Assert.Equal(.5f, TouchManager.allFingers[0].holdTime, .01f);
		// An id that no touch has gives a default Touch, with fingerId 0.
		Assert.Equal(4, TouchManager.TouchFromID(4).fingerId);
		Assert.Equal(0, TouchManager.TouchFromID(7).fingerId);
		Engine.touches[0].phase = TouchPhase.Ended;
		Engine.touches[1].phase = TouchPhase.Canceled;
		Run(1);
		Assert.Empty(TouchManager.allFingers);
	}
}
