/*
 * Orbits this object about the world z axis by sample 120 each frame, then stamps a brush at its
 * position, sized from the largest of three samples clamped to 0–20.
 */
using UnityEngine;

public class DrawingObject : MonoBehaviour {
	
	private const float ROT_SPEED = 0.35f; 
	
	
	public Example2Manager _manager; 
	
	// Update is called once per frame
	void Update () {
		Quaternion r = Quaternion.AngleAxis(_manager._freqData[120]*ROT_SPEED, Vector3.forward);
		
		transform.position = r*transform.position;
		
		_manager.Draw(transform.position, Mathf.Clamp(_manager.GetMaxFreq(new int[]{40, 160, 201}),0f,20f)*0.15f);
	}
}
