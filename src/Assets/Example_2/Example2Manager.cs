/*
 * Drives an audio-reactive GPU effect. Each frame it reads output samples into _freqData, squares
 * and scales them, nudges the red colour-correction curve, and kicks the mesh hue, saturation,
 * value and size before easing them back toward rest. Two render textures form a loop: Draw stamps
 * brushes into _pushMap, Update fades _pushMap with the clear material, and LateUpdate blits
 * _pushMaterial into _vertexMap, which the mesh material samples. Start must run first to create
 * both textures and wire the materials.
 */
using UnityEngine;

public class Example2Manager : MonoBehaviour {
	
	const int RESOLUTION = 2048; 
	const int PUSH_RESOLUTION = 1024;
	const int SCALE = 2; 
	public Material _clearMaterial;
	public Material _drawMaterial; 
	public Material _pushMaterial; 
	public Material _meshMaterial; 
	
	RenderTexture _vertexMap; 
	RenderTexture _pushMap; 
	Texture2D _amountTex; 	

	ColorCorrectionCurves _colorCorrection; 
	
	public float[] _freqData=new float[256];
	
	
	/// <summary>
	/// Starting at -1 means an empty index array returns -1; squared samples are never negative, so
	/// any non-empty array gives 0 or more, e.g. 0.2, 0.5, 0.1 gives 0.5.
	/// </summary>
	public float GetMaxFreq(int[] f){
		float m=-1;
		for(int i=0; i<f.Length; i++){
			m=Mathf.Max(m, _freqData[f[i]]);
		}
		return m; 
	}

	void Start () {
		
		_colorCorrection = GetComponent<ColorCorrectionCurves>(); 

		_vertexMap = new RenderTexture(RESOLUTION, RESOLUTION, 24);
		_vertexMap.filterMode = FilterMode.Point;
		_meshMaterial.mainTexture = _vertexMap; 
		_meshMaterial.SetFloat("_Scale", SCALE);
		
		_pushMap = new RenderTexture(PUSH_RESOLUTION, PUSH_RESOLUTION, 24);
		_pushMap.filterMode = FilterMode.Point; 
		_pushMaterial.SetTexture("_AmountTex", _pushMap); 
		_pushMaterial.SetTexture("_MainTex", _vertexMap); 
		
		_pushMaterial.SetFloat("_Scale", SCALE ); 
		
		//tell the draw material that the output goes to the PUSHMAP
		_drawMaterial.SetTexture("_MainTex", _pushMap);
		
		//clear material, at start.
		_clearMaterial.SetTexture("_MainTex", _pushMap); 
		_clearMaterial.SetFloat("_Speed", 1f); //hard clear what ever had been done TO the amount map 
		
		_clearMaterial.SetColor("_Clear", new Color(0.5f,0.5f,0.5f,1)); 
		                                          
		// The vertex map starts as flat (0.5, 0.5, 0.5, 1) and the push map as zeros, both with
		// _Speed 1. The following lines then set the colour and speed for the per-frame fade.
		Graphics.Blit(null, _vertexMap, _clearMaterial);
		_clearMaterial.SetColor("_Clear", new Color(0,0,0,0));
		Graphics.Blit(null, _pushMap, _clearMaterial); 
		
		
		//do this over time.
		_clearMaterial.SetColor("_Clear", new Color(0.6f,0.4f,0.8f,0.0f)); //go back
		_clearMaterial.SetFloat("_Speed", 0.3f); //soft clear what ever had been done TO the amount map 
	}
	
	void UpdateOutput(){
			AudioListener.GetOutputData(_freqData, 0);
		for(int i=0; i<_freqData.Length; i++){
			// Squaring removes the sign and favours loud samples: 0.1 becomes 0.4, 0.5 becomes 10.
			_freqData[i]=_freqData[i]*_freqData[i]*40;
		}

		// AnimationCurve.keys returns a copy, so the edited array must be assigned back and
		// UpdateParameters called. The curve needs at least two keys.
		Keyframe[] kR = _colorCorrection.redChannel.keys ;
		kR[0].value= Mathf.Lerp(kR[0].value, _freqData[0], 0.1f);
		kR[1].value= Mathf.Lerp(kR[1].value, _freqData[100], 0.1f);
		
		_colorCorrection.redChannel.keys = kR; 

		_colorCorrection.UpdateParameters(); 
	}

	void UpdateMaterials(){
		//HUE 
		float hue = _meshMaterial.GetFloat("_HueShift") +_freqData[76]*0.1f;
		// Each property gets an audio kick and then eases back: hue toward 0, saturation (pulled
		// down by sample 222) toward 1, value toward 1.
		hue = Mathf.Lerp(hue, 0, Time.deltaTime*4); 
		
		float sat = _meshMaterial.GetFloat("_Sat") -_freqData[222] * 0.05f;
		sat = Mathf.Lerp(sat, 1f, Time.deltaTime * 5);
		
		float val = _meshMaterial.GetFloat("_Val") + _freqData[111] * 0.02f;
		val = Mathf.Lerp(val, 1f, Time.deltaTime * 10);
		
		_meshMaterial.SetFloat("_HueShift", hue);
		_meshMaterial.SetFloat("_Sat", sat);
		_meshMaterial.SetFloat("_Val", val);
		
	}
	
	
	// Update is called once per frame
	void Update () {
		
		//to let us play and pause easily. 
		if(!audio.isPlaying)
			if(Input.GetKeyDown(KeyCode.P))
				audio.Play();

		
		UpdateOutput();

		UpdateMaterials();
		
		
		float size =_meshMaterial.GetFloat("_Size");
		// Size adds a quarter of sample 228 and then decays toward 0 at a rate scaled by frame
		// time.
		size+=_freqData[228]*0.25f;
		size = Mathf.Lerp(size, 0f, Time.deltaTime*1.5f);
		
		_meshMaterial.SetFloat("_Size", size);
		

		// Fades the push map once per frame using the soft-clear settings left by Start.
		Graphics.Blit(null, _pushMap, _clearMaterial);
	}
	void LateUpdate(){
		// Shaders read this frame's delta time as a global before the push pass runs.
		Shader.SetGlobalFloat ("_DeltaTime", Time.deltaTime); 
		
		Graphics.Blit(null, _vertexMap, _pushMaterial);
	}

	public void Draw(Vector3 pos, float scale){
		// Converts a world position to texture space: divide by SCALE, wrap with %, then add 0.5.
		// For x = 3: 1.5, then 0.5, then 1.0. For x = -1: -0.5 stays -0.5 because C# % keeps the
		// sign, giving 0.
		pos/=SCALE;

		pos.x = pos.x%1.0f; 
		pos.y = pos.y%1.0f; 

		pos.x+=0.5f;
		pos.y+=0.5f; 
		
		//draw material - draw texture here - push on amountmap in the other material 
		_drawMaterial.SetFloat("_Size", Mathf.Lerp(_drawMaterial.GetFloat("_Size")+scale/2, 0, Time.deltaTime * 2)); 
		_drawMaterial.SetVector("_Pos", pos);
		
		Graphics.Blit(null, _pushMap, _drawMaterial);
		
	}
	
}
