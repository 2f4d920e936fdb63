/*
 * Xunit tests that build each example scene, drive it with Engine frames of 1/30 s under a string
 * of held keys, and check the positions, rotations, clones, material values and printed labels the
 * scripts leave. The constructor wipes the engine's statics and turns DataVertex.TWIRL off, so
 * each test starts from an empty scene. Run holds the same keys for every frame it runs, so a key
 * counts as pressed only on the first of them.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// One class: the tests share the engine's statics and run one after another.
public class Tests {
	public Tests() {
		Engine.Clear();
		DataVertex.TWIRL = false;
	}

	static void Run(string keys, int frames) {
		for (int i = 0; i < frames; i++) Engine.Frame(1 / 30f, keys);
	}

	static CatPositionChange[] Cats() { return UnityEngine.Object.FindObjectsOfType<CatPositionChange>(); }

	/// <summary>
	/// A square wave of ±0.8 flipping every 50 samples at 44100 Hz; 0.5 s gives 22050 samples, used
	/// up by 15 frames of 1/30 s.
	/// </summary>
	static AudioClip Tone(float seconds) {
		AudioClip clip = new AudioClip { samples = new float[(int)(seconds * 44100)], frequency = 44100 };
		for (int i = 0; i < clip.samples.Length; i++) clip.samples[i] = i / 50 % 2 == 0 ? 0.8f : -0.8f;
		return clip;
	}

	static Vector3[] Vertices(SeapunkManager m) { return m._sphere.GetComponent<MeshFilter>().mesh.vertices; }

	[Fact]
	public void CatsWanderAndOnlyTheOriginalCopiesItself() {
		Thing thing = Example.Cats();
		thing.cat.moveChance = thing.cat.copyChance = 1;
		// NaN matches no position, so the first comparison passes whatever x the cat takes.
		float x = float.NaN;
		for (int i = 0; i < 3; i++) {
			Run("", 1);
			Assert.NotEqual(x, x = thing.cat.transform.position.x);
			Assert.All(Cats(), c => Assert.InRange(c.transform.position.x, -5, 5));
		}
		// Clones inherit copyChance 1 through the shallow copy, so four cats after three frames
		// means one copy a frame, by the original alone.
		Assert.Equal(new[] { "cat", "cat(Clone)", "cat(Clone)", "cat(Clone)" }, Cats().Select(c => c.name));
	}

	[Fact]
	public void KeysCopyTurnAndDanceTheCats() {
		Thing thing = Example.Cats();
		thing.danceFrameModulo = 2;
		thing.cat.rotateChance = thing.cat.copyChance = 0;
		// C is held two frames but only its first press copies, leaving two cats.
		Run("c", 2);
		Assert.Equal(2, Cats().Length);
		foreach (string keys in new[] { "d", "f", "f", "f", "f" }) {
			Quaternion[] turns = Cats().Select(c => c.transform.rotation).ToArray();
			Run(keys, 1);
			// The d frame, frame 3, turns both cats; the f frames 4 to 7 turn them only on even
			// counts, 4 and 6, with danceFrameModulo 2.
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
		// Skips the word label and reads x, y, width, height and font size.
		float[] f = screen.ToString().Split(' ').Skip(1).Take(5).Select(float.Parse).ToArray();
		Assert.Equal((int)(Screen.height * thing.fontSize), f[4]);
		Assert.True(f[0] >= 0 && f[1] >= 0 && f[0] + f[2] <= Screen.width && f[1] + f[3] <= Screen.height);
	}

	[Fact]
	public void DrawingPlaysOnPAndFollowsTheSound() {
		Example2Manager m = Example.Drawing(Tone(0.5f))._manager;
		Run("", 2);
		Assert.False(m.audio.isPlaying);
		Assert.Equal(0, m._meshMaterial.GetFloat("_HueShift") + m._meshMaterial.GetFloat("_Size"));
		Run("p", 3);
		Assert.True(m.GetComponent<ColorCorrectionCurves>().redChannel.keys[0].value > 1);
		Assert.True(m._meshMaterial.GetFloat("_Size") > 1);
		Run("", 15);
		Assert.False(m.audio.isPlaying);
		Run("p", 1);
		Assert.True(m.audio.isPlaying);
	}

	[Fact]
	public void BrushTurnsAboutZAndDrawsAtItsPlace() {
		DrawingObject d = Example.Drawing(Tone(1));
		Run("p", 4);
		Vector3 p = d.transform.position, drawn = d._manager._drawMaterial.GetVector("_Pos");
		Assert.Equal(1, p.magnitude, 4);
		Assert.True(p.y > 0.3f);
		// The draw position is half the brush position, wrapped by % 1, plus 0.5; x = 0.6 gives
		// 0.8.
		Assert.Equal(p.x / 2 % 1 + 0.5f, drawn.x, 5);
		Assert.Equal(p.y / 2 % 1 + 0.5f, drawn.y, 5);
		Assert.True(d._manager._drawMaterial.GetFloat("_Size") > 1);
	}

	[Fact]
	public void SeapunkFollowsTheSoundAndEasesBack() {
		SeapunkManager m = Example.Seapunk(Tone(1));
		Run("", 10);
		Assert.True(Vertices(m).Max(v => v.magnitude) > 0.6f);
		Assert.Equal(1.2f + 5 * 0.64f, m._skybox.GetFloat("_Sat"), 4);
		Assert.True(m.camera.fieldOfView > 60 && m.GetComponent<Vignetting>().chromaticAberration > 3);
		// in silence they ease to 0.05 and 1.2
		Transform diamond = m._diamondHolder.GetComponentsInChildren<Transform>()[1];
		Assert.True(diamond.localScale.x > 0.1f && diamond.localPosition.magnitude > 1.5f);
		Run("", 50);
		Assert.Equal(0.5f, Vertices(m).Max(v => v.magnitude), 4);
	}

	[Fact]
	public void TwirlTogglesOnTAndTwistsThePushedVertices() {
		SeapunkManager m = Example.Seapunk(Tone(1));
		Run("", 4);
		Vector3[] plain = Vertices(m);
		// Clear leaves TWIRL as it is, still off here, so the vertices above are the untwisted
		// baseline.
		Engine.Clear();
		m = Example.Seapunk(Tone(1));
		Run("t", 4);
		Assert.True(DataVertex.TWIRL);
		Assert.NotEqual(plain, Vertices(m));
		Run("", 1);
		Run("t", 1);
		Assert.False(DataVertex.TWIRL);
	}
}
