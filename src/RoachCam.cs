/*
 * Moves the camera after the roach each LateUpdate and draws full-screen wipe and fade overlays.
 * With no CameraShot held, it eases behind the roach, or above it on a ClimbableWall surface.
 * While a CameraShot trigger holds it, it copies that shot camera's pose and field of view, and
 * ExitShot snaps back through Reset. StartWipe, StartFadeIn and StartFadeOut set the shared wipe
 * and fade state, which OnPostRender advances each frame to draw a textured quad over the view.
 * After a wipe, if lives remain, the triggers, enemies, roach and camera are reset and a fade-in
 * follows; otherwise the game-over UI appears.
 */
using UnityEngine;
using System.Collections;

public class RoachCam : MonoBehaviour
{
	Transform myTransform;
	Camera myCamera;
	
	float accumulatedSpeed = 0;
	
	Roach roach;
	
	CameraShot currentCameraShot;
	
	/// <summary>
	/// A weight from 0 to 1 between sitting exactly on the follow target (0) and lagging behind it
	/// (1); it eases toward 0 while the roach is in a subjective camera area.
	/// </summary>
	float accumulatedFader;
	
	public Texture wiperTexture;
	
	public float wiperMaxSize = 4;
	// Use this for initialization
	void Awake ()
	{
		currentCameraShot = null;
		myTransform = GetComponent<Transform>();
		myCamera = GetComponent<Camera>();
		roach = GameObject.Find("Roach").GetComponent<Roach>();
		// The fields start with fade at 1; inFade is set but counts up, so it stops at once, and
		// this call starts the fade down after 1 s.
		Invoke("StartFadeIn",1.0f);
	}
	
	public void EnterShot(CameraShot cameraShot)
	{
		currentCameraShot = cameraShot;
	}
	
	public void ExitShot()
	{
		currentCameraShot = null;
		Reset();
	}
	
	/// <summary>
	/// Snaps without easing: on walls, above the roach along its own up axis; otherwise to a fixed
	/// world offset behind it, copying only its yaw.
	/// </summary>
	public void Reset()
	{
		if(roach.curretSurfaceTag == "ClimbableWall")
		{
			float height = 7;
	
			myTransform.position  = roach.myTransform.TransformPoint(new Vector3(0,height,0));
			myTransform.rotation = Quaternion.LookRotation(roach.myTransform.TransformPoint(Vector3.forward*0.5f) - myTransform.position);
		}
		else
		{
		myTransform.position = roach.myTransform.position + new Vector3(0,0.55f,-0.15f);
		myTransform.eulerAngles = new Vector3(0,roach.myTransform.eulerAngles.y,0);
		}
	}
	
	void LateUpdate2()
	{
		
		float height = 7;
	
		myTransform.position  = roach.myTransform.position;
		
		Vector3 euler = roach.myTransform.localEulerAngles;
		euler.x = -90;
		myTransform.localEulerAngles = euler;
		myTransform.Translate(new Vector3(0,0.55f,0.15f)*height);
		
		myTransform.LookAt(roach.myTransform);
	}
	
	void LateUpdate()
	{
		if (roach.dead)
		{
			return;
		}
		if (currentCameraShot == null)
		{
			camera.fieldOfView = 70;
			if (roach.curretSurfaceTag == "ClimbableWall")
			{
				float height = 5;
		
				newPosition = roach.myTransform.TransformPoint(new Vector3(0,height,0));
				newRotation = Quaternion.LookRotation(roach.myTransform.TransformPoint(Vector3.forward*0.5f) - newPosition);
				// A step of 5*deltaTime closes about 8% of the gap per frame at 60 fps.
				myTransform.position = Vector3.Slerp(myTransform.position,newPosition,Time.deltaTime*5);
				myTransform.rotation = Quaternion.Slerp(myTransform.rotation,newRotation,Time.deltaTime*5);
			}
			else
			{
				Vector3 t0 = roach.myTransform.position + new Vector3(0,0.55f,-0.15f);
				Vector3 t1 = Vector3.Lerp(myTransform.position,t0,Time.deltaTime*3);
				float a    = 0;
				if(roach.inSubjectiveCameraArea > 0)
				{
					a = 0;	
				}
				else
				{
					a = 1;
				}
				
				// From a fader of 1, entering an area brings it to about 0.98 after one 60 fps
				// frame, so the switch to a locked camera is gradual.
				accumulatedFader = Mathf.Lerp(accumulatedFader,a,Time.deltaTime);
				myTransform.position = Vector3.Lerp(t0,t1,accumulatedFader);
				
				
				myTransform.eulerAngles = new Vector3(0,roach.myTransform.eulerAngles.y,0);
			}
		}
		else
		{
			myTransform.position = currentCameraShot.shotCamera.transform.position;
			myTransform.rotation = currentCameraShot.shotCamera.transform.rotation;
			camera.fieldOfView = currentCameraShot.shotCamera.fieldOfView;
		}
	}
	
	private Vector3 newPosition = Vector3.zero;
	private Quaternion newRotation = Quaternion.identity;
	
	
	void ResetAll()
	{
		// SendMessage requires a receiver by default, so every object tagged Trigger or Enemy
		// needs a Reset method.
		GameObject[] go = GameObject.FindGameObjectsWithTag("Trigger");
		foreach (GameObject g in go)
		{
			g.SendMessage("Reset");
		}
		
		GameObject[] go2 = GameObject.FindGameObjectsWithTag("Enemy");
		foreach (GameObject g in go2)
		{
			g.SendMessage("Reset");
		}
		
		roach.Reset();
		Reset();
	}
	
	private bool inFade = true;
	private float wipe = 1;
	private float fade = 1;
	
	public void StartWipe()
	{
		wipe = 0;
		fade = 1;
		inWipe = true;
		inFade = false;
		audio.Play();
		// With no lives left nothing is reset or faded in; OnPostRender spawns the game-over UI
		// once, when wipe reaches 0.82, and clearing inWipe there stops wipe advancing.
		if (StatsManager.Instance.lifes <= 0)
		{
			return;
		}
		// ResetAll runs once the wipe, advancing 1 per second, has reached 1; the fade-in follows
		// a second later.
		Invoke("ResetAll",1.0f);
		Invoke("StartFadeIn",2);
	}
	
	/// <summary>
	/// fade falls from 1 at 1 per second, so the overlay is clear after about 1 s; StartFadeOut
	/// runs the same ramp upward.
	/// </summary>
	public void StartFadeIn()
	{
		fade = 1.0f;	
		fadeMultiplier = -1;
		wipe = 1;
		inFade = true;
		inWipe = false;
	}
	
	public void StartFadeOut()
	{
		fade = 0.0f;
		fadeMultiplier = 1;
		wipe = 1;
		inFade = true;
		inWipe = false;
	}
	
	bool inWipe = false;
	float fadeMultiplier = 1;
	
	Material wipeMaterial;
	IEnumerator OnPostRender()
	{
		yield return new WaitForEndOfFrame();
		
  		if (!wipeMaterial)
		{
			// Built once from inline shader source: the texture times _Color, alpha-blended, with
			// no culling and a depth test that always passes, so the quad draws over the rendered
			// scene.
			wipeMaterial = new Material("Shader \"Hidden/Wiper\"{ "+
		       	            "\tProperties { "+
		       	            "       _MainTex (\"Base (RGB)\", 2D) = \"white\" {} " +
		       	            "       _Color (\"Main Color\", Color) = (1,1,1,1)"+
		       	            "\t} "+ 
		       	            "\tSubShader {"+
		       	            "\t\tTags { \"Queue\"=\"Geometry\"}   "+
		       	            "\tPass {"+
		       	            "\t\t\tBlend SrcAlpha OneMinusSrcAlpha"+
		       	            "\t\t \tCull Off "+
		       	            "        \tZTest Always"+
		       	            "\t\t \tSetTexture [_MainTex] {   "+       	            
		       	            "            constantColor [_Color]"+
		       	            "\t\t \t\tCombine Texture * Constant "+
		       	            "\t\t \t}     "+
		       	            "\t}"+
		       	            "\t} }");
			wipeMaterial.SetTexture("_MainTex",wiperTexture);
		}
		if (inWipe)
		{
			wipe += Time.deltaTime;
			wipeMaterial.SetColor("_Color",new Color(1,1,1,1));
			if (StatsManager.Instance.lifes <= 0 && wipe >= 0.82f)
			{
				inWipe = false;
						Instantiate(Resources.Load("Prefabs/GameOverUI"));
				
			}
			if (wipe == 1)
			{
				inWipe = false;	
			}
		}
		
		if (inFade)
		{
			fade += Time.deltaTime*fadeMultiplier;
			wipeMaterial.SetColor("_Color",new Color(1,1,1,fade));
			if (fade <= 0)
			{
				inFade = false;	
			}
			if (fade >= 1)
			{
				inFade = false;	
			}
		}
		
		
		wipe = Mathf.Clamp(wipe,0,1);
		fade = Mathf.Clamp(fade,0,1);
		// Transforming UV space:
		// The offset and size properties refer to the uv space (0..1), thus:
		// drawn width = texture width * su/viewport width and
		// drawn height = texture height * sv/viewport height
		// If we set sv = 1 (texture height/viewport height) we'll get...
		// Drawn height = texture height
		// Then to maintain the given aspect ratio we can set
		// su/viewport width = texture width/texture height
		// if su = texture width/texture height * viewport width/viewport height			
		float viewportAspectRatio = myCamera.pixelHeight/myCamera.pixelWidth;
		float textureAspectRatio = (float)wiperTexture.height/wiperTexture.width;
		// As wipe goes from 0 to 1, scale falls from wiperMaxSize times the aspect to 0, so the UV
		// window 1/scale widens and the texture is drawn smaller about the centre.
		float scale = (1 - wipe) * wiperMaxSize * (myCamera.pixelWidth/myCamera.pixelHeight);
		float su = textureAspectRatio / ( scale * viewportAspectRatio);
		float sv = 1.0f/scale;
		// To center the texture:
		float uOffset = (1.0f-su)* 0.5f;
		// Centres the UV window on 0.5, e.g. su = 0.5 gives u from 0.25 to 0.75.
		float vOffset = (1.0f-sv) *0.5f;
		if (wipe > 0f || fade > 0f)
		{
			wipeMaterial.SetPass(0); 
			
		    // Render
			GL.PushMatrix();
			GL.Viewport(myCamera.pixelRect);
 			GL.LoadOrtho();    
		    	    
		    GL.LoadIdentity();
		    
		    GL.Begin(GL.QUADS);
			
		    GL.TexCoord2(uOffset,vOffset);
		    GL.Vertex3(1,0,0);
		 
		    GL.TexCoord2(uOffset,vOffset + sv);
		    GL.Vertex3(1,1,0);
		 
		    GL.TexCoord2(uOffset + su, vOffset + sv);
		    GL.Vertex3(0,1,0);
		    
		    GL.TexCoord2(uOffset + su, vOffset);
		    GL.Vertex3(0,0,0);
		    
		    GL.End();
		    
		    GL.PopMatrix(); 
		}
	}
}
