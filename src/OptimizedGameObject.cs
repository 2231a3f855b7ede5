/*
 * Caches its Transform, Animation and AudioSource in Awake; when model is set, it also caches the
 * model's Transform and takes the Animation from the model or its children instead. Subclasses can
 * override CacheComponents.
 */
using UnityEngine;

public class OptimizedGameObject : MonoBehaviour
{
	[HideInInspector] public Transform  myTransform;
	
	protected Animation myAnimation;
	protected AudioSource myAudio;
	
	public GameObject model;
	protected Transform  modelTransform;
	
	public virtual void CacheComponents()
	{
		myTransform = GetComponent<Transform>();
		myAnimation = GetComponent<Animation>();
		myAudio	    = GetComponent<AudioSource>();
		
		if (model != null)
		{
			modelTransform = model.GetComponent<Transform>();
			myAnimation    = model.GetComponentInChildren<Animation>();
		}
	}
	
	void Awake()
	{
		CacheComponents();
	}
}
