/*
 * Loops a jump clip after a random start delay and, while Rotate is set, eases the yaw toward a
 * new random heading every few seconds.
 */
using UnityEngine;

public class JumpingRoach : OptimizedGameObject
{
    private float dir;
    public float speed = 1.25f;
    public bool Rotate = true;

    private void NewRotation()
    {
        this.dir = Random.Range(0, 360);
    }

    private void Start()
    {
        base.myAnimation["Brinco"].normalizedSpeed = this.speed;
        base.myAnimation["Brinco"].wrapMode = WrapMode.Loop;
        // A delay of up to one second offsets this object's jumping from others started at the
        // same moment.
        base.Invoke("StartJumping", Random.Range(0f, 1f));
    }

    private void StartJumping()
    {
        base.myAnimation.Play("Brinco");
        base.InvokeRepeating("NewRotation", 0f, this.speed * 2f);
    }

    private void Update()
    {
        if (this.Rotate)
        {
            this.myTransform.localEulerAngles = new Vector3(0f, Mathf.LerpAngle(this.myTransform.localEulerAngles.y, this.dir, Time.deltaTime), 0f);
        }
    }
}
