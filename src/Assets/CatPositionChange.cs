/*
 * Moves this object to a random x between fromX and toX at start and, by per-frame chance, again
 * later, spins it to a random orientation, and can clone it.
 */
using UnityEngine;

public class CatPositionChange : MonoBehaviour {
	
	public float fromX;
	public float toX;
	
	public float moveChance = 0.01f;
	public float rotateChance = 0.005f;
	public float copyChance = 0.001f;

	void Start () {
		
		ChoosePos(); 
	}
	
	void Update () {
		
		if(Random.value<moveChance){
			ChoosePos();
		}
		// Instantiate names clones "cat(Clone)", so only the object named exactly "cat" spawns
		// copies and clones never multiply further.
		if(name.Equals("cat")) if(Random.value<copyChance){
			Copy();
		}
		if(Random.value<rotateChance){
			Rotate();
		}
	}
	
	public void Rotate(){
		transform.rotation = Quaternion.Euler(Random.Range(0f,360f),Random.Range(0f,360f),Random.Range(0f,360f));
	}
	public void Copy(){
		Instantiate(gameObject);
	}
	
	void ChoosePos(){
		Vector3 p = transform.position;
		
		p.x=Random.Range(fromX,toX);
		
		transform.position = p;
	}
}
