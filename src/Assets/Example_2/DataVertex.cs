/*
 * Holds one sphere-mesh vertex: its rest position, the sample indices that move it, and a weight
 * for each. Each Update eases the current position back toward rest, pushes it outward by the
 * weighted samples, and, when the shared TWIRL flag is on, twists it about the up axis.
 */
using UnityEngine;

class DataVertex 
{
	public static bool TWIRL = false;

	public Vector3 _vertex; //local vertex
	public Vector3 _cVertex; //current vertex 
	
	public int[] _frequencies;
	public float[] _forces;
	
	GameObject _rotObject;
	
	public DataVertex(Vector3 v, int[] f, float[] f2){
		_vertex=_cVertex=v;
		
		_frequencies=f;
		
		_forces=f2;
		
		_rotObject=new GameObject("RotObject");
		_rotObject.transform.parent = Camera.main.transform; 
		_rotObject.transform.localRotation = Quaternion.identity; 
	}
	
	
	public void Update(float dt, float[] fData){
		//move the vertex.
		_cVertex = Vector3.Lerp(_cVertex, _vertex, dt*10f);
		
		
		for(int i=0; i<_frequencies.Length; i++){
			// Each term scales the rest vector; a sample of 0.5 with weight 0.1 adds 0.05 times
			// _vertex.
			_cVertex+=fData[_frequencies[i]]*_forces[i]*_vertex;
		}
		
		if(TWIRL){
			//amount we distort
			float d = _cVertex.magnitude-_vertex.magnitude;
			
			if(d>0){
				// The twist grows with the square of the outward push: d = 0.1 gives 3 degrees.
				Quaternion r = Quaternion.AngleAxis(d*d*300, Vector3.up);
				
				Vector3 dir = (Vector3.up*1.5f + Vector3.right*1.2f + Vector3.forward*0.8f).normalized;
				_rotObject.transform.Rotate(dir*dt*360f);
				_cVertex=r*_cVertex;
			}
		}
	}
	
	public Vector3 GetVertex(){
		return _cVertex; 
	}
}
