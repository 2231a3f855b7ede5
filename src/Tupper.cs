/*
 * An enemy that falls once when first activated, playing its Cae animation and fall sound. It is
 * tagged Enemy while falling and Wall once it settles into idle after one second. Activation while
 * falling or idle does nothing. Reset returns it to no state, posed at the animation's first
 * frame, so it can fall again.
 */
using UnityEngine;

public class Tupper : Enemy {

	[HideInInspector]
	public State		stateIdle;
	[HideInInspector]
	public State 		stateFall;

	enum AudioClipNames
	{
		FallAudioClip = 0,
		BounceAudioClip = 1,
	}

	protected override void SetupStates() {
		stateIdle = new State(StateIdleOnEnter, StateIdleOnUpdate, StateIdleOnExit, 1.0f);

		stateFall = new State(StateFallOnEnter, StateFallOnUpdate, StateFallOnExit, 1.0f);
		stateFall.AssignAnimationState(myAnimation["Cae"], 0.75f, 0.3f);
		// Reads index 0, so audioClips needs at least one clip.
		stateFall.AssignAudioClip(audioClips[(int)AudioClipNames.FallAudioClip]);
	}

	public void Start() {
		SetState(null);
	}

	public override void Activate() {
		base.Activate();
		if (currentState != stateFall && currentState != stateIdle) {
			SetState(stateFall);
		}
	}

	public override void Deactivate() {
		base.Deactivate();
	}

	public override void Reset() {
		base.Reset();
		SetState(null);
		myAnimation.Stop();
		myAnimation["Cae"].time = 0;
		// The state is enabled only around Sample, so frame 0 is applied to the pose without the
		// clip being left to play.
		myAnimation["Cae"].enabled = true;
		myAnimation.Sample();
		myAnimation["Cae"].enabled = false;
	}

	private void StateIdleOnEnter() {
		tag = "Wall";
	}

	private void StateIdleOnUpdate() {

	}

	private void StateIdleOnExit() {

	}


	private void StateFallOnEnter() {
		tag = "Enemy";
	}
	
	private void StateFallOnUpdate() {
		// Here currentState is stateFall, so the fall lasts one second of state time before idle.
		if (currentState.time >= 1.0f) {
			SetState(stateIdle);
		}
	}
	
	private void StateFallOnExit() {
		
	}
}
