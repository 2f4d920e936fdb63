// The start, doing Unity's part: builds a scene, then runs a frame of 1/30 s a line of input, its letters the keys held.
using System;
using System.Linq;
using UnityEngine;

public static class Example {
	public static Thing Cats() {
		CatPositionChange cat = new GameObject("cat").AddComponent<CatPositionChange>();
		cat.fromX = -5;
		cat.toX = 5;
		Thing thing = new GameObject("Thing").AddComponent<Thing>();
		thing.cat = cat;
		return thing;
	}

	public static void Main(string[] args) {
		Cats();
		Func<string> show = delegate {
			return string.Join("; ", UnityEngine.Object.FindObjectsOfType<CatPositionChange>()
				.Select(c => c.name + " x " + c.transform.position.x + " rotation " + c.transform.eulerAngles));
		};
		string line;
		while ((line = Console.ReadLine()) != null) {
			Engine.Frame(1 / 30f, line);
			Console.WriteLine(Time.frameCount + ": " + show());
		}
	}
}
