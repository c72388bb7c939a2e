// Console host: starts at the menu and reads commands from standard input, one a line: the keys held
// (Q, P, Period, Comma), optionally a touch held at x,y in screen pixels from the bottom left, and a
// number of frames of 1/60 s, 1 if none. After each line it prints what the game shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

Scenes.Register(Scenes.Read(args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "levels.txt")));
Engine.Load("menu");
int frame = 0, finger = 0;
Touch? lastTouch = null;
string line;
while ((line = Console.ReadLine()) != null) {
	int frames = 1;
	Touch? touch = null;
	Engine.keys.Clear();
	foreach (string word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries)) {
		if (int.TryParse(word, out int n))
			frames = n;
		else if (word.Contains(',')) {
			float[] xy = word.Split(',').Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
			touch = new Touch { fingerId = ++finger, position = new Vector2(xy[0], xy[1]) };
		} else if (Enum.TryParse(word, true, out KeyCode key))
			Engine.keys.Add(key);
		else
			Console.WriteLine("unknown: " + word);
	}
	for (int i = 0; i < frames; i++) {
		// The touch of the line before ends in the first frame of this one.
		var touches = new List<Touch>();
		if (i == 0 && lastTouch != null)
			touches.Add(Phase(lastTouch.Value, TouchPhase.Ended));
		if (touch != null)
			touches.Add(Phase(touch.Value, i == 0 ? TouchPhase.Began : TouchPhase.Stationary));
		Engine.touches = touches.ToArray();
		Engine.Frame(1 / 60f);
		frame++;
	}
	lastTouch = touch;

	bool game = Application.loadedLevelName == "game";
	Console.WriteLine($"{Application.loadedLevelName} frame {frame}" + (game ? $" level {LevelControl.cLevelIndex} {LevelControl.cLevel?.name}" : ""));
	Console.WriteLine("  gui: " + string.Join(" | ", Engine.gui.Select(text => text.Trim().Replace("\n", ", "))));
	foreach (GameObject o in Engine.objects.Where(o => o.GetComponent(typeof(MonoBehaviour)) != null)) {
		var bucket = (BucketControl)o.GetComponent(typeof(BucketControl));
		Console.WriteLine($"  {o.name} {o.transform.position}" + (bucket != null ? $" {bucket.candies}/{bucket.goalCandies} {bucket.bucketRenderer.material.color}" : ""));
	}
	if (game) {
		Console.WriteLine(CandyBlaster.instance != null ? "  player alive" : "  player gone");
		foreach (Finger f in TouchManager.allFingers ?? new List<Finger>())
			Console.WriteLine($"  finger {f.targetFingerID} held {f.holdTime.ToString("F2", CultureInfo.InvariantCulture)} s");
	}
}

static Touch Phase(Touch touch, TouchPhase phase) {
	touch.phase = phase;
	return touch;
}
