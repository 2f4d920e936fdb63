// Stand-ins for two image effects of Unity's Standard Assets, not the real ones: they hold the values
// that the scripts set; the pixel work is not done.
using UnityEngine;

public class ColorCorrectionCurves : MonoBehaviour {
	public AnimationCurve redChannel = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
	/// <summary>
	/// Empty here; in Standard Assets this rebuilds the effect's ramp textures from the curves.
	/// </summary>
	public void UpdateParameters() {}
}

public class Vignetting : MonoBehaviour {
	public float chromaticAberration;
}
