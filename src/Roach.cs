/*
 * A player-controlled roach that steers with the arrow keys, crawls along floors and climbable
 * walls by aligning itself to raycast normals, and reacts to trigger zones for pickups, enemies
 * and camera areas. currentSpeed, rotationSpeed and suspendInput are static, so every Roach shares
 * them and code outside this class can change them. Each frame, Update runs the optional
 * 300-second timer, reads input, eases both speeds toward zero and switches between run and idle
 * animation and sound. It then moves the body and snaps it to the surface below. Die lowers lives
 * and starts the camera wipe; Reset restores the start pose.
 */
using UnityEngine;

public class Roach : OptimizedGameObject
{
    public bool useTimer;
    /// <summary>
    /// These values index audioClips, so the inspector array must hold at least three clips in this
    /// order.
    /// </summary>
    enum AudioClipNames{WalkAudioClip, ByteAudioClip, PickUpItemAudiClip};
    [System.NonSerialized]
    public string curretSurfaceTag = string.Empty;
    [HideInInspector]
    public static float currentSpeed;
    [HideInInspector]
    public static float rotationSpeed;
    public float speed = 5f;
    [HideInInspector]
    public float maxHeightAboveRoach = 3f;
    public AudioClip[] audioClips;
    //Estas variables son para decirle al Roach que ignore el input. 
    //p.e: mientras carga un nivel o cuando ya se quedó quieto. 
    public static bool suspendInput;
    private Vector3 startPosition;
    private Quaternion startRotation;
    [System.NonSerialized]
    public bool dead;
    [HideInInspector]
    public int inSubjectiveCameraArea;
    private bool run;
    /// <summary>
    /// Time.time at Start or at the last Reset; Update measures elapsed time from this value.
    /// </summary>
    private float startTime;

    public Transform joint2;
    
    // Use this for initialization
    void Start()
    {
        myAnimation["Run1"].normalizedSpeed = 4f;
        myAnimation["Run1"].wrapMode = WrapMode.Loop;
        myAnimation["Antenas"].normalizedSpeed = 4f;
        myAnimation["Antenas"].wrapMode = WrapMode.Loop;
        myAnimation["Antenas"].layer = 2;
        myAnimation["Antenas"].blendMode = AnimationBlendMode.Blend;

        myAnimation["Idle"].normalizedSpeed = 0.5f;
        myAnimation["Idle"].wrapMode = WrapMode.Loop;
        myAnimation.Play("Idle");
        // Stored so that Reset can put the roach back where it began.
        startPosition = myTransform.position;
        startRotation = myTransform.rotation;
        startTime = Time.time;
        
    }
    
    /// <summary>
    /// Setting dead also stops movement in Update. StartWipe is sent by message to the main camera.
    /// </summary>
    void Die()
    {
        dead = true;
        StatsManager.Instance.lifes--;
        Camera.main.SendMessage("StartWipe");
        myAnimation.Stop();
        myAudio.Stop();
    }

    void Quit()
    {
        Application.LoadLevel("Lost");
        StatsManager.Instance.ResetGameProgress();
    }
    
    /// <summary>
    /// Clears both shared speeds and suspendInput and restarts the timer, so input and movement
    /// resume from the start pose.
    /// </summary>
    public void Reset()
    {
        myTransform.position = startPosition;
        myTransform.rotation = startRotation;
        currentSpeed = 0f;
        rotationSpeed = 0f;
        dead = false;
        myAnimation.Play("Idle");
        suspendInput = false;
        startTime = Time.time;
        
    }
	
    void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("Collectible"))
        {
            // Collectible-tagged objects are reached by message, while Crumble objects below are
            // called directly and also add one crumb.
            other.SendMessage("GetPickedUp");
            AudioSource.PlayClipAtPoint(audioClips[((int)AudioClipNames.PickUpItemAudiClip)], myTransform.position);   
        }        
        if(other.CompareTag("Crumble"))
        {
            Collectible c = other.GetComponent<Collectible>();
            c.GetPickedUp();
            AudioSource.PlayClipAtPoint(audioClips[((int)AudioClipNames.ByteAudioClip)], myTransform.position, 0.2f);            
            StatsManager.Instance.crumbles++;
        }
        if (other.CompareTag("EnemyArea"))
        {
            // The message goes to the trigger's parent, so an enemy area trigger must be a child
            // of the object that handles EnteredArea and ExitedArea.
            other.transform.parent.SendMessage("EnteredArea");                 
        }
        // A roach already dead (or waiting for the time-up death) does not die again.
        if (other.CompareTag("Enemy") && !dead)
        {
            // DontRequireReceiver lets an enemy without a Stop method still kill the roach.
            other.SendMessage("Stop", SendMessageOptions.DontRequireReceiver);
            Die();
        }
        if (other.CompareTag("SubjectiveCameraArea"))
        {
            inSubjectiveCameraArea++;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("EnemyArea"))
        {
            other.transform.parent.SendMessage("ExitedArea");
        }
        if (other.CompareTag("SubjectiveCameraArea"))
        {
            inSubjectiveCameraArea--;
        }
    }
    
    void GetKeyboardInput()
    {
        if (Input.GetKey(KeyCode.RightArrow))
            rotationSpeed += Time.deltaTime;
        if (Input.GetKey(KeyCode.LeftArrow))
            rotationSpeed -= Time.deltaTime;
        
        if (Input.GetKey(KeyCode.UpArrow))
        {
            currentSpeed += Time.deltaTime;
        }
        if (Input.GetKey(KeyCode.DownArrow))
        {
            currentSpeed -= Time.deltaTime;
        }
    }
    
    // Update is called once per frame
    void Update()
    {        
        if (useTimer)
        {
            // At 300 seconds the roach is flagged dead at once, so it stops moving and this branch
            // runs only once. The GUIWindow on this object is shown, and Die follows three seconds
            // later.
            float time = Time.time - startTime;
            StatsManager.Instance.time = time;
            if (time >= 300f && !dead)
            {
                dead = true;
                GUIWindow window = GetComponent<GUIWindow>();
                window.Enable();
                Invoke("Die", 3f);
            }
        }
        else
        {
            // -1 is written while the timer is off.
            StatsManager.Instance.time = -1f;
        }
        
        
        
        if(!suspendInput)
        {
            GetKeyboardInput();        
        }
        else
        {
            // While input is suspended, both shared speeds are zeroed and the rest of Update is
            // skipped, including the surface snap.
            rotationSpeed = 0f;
            currentSpeed = 0f;
            return;
        }
        
        // Damping: with speed 5 at 60 fps, each frame keeps about 92% of the value (1 - 5/60), so
        // after a key is released the value falls below 1% within about a second.
        rotationSpeed = Mathf.Lerp(rotationSpeed, 0f, speed * Time.deltaTime);
        currentSpeed = Mathf.Lerp(currentSpeed, 0f, speed * Time.deltaTime);
        // The second joint turns with the steering, 100 degrees per unit of rotationSpeed.
        joint2.localEulerAngles = new Vector3(0f, rotationSpeed * 100f, 0f);
        
        // The run flag makes the animation and walk sound start or stop only on a change of state,
        // not on every frame.
        if ((Mathf.Abs(currentSpeed) + Mathf.Abs(rotationSpeed)) > 0.01f)
        {
            if (!run)
            {
                run = true;
                myAnimation.Play("Run1");
                myAnimation.Play("Antenas");
                audio.clip = audioClips[((int)AudioClipNames.WalkAudioClip)];
                audio.Play();
            }
        }
        else
        {
            if (run)
            {
                run = false;
                myAnimation.CrossFade("Idle", 0.5f);   
                audio.Stop();
            }
        }
        
        // A dead roach stops here and is neither moved nor snapped to the ground.
        if(dead || suspendInput) return;
    
        
        // When backing up, the probe rays are flipped so that obstacles are looked for behind the
        // roach.
        float direction = currentSpeed >= 0f ? 1 : -1;
        // Turn rate is rotationSpeed times 750 degrees per second.
        transform.Rotate(0, rotationSpeed * Time.deltaTime * 750f, 0);
        RaycastHit front;
        // A hit within half a unit in the direction of travel means something is directly ahead.
        if(Physics.Raycast(transform.position, transform.TransformDirection(Vector3.forward * direction), out front, 0.5f))
        {
            Debug.DrawRay(transform.position, transform.TransformDirection(Vector3.forward * direction), Color.green);
            if(front.collider.CompareTag("ClimbableWall") || front.collider.CompareTag("Floor"))
            {
                // Tilts up toward the hit normal over several frames, then steps toward the surface
                // (backward when backing up) to begin climbing.
                myTransform.rotation = Quaternion.Lerp(myTransform.rotation, Quaternion.FromToRotation(myTransform.up,front.normal) * myTransform.rotation,
                                                               Time.deltaTime * 20f);
                myTransform.Translate(Vector3.forward * Time.deltaTime * 5f * direction);
                // If the surface is still within reach after the step, the roach is set onto the
                // hit point and pulled back 0.4 along its own axis.
                if(Physics.Raycast(transform.position, transform.TransformDirection(Vector3.forward * direction), out front, 0.5f))
                {
                    myTransform.position = front.point;
                    myTransform.Translate(-Vector3.forward * 0.4f * direction);
                }
            }
            else
            {
                // Any other surface deflects the roach. The vector to the hit is mirrored about
                // the normal, and the roach is eased toward a point one unit out along that
                // reflection, shifted 0.25 backward, while its height is held.
                Vector3 direction1 = Vector3.Reflect(front.point - myTransform.position, front.normal);
                Quaternion newRotation = Quaternion.LookRotation(direction1);
                Vector3 px = Matrix4x4.TRS(front.point, newRotation,Vector3.one).MultiplyPoint(Vector3.forward); 
                float y = myTransform.position.y;
                myTransform.position = Vector3.Lerp(myTransform.position, px + (myTransform.TransformPoint(-Vector3.forward*0.25f) - myTransform.position), Time.deltaTime);
                myTransform.position = new Vector3(myTransform.position.x, y, myTransform.position.z);
            }
        }
        else
        {
            // The path ahead is open: forward speed is 35 units per second per unit of
            // currentSpeed, and a negative speed moves the roach backward.
            transform.Translate(Vector3.forward * Time.deltaTime * 35f * currentSpeed);
            Debug.DrawRay(myTransform.TransformPoint(Vector3.forward*0.5f*direction), myTransform.TransformDirection(-Vector3.up), Color.red);
            Debug.DrawRay(myTransform.TransformPoint(Vector3.forward*0.85f*direction), myTransform.TransformDirection(-Vector3.up + (-Vector3.forward * direction)), Color.yellow);
            RaycastHit hit1, hit2;
            // touching looks for ground under a point 0.5 ahead, within 1 unit. bottomCollision
            // casts from 0.85 ahead, angled down and back, up to 2 units, and finds the face below
            // an edge once the ground ahead has ended.
            bool touching = Physics.Raycast(myTransform.TransformPoint(Vector3.forward*0.5f*direction), myTransform.TransformDirection(-Vector3.up), out hit1, 1f);
            bool bottomCollision = Physics.Raycast(myTransform.TransformPoint(Vector3.forward*0.85f*direction), myTransform.TransformDirection(-Vector3.up + (-Vector3.forward * direction)), out hit2, 2f);
            // The ground has ended ahead but a floor or climbable face is found below and behind
            // it, so the roach pitches toward that normal and steps forward to wrap over the edge.
            if(!touching && bottomCollision)
            {
                if(hit2.collider.CompareTag("ClimbableWall") || hit2.collider.CompareTag("Floor"))
                {
                    myTransform.rotation = Quaternion.Lerp(myTransform.rotation, Quaternion.FromToRotation(myTransform.up, hit2.normal) * myTransform.rotation,
                                                                   Time.deltaTime * 20f);
                    myTransform.Translate(Vector3.forward * Time.deltaTime * 5f * direction);
                }
            }
            else if(touching)
            {
                // Ground ahead that is tilted more than 10 degrees from the roach's up starts the
                // same gradual realignment.
                if(Vector3.Angle(hit1.normal, myTransform.TransformDirection(Vector3.up)) > 10f)
                {
                    myTransform.rotation = Quaternion.Lerp(myTransform.rotation, Quaternion.FromToRotation(myTransform.up, hit1.normal) * myTransform.rotation,
                                    Time.deltaTime * 20f);
                    myTransform.Translate(Vector3.forward * Time.deltaTime * 5f * direction);   
                }
            }       
        }
        
        RaycastHit bottom;
        // Within 0.4 below, the roach is held 0.3 above the surface and turned a quarter of the
        // way toward its normal each frame, and the surface tag is recorded.
        if(Physics.Raycast(myTransform.position, myTransform.TransformDirection(-Vector3.up), out bottom, 0.4f))
        {
            curretSurfaceTag = bottom.collider.tag;
            myTransform.position = bottom.point;
            myTransform.Translate(Vector3.up * 0.3f);
            Quaternion newRotation = Quaternion.FromToRotation(myTransform.up, bottom.normal) * myTransform.rotation;
            myTransform.rotation = Quaternion.Lerp(myTransform.rotation, newRotation, 0.25f);
        }
        else
        {
            // Nothing is close below, so the roach rights itself toward world up and falls 10
            // units per second.
            curretSurfaceTag = string.Empty;
            myTransform.rotation = Quaternion.Lerp(myTransform.rotation, Quaternion.FromToRotation(myTransform.up,Vector3.up) * myTransform.rotation,
                                                    Time.deltaTime * 10f);
            myTransform.position -= Vector3.up * Time.deltaTime * 10f;
        }
        
        // With no surface within 1000 units along its down axis, the roach is placed at height 10,
        // keeping x and z.
        if(!Physics.Raycast(myTransform.position, myTransform.TransformDirection(-Vector3.up), out bottom, 1000f))
        {
            myTransform.position = new Vector3(myTransform.position.x, 10f, myTransform.position.z);
        }
    }
}
