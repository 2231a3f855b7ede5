/*
 * Loops one of two talk clips, picked at random, and later swaps to a random one of them on a
 * repeating timer.
 */
using UnityEngine;

public class TalkingRoach : OptimizedGameObject
{
    private float dir;
    public float speed = 25f;

    private void NewTalk()
    {
        base.myAnimation.CrossFade("Platica" + Random.Range(1, 3));
    }

    private void Start()
    {
        base.myAnimation["Platica1"].normalizedSpeed = this.speed;
        base.myAnimation["Platica1"].wrapMode = WrapMode.Loop;
        base.myAnimation["Platica2"].normalizedSpeed = this.speed;
        base.myAnimation["Platica2"].wrapMode = WrapMode.Loop;
        base.myAnimation.Play("Platica" + Random.Range(1, 3));
        // With speed 25 the timer repeats every 100 seconds; its first call runs at once.
        base.InvokeRepeating("NewTalk", 0f, this.speed * 4f);
    }
}
