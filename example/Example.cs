// The start, doing Unity's part: builds a scene, then runs a frame of 1/30 s a line of input, its letters the keys held.
using System;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Example {
	/// <summary>
	/// Builds the cat scene, a CatPositionChange ranging over x from -5 to 5 and a Thing that holds
	/// it; the caller gets the Thing so it can reach the cat and its chances.
	/// </summary>
	public static Thing Cats() {
		CatPositionChange cat = new GameObject("cat").AddComponent<CatPositionChange>();
		cat.fromX = -5;
		cat.toX = 5;
		Thing thing = new GameObject("Thing").AddComponent<Thing>();
		thing.cat = cat;
		return thing;
	}

	/// <summary>
	/// Shared by the drawing and seapunk scenes; with a null clip, Play leaves the source silent.
	/// </summary>
	static GameObject MainCamera(AudioClip clip) {
		GameObject camera = new GameObject("Main Camera");
		camera.AddComponent<Camera>();
		camera.AddComponent<AudioSource>().clip = clip;
		return camera;
	}

	public static DrawingObject Drawing(AudioClip clip) {
		GameObject camera = MainCamera(clip);
		camera.AddComponent<ColorCorrectionCurves>();
		Example2Manager manager = camera.AddComponent<Example2Manager>();
		// Fresh materials let the show line and the tests read back what the manager sets; an
		// unset float reads as 0.
		manager._clearMaterial = new Material();
		manager._drawMaterial = new Material();
		manager._pushMaterial = new Material();
		manager._meshMaterial = new Material();
		DrawingObject drawing = new GameObject("DrawingObject").AddComponent<DrawingObject>();
		drawing.transform.position = Vector3.right;
		drawing._manager = manager;
		return drawing;
	}

	public static SeapunkManager Seapunk(AudioClip clip) {
		GameObject camera = MainCamera(clip);
		// The show line reads this parent's y angle, so the camera must sit under the pivot.
		camera.transform.parent = new GameObject("Pivot").transform;
		camera.AddComponent<Vignetting>();
		// the placeholder for Unity's built-in sphere
		Vector3[] vertices = new Vector3[360];
		// 360 points in 15 rows of 24: pitch steps by 12 from -84 to 84, yaw by 15 from 0 to 345,
		// radius 0.5; i = 25 gives pitch -72, yaw 15.
		for (int i = 0; i < vertices.Length; i++) vertices[i] = Quaternion.Euler(i / 24 * 12 - 84, i % 24 * 15, 0) * Vector3.forward * 0.5f;
		GameObject sphere = new GameObject("Sphere");
		sphere.AddComponent<MeshFilter>().mesh = new Mesh { vertices = vertices };
		GameObject holder = new GameObject("Diamonds");
		for (int i = 0; i < 8; i++) {
			Transform diamond = new GameObject("Diamond").transform;
			diamond.parent = holder.transform;
			diamond.localPosition = Quaternion.AngleAxis(i * 45, Vector3.forward) * Vector3.right * 1.2f;
		}
		SeapunkManager manager = camera.AddComponent<SeapunkManager>();
		manager._skybox = new Material();
		manager._sphere = sphere;
		manager._diamondHolder = holder;
		// Seapunk starts its sound at once; the drawing scene makes no Play call here.
		manager.audio.Play();
		return manager;
	}

	// 16-bit PCM, mono or its first channel
	static AudioClip Wav(string path) {
		byte[] b = File.ReadAllBytes(path);
		int channels = BitConverter.ToInt16(b, 22), at = 12;
		while (Encoding.ASCII.GetString(b, at, 4) != "data") at += 8 + BitConverter.ToInt32(b, at + 4);
		float[] samples = new float[(b.Length - at - 8) / 2 / channels];
		// One 16-bit sample per frame, stepping 2 × channels bytes, scaled by 1/32768 into -1 to
		// just under 1.
		for (int i = 0; i < samples.Length; i++) samples[i] = BitConverter.ToInt16(b, at + 8 + i * 2 * channels) / 32768f;
		return new AudioClip { samples = samples, frequency = BitConverter.ToInt32(b, 24) };
	}

	public static void Main(string[] args) {
		// args[0] picks the scene: cats, drawing, or anything else for seapunk; an optional
		// args[1] names the WAV file.
		AudioClip clip = args.Length > 1 ? Wav(args[1]) : null;
		Func<string> show;
		if (args[0] == "cats") {
			Cats();
			show = delegate {
				return string.Join("; ", UnityEngine.Object.FindObjectsOfType<CatPositionChange>()
					.Select(c => c.name + " x " + c.transform.position.x + " rotation " + c.transform.eulerAngles));
			};
		} else if (args[0] == "drawing") {
			DrawingObject d = Drawing(clip);
			Example2Manager m = d._manager;
			show = delegate {
				return (m.audio.isPlaying ? "playing" : "silent") + " red " + m.GetComponent<ColorCorrectionCurves>().redChannel.keys[0].value
					+ " hue " + m._meshMaterial.GetFloat("_HueShift") + " size " + m._meshMaterial.GetFloat("_Size")
					+ " brush " + m._drawMaterial.GetFloat("_Size") + " at " + d.transform.position;
			};
		} else {
			SeapunkManager m = Seapunk(clip);
			show = delegate {
				// How far the farthest vertex stands out past the sphere's radius of 0.5.
				return "out " + (m._sphere.GetComponent<MeshFilter>().mesh.vertices.Max(v => v.magnitude) - 0.5f)
					+ " hue " + m._skybox.GetFloat("_HueShift") + " sat " + m._skybox.GetFloat("_Sat")
					+ " view " + m.camera.fieldOfView + " turn " + m.transform.parent.eulerAngles.y
					+ " aberration " + m.GetComponent<Vignetting>().chromaticAberration
					+ " diamond " + m._diamondHolder.GetComponentsInChildren<Transform>()[1].localScale.x;
			};
		}
		string line;
		// Each line, until input ends, is one frame, its letters the keys held.
		while ((line = Console.ReadLine()) != null) {
			Engine.Frame(1 / 30f, line);
			Console.WriteLine(Time.frameCount + ": " + show());
		}
	}
}
