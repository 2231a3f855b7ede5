using UnityEngine;

public class FiniteStateMachine : OptimizedGameObject 
{
	
	public class State {

		public delegate void FunctionCall();
		public FunctionCall onEnterDelegate;
		public FunctionCall onUpdateDelegate;
		public FunctionCall onExitDelegate;

		public float speed = 1;
		public float startTime;
		public float time;
		
		public AnimationState animationState;
		public float animationStateSpeed = 1; 
		public float animationStateCrossFadeSpeed = 0.3f; 
		public AudioClip audioClip;
		public bool forceAnimationSync;
		
		public State(FunctionCall onEnterFunc, FunctionCall onUpdateFunc, FunctionCall onExitFunc) {
			onEnterDelegate = onEnterFunc; 
			onUpdateDelegate = onUpdateFunc; 
			onExitDelegate = onExitFunc; 

			speed = 1;
		}
		
		public State(FunctionCall onEnterFunc, FunctionCall onUpdateFunc, FunctionCall onExitFunc, float inSpeed) {
			onEnterDelegate = onEnterFunc; 
			onUpdateDelegate = onUpdateFunc; 
			onExitDelegate = onExitFunc; 

			speed = inSpeed; 
		}	
		
		public void AssignAnimationState(AnimationState _animationState, float _animationStateSpeed, float _animationStateCrossFadeSpeed) {
			animationState = _animationState;
			animationStateSpeed = _animationStateSpeed;
			animationStateCrossFadeSpeed = _animationStateCrossFadeSpeed;
		}
		
		public void AssignAudioClip(AudioClip _audioClip) {
			audioClip = _audioClip;
		}
		
	}
	
	public State currentState;
	public State previousState;
	
	[HideInInspector] protected float internalTime;
	private float lastStateSwitchTime;
	
	public float baseSpeed = 1;
	[HideInInspector] public float speed = 1;

	protected virtual void Awake () {
		CacheComponents();
		SetupStates();

		speed = baseSpeed;
	}
	
	protected float accumulatedStateTime {
		// Scaled elapsed time since the last switch to a different state; re-entering the same
		// state keeps the clock running. A state speed of 2 with a global speed of 1 makes 4 real
		// seconds count as 2.
		get { return currentState != null ? (internalTime - lastStateSwitchTime) * (1/currentState.speed) * speed : 0; }
	}

	protected virtual void SetupStates() {
		// declare objects for states here
	}

	public void SetNullState() {
		SetState(null);
	}
	

	public void SetState(State state) {
		
		// On Exit from current State
		
		if (currentState != null) {
			// The exit delegate is called without a null check, so every state needs all three
			// delegates assigned.
			currentState.onExitDelegate();	
		}
		
		// Store current State Onto previousState and assign New State to currentState
		
		previousState = currentState;
		
		currentState = state;
		
		
		// On Enter into New State, call all necessary events
		
		
		if (state != null) {
			// The start time is set before onEnter runs, so state.time counts from this moment
			// even if onEnter switches state again.
			state.startTime = internalTime;
			
			state.onEnterDelegate();	
			
			if (state.audioClip != null) {
				myAudio.PlayOneShot(state.audioClip);
			}
			
			if (state.animationState != null) {
				PlayStateAnimation(state);
			}
		}
		
		
		// Set the Last time from current State, used by the accumulated time state
		
		if (state != previousState) {
			lastStateSwitchTime = internalTime;
		}
	}
	
	// Play Animation set in current State
	
	public void PlayStateAnimation(State state) {
		// Multiplying by the clip length makes a state speed of 1 play the whole clip in one
		// second. A 2 s clip at speed 1 plays at 2x.
		state.animationState.speed = state.animationState.length * state.animationStateSpeed * (1/state.speed) * speed;
		
		if (state.forceAnimationSync) {
			myAnimation.Stop(state.animationState.name);
			myAnimation.Play(state.animationState.name);
		} else {
			// The crossfade is shortened as the global speed rises, so at speed 2 a 0.3 s fade
			// becomes 0.15 s.
			myAnimation.CrossFade(state.animationState.name, state.animationStateCrossFadeSpeed * (1/speed));
		}
		
	}
	
	// Gets the next State

	public virtual void GetNextState() {
	}
	
	// This is for a global update that is not State-dependent
	
	protected virtual void GlobalUpdate() {
	}
	
	// Update time and Update callbacks

	private void Update () {

		internalTime += Time.deltaTime;
		
		GlobalUpdate();
		
		if (currentState != null) {
			// A state speed of 0 divides by zero here and in accumulatedStateTime.
			currentState.time = (internalTime - currentState.startTime) * (1/currentState.speed) * speed;	
			currentState.onUpdateDelegate();
		}
	
	}

	
}
