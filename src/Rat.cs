/*
 * A rat with three states. It waits hidden at its starting point, chases the Roach once activated,
 * and runs back to the start if deactivated during a chase. It becomes hidden again once it is
 * within 2 units of the start. In both moving states it eases its yaw toward the target instead of
 * snapping.
 */
using UnityEngine;

public class Rat : Enemy {
	
	[HideInInspector]
	private State		stateHidden;
	[HideInInspector]
	private State		statePursue;
	[HideInInspector]
	private State		stateReturnToHole;
	

	public AudioClip ratSound;

	private Vector3		ratHolePosition;
	private Vector3		targetPosiution;
	private Quaternion  currentRotation;
	private Quaternion	targetRotation;

	private void Start() {
		// The hole is wherever the rat was placed; hiding and the return path both use this
		// captured point.
		ratHolePosition = myTransform.position;
		SetState(stateHidden);
	}
	
	protected override void SetupStates() {
		stateHidden = new State(StateHiddenOnEnter, StateHiddenOnUpdate, StateHiddenOnExit, 1.0f);
		
		statePursue = new State(StatePursueOnEnter, StatePursueOnUpdate, StatePursueOnExit, 0.5f);
		// run loops so one animation covers the whole chase and the whole return.
		myAnimation["run"].wrapMode = WrapMode.Loop;
		statePursue.AssignAnimationState(myAnimation["run"], 2f, 0.3f);

		stateReturnToHole = new State(StateReturnToHoleOnEnter, StateReturnToHoleOnUpdate, StateReturnToHoleOnExit, 0.5f);
		stateReturnToHole.AssignAnimationState(myAnimation["run"], 2f, 0.3f);
	}

	public override void Activate() {
		base.Activate();
		SetState(statePursue);
	}
	
	/// <summary>
	/// Only a chase is interrupted; deactivating while hidden or already returning leaves the state
	/// unchanged.
	/// </summary>
	public override void Deactivate() {
		if (currentState == statePursue) {
			SetState(stateReturnToHole);
		}
	}

	public override void Reset() {
		base.Reset();
		SetState(stateHidden);
	}

	/// <summary>
	/// Works out the yaw-only rotation facing the Roach into targetRotation, then restores the
	/// current rotation so the rat does not visibly turn.
	/// </summary>
	public void FindTarget() {
		currentRotation = myTransform.rotation;
		myTransform.LookAt(roach.myTransform);
		myTransform.eulerAngles = new Vector3(0, myTransform.eulerAngles.y, 0);
		targetRotation = myTransform.rotation;
		myTransform.rotation = currentRotation;
	}

	private void StateHiddenOnEnter() {
		myTransform.position = ratHolePosition;
		myTransform.eulerAngles = new Vector3(0f, 180f, 0f);
	}

	private void StateHiddenOnUpdate() {
		
	}

	private void StateHiddenOnExit() {
		// Leaving hidden plays the attached AudioSource.
		audio.Play();
	}

	private void StatePursueOnEnter() {

	}

	private void StatePursueOnUpdate() {
		float angle = myTransform.eulerAngles.y;
		myTransform.LookAt(roach.myTransform);
		// LookAt gives the full facing, of which only the yaw is kept and blended from the old
		// yaw; LerpAngle goes the short way round 360. At 60 fps and speed 1 each frame closes
		// about 0.083 of the gap.
		myTransform.eulerAngles = new Vector3(0f, Mathf.LerpAngle(angle, myTransform.eulerAngles.y, Time.deltaTime * 5.0f * speed), 0f);
		myTransform.Translate(Vector3.forward * Time.deltaTime * 10 * speed);
	}

	private void StatePursueOnExit() {
		
	}

	private void StateReturnToHoleOnEnter() {

	}

	private void StateReturnToHoleOnUpdate() {
		float angle = myTransform.eulerAngles.y;
		myTransform.LookAt(ratHolePosition);
		myTransform.eulerAngles = new Vector3(0f, Mathf.LerpAngle(angle, myTransform.eulerAngles.y, Time.deltaTime * 5.0f * speed), 0f);
		// Running home uses 15 per second times speed, against 10 while chasing.
		myTransform.Translate(Vector3.forward * Time.deltaTime * 15 * speed);
		
		// Inside 2 units it switches to hidden, whose enter step snaps the rat exactly onto the
		// hole and faces it to yaw 180.
		if (Vector3.Distance(myTransform.position, ratHolePosition) < 2) {
			SetState(stateHidden);
		}
	}

	private void StateReturnToHoleOnExit() {
		
	}
}
