using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// One class: the tests share the engine's statics and run one after another.
public class Tests {
	public Tests() {
		Engine.Clear();
	}

	static void Run(string keys, int frames) {
		for (int i = 0; i < frames; i++) Engine.Frame(1 / 30f, keys);
	}

	static CatPositionChange[] Cats() { return UnityEngine.Object.FindObjectsOfType<CatPositionChange>(); }

	[Fact]
	public void CatsWanderAndOnlyTheOriginalCopiesItself() {
		Thing thing = Example.Cats();
		thing.cat.moveChance = thing.cat.copyChance = 1;
		float x = float.NaN;
		for (int i = 0; i < 3; i++) {
			Run("", 1);
			Assert.NotEqual(x, x = thing.cat.transform.position.x);
			Assert.All(Cats(), c => Assert.InRange(c.transform.position.x, -5, 5));
		}
		Assert.Equal(new[] { "cat", "cat(Clone)", "cat(Clone)", "cat(Clone)" }, Cats().Select(c => c.name));
	}

	[Fact]
	public void KeysCopyTurnAndDanceTheCats() {
		Thing thing = Example.Cats();
		thing.danceFrameModulo = 2;
		thing.cat.rotateChance = thing.cat.copyChance = 0;
		Run("c", 2);
		Assert.Equal(2, Cats().Length);
		foreach (string keys in new[] { "d", "f", "f", "f", "f" }) {
			Quaternion[] turns = Cats().Select(c => c.transform.rotation).ToArray();
			Run(keys, 1);
			for (int i = 0; i < 2; i++) Assert.Equal(keys == "d" || Time.frameCount % 2 == 0, !Cats()[i].transform.rotation.Equals(turns[i]));
		}
	}

	[Fact]
	public void HelpTextFlashesInsideTheScreen() {
		Thing thing = Example.Cats();
		TextWriter console = Console.Out;
		StringWriter screen = new StringWriter();
		Console.SetOut(screen);
		thing.chance = 0;
		Run("", 1);
		Assert.Equal("", screen.ToString());
		thing.chance = 1;
		Run("", 1);
		Console.SetOut(console);
		Assert.EndsWith(" Press C for Cats / Press D for Dance\n", screen.ToString());
		float[] f = screen.ToString().Split(' ').Skip(1).Take(5).Select(float.Parse).ToArray();
		Assert.Equal((int)(Screen.height * thing.fontSize), f[4]);
		Assert.True(f[0] >= 0 && f[1] >= 0 && f[0] + f[2] <= Screen.width && f[1] + f[3] <= Screen.height);
	}
}
