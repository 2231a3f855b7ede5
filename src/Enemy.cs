/*
 * Base for state-machine enemies: Awake finds the object named Roach so subclasses can aim at it,
 * and isActive records whether something has activated the enemy.
 */
using UnityEngine;

public class Enemy : FiniteStateMachine {
	
	[System.NonSerialized]
	public bool isActive;

	public AudioClip[] audioClips;

	protected Roach roach;

	protected override void Awake() {
		base.Awake();
		roach = GameObject.Find("Roach").GetComponent<Roach>();
	}
	
	public virtual void Activate() {
		isActive = true;
	}
	
	public virtual void Deactivate() {
		isActive = false;
	}
	
	public virtual void Stop() {
		myAnimation.Stop();
		SetState(null);
	}

	public virtual void Reset() {
		
	}
}
