/*
 * A spider that hangs 5 units above its start point. While active it repeats a cycle of dropping,
 * attacking, rising and dropping again. Deactivation lets the current cycle finish and then parks
 * it idle above. The drop follows downCurve over the first second of its state and the rise is a
 * straight lerp. While low, the spider can turn to face the Roach.
 */
using UnityEngine;

public class Spider : Enemy {
	
	[HideInInspector]
	public State 		stateIdle;
	[HideInInspector]
	public State		stateDown;
	[HideInInspector]
	public State		stateUp;
	[HideInInspector]
	public State		stateAttack;

	/// <summary>
	/// The curve's output is the fraction of the way from the raised point down to startPosition;
	/// the default is linear.
	/// </summary>
	public AnimationCurve downCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));

	private Vector3 startPosition;
	
	public AudioClip attackSfx;
	public AudioClip downSfx;


	private bool attack;	// true when headed down, false when retreating up

	public bool lookAtPlayer = true;

	/// <summary>
	/// Indices into the inherited audioClips array, which must therefore hold at least two clips.
	/// </summary>
	enum AudioClipNames
	{
		DecendAudioClip = 0,
		AttackAudioClip = 1,
	}

	protected override void SetupStates() {
		stateIdle = new State(StateIdleOnEnter, StateIdleOnUpdate, StateIdleOnExit, 1.0f);
		
		stateDown = new State(StateDownOnEnter, StateDownOnUpdate, StateDownOnExit, 1.0f);
		// ClampForever holds the last frame when the clip ends instead of looping or resetting.
		myAnimation["ataca"].wrapMode = WrapMode.ClampForever;
		stateDown.AssignAnimationState(myAnimation["ataca"], 0.5f, 0.3f);
		stateDown.AssignAudioClip(audioClips[(int)AudioClipNames.DecendAudioClip]);
		
		stateUp = new State(StateUpOnEnter, StateUpOnUpdate, StateUpOnExit, 1.0f);
		stateUp.AssignAnimationState(myAnimation["ataca"], 0.5f, 0.3f);
		
		stateAttack = new State(StateAttackOnEnter, StateAttackOnUpdate, StateAttacOnExit, 1.0f);
		stateAttack.AssignAnimationState(myAnimation["ataca"], 1f, 0.3f);
		stateAttack.AssignAudioClip(audioClips[(int)AudioClipNames.AttackAudioClip]);
	}

	public void Start() {
		// The placed position is the bottom of the drop; idle lifts the spider 5 units above it.
		startPosition = myTransform.position;
		SetState(stateIdle);
	}

	public override void Activate() {
		base.Activate();
		// attack is read when the rise finishes: true sends the spider down again, false sends it
		// to idle.
		attack = true;
		SetState(stateDown);
	}

	public override void Deactivate() {
		base.Deactivate();
		attack = false;
	}

	public override void Reset() {
		base.Reset();
		// Clears the state and stops the animation, then puts the spider at the raised point
		// without entering idle.
		SetState(null);
		myAnimation.Stop();
		myTransform.position = startPosition + new Vector3(0f, 5f, 0f);
	}

	private void StateIdleOnEnter() {
		myTransform.position = startPosition + new Vector3(0f, 5f, 0f);
	}

	private void StateIdleOnUpdate() {

	}

	private void StateIdleOnExit() {

	}


	private void StateDownOnEnter() {

	}

	private void StateDownOnUpdate() {
		// With the default curve at state time 0.5 the spider is halfway down, 2.5 units above
		// startPosition; Lerp clamps, so after time 1 it stays at the bottom.
		myTransform.position = Vector3.Lerp(startPosition + new Vector3(0f, 5f, 0f), startPosition, downCurve.Evaluate(stateDown.time));
		if(lookAtPlayer)
		{
			myTransform.LookAt(roach.myTransform);
			// Only yaw is kept, plus 90 degrees, so a LookAt yaw of 30 ends at 120.
			myTransform.eulerAngles = new Vector3(0f, myTransform.eulerAngles.y + 90, 0f);
		}
		if (stateDown.time > 1f) {
			SetState(stateAttack);
		}
	}

	private void StateDownOnExit() {

	}


	private void StateUpOnEnter() {

	}

	private void StateUpOnUpdate() {
		// The rise is linear in state time, reaching the raised point at time 1.
		myTransform.position = Vector3.Lerp(startPosition, startPosition + new Vector3(0f, 5f, 0f), stateUp.time);
				
		if (stateUp.time > 1f) {
			if (attack) {
				SetState(stateDown);
			} else {
				SetState(stateIdle);
			}
		}
	}

	private void StateUpOnExit() {
		
	}


	private void StateAttackOnEnter() {
		
	}
	
	private void StateAttackOnUpdate() {
		if(lookAtPlayer)
		{
			myTransform.LookAt(roach.myTransform);
			myTransform.eulerAngles = new Vector3(0f, myTransform.eulerAngles.y + 90, 0f);
		}
		// Attack holds the spider low for one second, still tracking the Roach if enabled, before
		// it rises.
		if (stateAttack.time > 1f) {
			SetState(stateUp);
		}
	}
	
	private void StateAttacOnExit() {
		
	}
}
