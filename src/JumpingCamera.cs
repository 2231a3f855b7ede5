/*
 * Runs the jumping ride: while it is enabled the main camera is off and Roach input is suspended.
 * The arrow keys turn and move it, and its rigidbody velocities are zeroed each frame, so only
 * Rotate and Translate move it. Hitting a JumpExit trigger deactivates it, which turns the main
 * camera back on, restores input, returns it to its start position and marks PlayedJumping.
 */
using UnityEngine;

public class JumpingCamera : MonoBehaviour {
	
	public Transform target;
	public Transform CameraTrans;
	public Camera MainCam;
	public float Speed;
	public Transform Player;
	private Vector3 _startPos;
	
	private void Start()
	{
		_startPos = transform.position;
		Player.eulerAngles = new Vector3(Player.eulerAngles.x, 62, Player.eulerAngles.z);
	}
	
	private void Update ()
	{
		
		Roach.suspendInput = true;
		
		// The camera height follows target, 1 unit above it, and its rotation is copied here
		// before the turn keys apply.
		CameraTrans.position = new Vector3(CameraTrans.position.x, target.position.y + 1f, CameraTrans.position.z);
		
		transform.rotation = CameraTrans.rotation;
		
		rigidbody.angularVelocity = Vector3.zero;
		rigidbody.velocity = Vector3.zero;
		
		if (Input.GetKey(KeyCode.RightArrow))
		{
			// Turning is Speed degrees per frame, not scaled by deltaTime, unlike forward motion.
			transform.Rotate(0, Speed, 0);
		}
		else if (Input.GetKey(KeyCode.LeftArrow))
		{
			transform.Rotate(0, -Speed, 0);
		}
		
		if (Input.GetKey(KeyCode.UpArrow))
		{
			transform.Translate(0.0f, 0.0f, Speed * Time.deltaTime);
			
		}
		else if (Input.GetKey(KeyCode.DownArrow))
		{
			transform.Translate(0.0f, 0.0f, -Speed * Time.deltaTime);
		}
		
		
	}
	
	private void OnEnable()
	{
		MainCam.enabled = false;
		Roach.suspendInput = true;
		
	}
	
	private void OnDisable()
	{
		MainCam.camera.enabled = true;
		Roach.suspendInput = false;
		transform.position = _startPos;
	}
	
	private void OnTriggerEnter(Collider other)
	{
		if(other.CompareTag("JumpExit"))
		{
			gameObject.SetActive(false);
			EndFiesta.PlayedJumping = true;
		}
		
	}
}
