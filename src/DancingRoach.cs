/*
 * Loops six dance clips, switching to a random clip and a random facing on a timer while each
 * frame eases the yaw toward that facing.
 */
using UnityEngine;

public class DancingRoach : OptimizedGameObject
{
    public float currentSpeed;
    private Quaternion targetRotation;
    private float dir = 90f;
    public float rotationSpeed;
    private int move;
    private float speed = 1.25f;

    private void NewMove()
    {
        // The integer overload excludes the maximum, so this picks Baile1 through Baile6.
        this.move = Random.Range(1, 7);
        this.myAnimation.CrossFade("Baile" + this.move);
        this.dir = Random.Range(0, 360);
    }

    private void Start()
    {
        this.move = 1;
        // Clips Baile1 through Baile6 must exist; each loops at the shared speed.
        for (int i = 1; i < 7; i++)
        {
            string clipName = "Baile" + i;
            this.myAnimation[clipName].normalizedSpeed = this.speed;
            this.myAnimation[clipName].wrapMode = WrapMode.Loop;
        }
        // The first move fires at once, then every 2.5 seconds with the default speed of 1.25.
        base.InvokeRepeating("NewMove", 0f, this.speed * 2f);
    }

    private void Update()
    {
        this.myTransform.localEulerAngles = new Vector3(0f, Mathf.LerpAngle(this.myTransform.localEulerAngles.y, this.dir, Time.deltaTime), 0f);
    }
}
