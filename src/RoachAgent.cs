/*
 * Wanders a creature over uneven ground. A self-rescheduling timer picks a new heading and either
 * a crawl or a stop. Each physics step lifts the body onto the surface below, tilts it toward that
 * surface and steps forward, and it turns around when a ray ahead hits something within one unit.
 * A player-tagged trigger forces a new choice at once.
 */
using UnityEngine;

public class RoachAgent : OptimizedGameObject
{
    public float currentSpeed;
    private Quaternion targetRotation;
    private float dir = 90f;
    public float rotationSpeed;
    private bool run;

    private void FixedUpdate()
    {
        // The run flag makes animation and sound change only when movement starts or stops, not on
        // every step.
        if (Mathf.Abs(this.currentSpeed) > 0.01f)
        {
            if (!this.run)
            {
                this.run = true;
                base.myAnimation.Play("Run");
                base.audio.Play();
            }
        }
        else if (this.run)
        {
            this.run = false;
            base.myAnimation.CrossFade("Idle", 0.5f);
            base.audio.Stop();
        }
        RaycastHit hit;
        if (Physics.Raycast(base.transform.position, -Vector3.up, out hit, 100f))
        {
            // Keeps the pivot 0.25 above the ground hit; if the downward ray finds nothing within
            // 100 units, the height is left unchanged.
            base.transform.position = new Vector3(base.transform.position.x, (base.transform.position.y - hit.distance) + 0.25f, base.transform.position.z);
        }
        this.targetRotation = Quaternion.FromToRotation(Vector3.up, hit.normal) * Quaternion.Euler(0f, this.dir, 0f);
        base.transform.rotation = Quaternion.Lerp(base.transform.rotation, this.targetRotation, 0.25f);
        Vector3 direction = base.transform.TransformDirection(Vector3.forward * this.currentSpeed);
        if (!Physics.Raycast(base.transform.position, direction, out hit, 1f))
        {
            base.transform.Translate(Vector3.forward * this.currentSpeed);
        }
        else
        {
            // When the way ahead is blocked, the heading flips by 180 degrees instead of moving
            // this step.
            this.dir += 180f;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            // The pending change is dropped, so one self-rescheduling chain runs at a time.
            base.CancelInvoke("SetRandomDirectionAndSpeed");
            this.SetRandomDirectionAndSpeed();
        }
    }

    private void SetRandomDirectionAndSpeed()
    {
        this.dir += Random.Range(-90, 90);
        // The integer overload gives 0 to 4; results 2, 3 or 4 crawl, so about three choices in
        // five move.
        if (Random.Range(0, 5) > 1)
        {
            this.currentSpeed = 0.1f;
        }
        else
        {
            this.currentSpeed = 0f;
        }
        // The next change comes after 1 or 2 seconds.
        base.Invoke("SetRandomDirectionAndSpeed", Random.Range(1, 3));
    }

    private void Start()
    {
        this.myAnimation["Run"].normalizedSpeed = 4f;
        this.myAnimation["Run"].wrapMode = WrapMode.Loop;
        this.myAnimation["Idle"].normalizedSpeed = 0.5f;
        this.myAnimation["Idle"].wrapMode = WrapMode.Loop;
        this.myAnimation.Play("Idle");
        this.SetRandomDirectionAndSpeed();
    }
}
