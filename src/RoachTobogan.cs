/*
 * The roach used on the slide. The arrow keys push a lean value x, which is clamped and eased back
 * to zero, and x drives the body's local tilt, its sideways offset and the second joint. Touching
 * a crumb destroys it and adds one each to crumbs, score and the slide crumb count that the
 * question dialog reads.
 */
using UnityEngine;

public class RoachTobogan : OptimizedGameObject
{
    public Transform joint2;    
    public AudioClip byteAudioClip;
    private float speed;
    private float x;
    
	// Use this for initialization
	void Start () 
    {
        myAnimation["Run1"].normalizedSpeed = 2f;
        myAnimation["Run1"].wrapMode = WrapMode.Loop;
        myAnimation["Antenas"].normalizedSpeed = 4f;
        myAnimation["Antenas"].wrapMode = WrapMode.Loop;
        myAnimation["Antenas"].layer = 2;
        myAnimation["Antenas"].blendMode = AnimationBlendMode.Blend;
        myAnimation.Play("Run1");
        myAnimation.Play("Antenas");
	}
    
    public void PlayAnims()
    {
        myAnimation.Play("Run1");
        myAnimation.Play("Antenas");   
    }     
    
    void GetKeyboardInput()
    {
        if (Input.GetKey(KeyCode.RightArrow))
            x += Time.deltaTime * 10;
        if (Input.GetKey(KeyCode.LeftArrow))
            x -= Time.deltaTime * 10;
	}
	
	// Update is called once per frame
	void Update () 
    {
        GetKeyboardInput();
        // x stays within [-1, 1.5]. At 1.5 the body rolls 30 degrees, shifts 0.375 sideways and
        // rises 0.1875; the Lerp then returns it toward centre once keys are released.
        x = Mathf.Clamp(x, -1f, 1.5f);
        x = Mathf.Lerp(x, 0f, Time.deltaTime * 5f);
        myTransform.localEulerAngles = new Vector3(0f, -x * 20f, x * 20f);
        myTransform.localPosition = new Vector3(x * 0.25f, Mathf.Abs(x * 0.125f), 0f);
        joint2.localEulerAngles = new Vector3(0f, -x * 20f, 0f);
	}
    
    void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("Crumble"))
        {
	        Destroy(other.gameObject);
	        AudioSource.PlayClipAtPoint(byteAudioClip, myTransform.position, 0.2f);            
	        StatsManager.Instance.crumbles++;
	        StatsManager.Instance.score++;
	        StatsManager.Instance.toboganCrumbles++;
	    }
    }
}
