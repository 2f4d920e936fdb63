/*
 * Keyboard controls for the cats: C clones the referenced cat, D spins every CatPositionChange
 * once, and holding F spins them every danceFrameModulo frames. OnGUI randomly flashes the help
 * text at a random spot.
 */
using UnityEngine;

public class Thing : MonoBehaviour {
	
	public CatPositionChange cat;
	
	public float chance = 0.1f;
	public float fontSize=0.1f;
	public int danceFrameModulo = 1;

	public string text = "Press C for Cats\nPress D for Dance";

	void Start () {
	
	}
	
	void Update () {
		if(Input.GetKeyDown(KeyCode.C)){
			cat.Copy();
		}
		if(Input.GetKeyDown(KeyCode.D)){
			foreach(CatPositionChange c in FindObjectsOfType<CatPositionChange>()){
				c.Rotate();
			}
		}
		
		if(Input.GetKey(KeyCode.F))
		if(Time.frameCount%danceFrameModulo==0)
		foreach(CatPositionChange c in FindObjectsOfType<CatPositionChange>()){
			c.Rotate();
		}
	}
	
	void OnGUI(){
		if(Random.value<chance){
			// Font size is a fraction of screen height: 1080 × 0.1 gives 108.
			GUI.skin.label.fontSize = (int)(Screen.height*fontSize);
			Vector2 s = GUI.skin.label.CalcSize(new GUIContent(text));
						
			// Random offsets keep the whole label on screen.
			Rect r = new Rect((Screen.width-s.x)*Random.value,(Screen.height-s.y)*Random.value,s.x,s.y);
			GUI.Label(r,text);
		}
	}
}
