/*
 * Audio-reactive scene driver. Start ties each sphere-mesh vertex to the samples whose
 * Fibonacci-sphere directions lie within 25 degrees of it. Each Update reads and squares the
 * output samples, then drives the skybox colour, deforms the sphere through the DataVertex
 * objects, tilts and spins the parent, widens the view and pulses the vignette aberration. It also
 * rescales the diamonds, and T toggles the shared twirl mode.
 */
using UnityEngine;

public class SeapunkManager : MonoBehaviour {
	
	/// <summary>
	/// Set in Awake, so the last instance to wake is the one returned.
	/// </summary>
	static SeapunkManager _SeapunkManager; 
	public SeapunkManager Get{
		get{
			return _SeapunkManager;
		}
	}
	
	[HideInInspector]
	public float[] _freqData=new float[256];
	
	public Material _skybox;
	public GameObject _sphere; 
	public GameObject _diamondHolder; 
	
	public AudioClip[] _clips; 
	Transform[] _diamonds; 
	
	Mesh _mesh; 
	DataVertex[] _dataVertices; 
	
	Vignetting _vignetting; 
	
	void Awake(){
		_SeapunkManager=this;
	}
	
	void Start () {

	
		// GetComponentsInChildren also returns the holder's own transform at index 0, which is why
		// UpdateDiamonds starts at 1.
		_diamonds=_diamondHolder.GetComponentsInChildren<Transform>(); 
		
		_vignetting = GetComponent<Vignetting>(); 
		
		
		_skybox.SetFloat("_HueShift", 0);
		_skybox.SetFloat("_Sat", 1);
		_skybox.SetFloat("_Val", 1); 

		// MeshFilter.mesh gives this object its own mesh instance, and UpdateSphere writes the
		// deformed vertices to it.
		_mesh = _sphere.GetComponent<MeshFilter>().mesh; 
		_dataVertices= new DataVertex[_mesh.vertexCount]; 
		for(int i=0; i<_dataVertices.Length; i++){
			Vector3 v = _mesh.vertices[i]; 
			
			//for each value, smear everything within 25 degrees, 
			System.Collections.Generic.List<int> freqsList = new System.Collections.Generic.List<int>(); 
			System.Collections.Generic.List<float> forcesList = new System.Collections.Generic.List<float>(); 
			for(int j=0; j<_freqData.Length; j++){
				
				Vector3 dir = GetSphereDir(j,_freqData.Length);
				
				// The weight falls off linearly with angle: a direction exactly on the vertex
				// gives 0.125, one 20 degrees away gives 0.025, and 25 or more adds nothing.
				float ang = 25-Vector3.Angle(dir,v); 
				if(ang>0){
					freqsList.Add(j);
					forcesList.Add(ang*0.005f);
				}
			}
			
			_dataVertices[i]=new DataVertex(v, freqsList.ToArray(), forcesList.ToArray());
		}
	}
	
	void UpdateOutput(){
		AudioListener.GetOutputData(_freqData, 0); 
		
		for(int i=0; i<_freqData.Length; i++){
			_freqData[i] = Mathf.Max(0,_freqData[i]*_freqData[i]);
		}
	}
	
	void UpdateRotation(){
		
		// X tilt eases toward 30 times sample 20 degrees, and y advances 5 times sample 180
		// degrees each frame, wrapped to 360.
		transform.parent.eulerAngles = new Vector3(
			Mathf.Lerp(transform.eulerAngles.x,_freqData[20]*30, Time.deltaTime*5),
			(transform.parent.eulerAngles.y+
			_freqData[180]*5
			)%360,
			transform.parent.eulerAngles.z);
		
		camera.fieldOfView = Mathf.Lerp(camera.fieldOfView, 60+ _freqData[110]*50, Time.deltaTime*5 );
	}
	
	private Vector3 GetSphereDir(int i, int l) 
    { 
		//its' fibonacci 
		float inc = Mathf.PI * (3 - Mathf.Sqrt(5));
       float off = 2.0f/l; 
       float y = i * off - 1.0f + (off /2.0f); 
       float r = Mathf.Sqrt(1 - y*y); 
       float phi = i * inc; 

       // return a unit vector 
       return new Vector3(Mathf.Cos(phi) * r, y, Mathf.Sin(phi) * r); 
    }
	
	void UpdateSphere(){
		//Grab data for all of the vertices
		
		Vector3[] verts = new Vector3[_dataVertices.Length]; 
		for(int i=0; i<_dataVertices.Length; i++){
			
			_dataVertices[i].Update(Time.deltaTime, _freqData);
			verts[i]= _dataVertices[i].GetVertex(); 
		}
		
		// Normals are recomputed after the vertex write so lighting follows the deformation.
		_mesh.vertices = verts; 
		_mesh.RecalculateNormals();
		
		//rot 
		_sphere.transform.localEulerAngles = new Vector3(0,  (_sphere.transform.localEulerAngles.y -_freqData[180]*2)%360,0 );
	}
	
	void UpdateSkybox(){
					
		//HUE 
		float hue = _freqData[85]*25; 
		// Hue accumulates and wraps at 360, while saturation and value below are set outright each
		// frame. Each is written only when the scaled sample is not positive infinity.
		if(hue!=float.PositiveInfinity){
			hue= _skybox.GetFloat("_HueShift"); 
			hue+=_freqData[85]*25;
			hue%=360; 
			_skybox.SetFloat("_HueShift", hue);
		}
		
		float sat = 1.2f+_freqData[210]*5;
		float val = 1+_freqData[10]*0.25f;
		
		if(sat!=float.PositiveInfinity)
			_skybox.SetFloat("_Sat", sat);
		
		if(val!=float.PositiveInfinity)
			_skybox.SetFloat("_Val", val);
		
	}
	
	void UpdateVignetting(){
		
		
		// Aberration decays toward 3, but Max lets a loud sample 85 raise it at once to 3 + 25v.
		_vignetting.chromaticAberration = Mathf.Lerp(_vignetting.chromaticAberration, 3, Time.deltaTime*2);
		_vignetting.chromaticAberration=Mathf.Max(_vignetting.chromaticAberration,3+_freqData[85]*25);
	}
	
	void UpdateDiamonds(){
		
		//rotation 
		_diamondHolder.transform.Rotate(Vector3.forward*_freqData[115]*5.0f);
		
		for(int i=1; i<_diamonds.Length; i++){
			// Maps diamond index to sample proportionally: with 5 diamonds, i = 1 reads sample 51
			// and i = 5 reads sample 255.
			float v = _freqData[Mathf.RoundToInt(i/(float)(_diamonds.Length-1)*(_freqData.Length-1))];
			
			
			_diamonds[i].localScale = Vector3.Lerp(_diamonds[i].localScale, Vector3.one*(0.05f+v*0.25f), Time.deltaTime*20); 
			// Each diamond slides along its own direction from the holder to radius 1.2 + 1.25v.
			// One sitting exactly at the origin stays there.
			_diamonds[i].localPosition = Vector3.Lerp(_diamonds[i].localPosition, (1.2f+v*1.25f)*_diamonds[i].localPosition.normalized, Time.deltaTime*20);
		}
	}
	
	void Update () {

		if(Input.GetKeyDown(KeyCode.T)){
			DataVertex.TWIRL=!DataVertex.TWIRL;
		}
	
		UpdateOutput();
		
		UpdateSkybox();
		UpdateSphere();
		UpdateRotation();
		
		UpdateVignetting(); 
		UpdateDiamonds();
	}
}
