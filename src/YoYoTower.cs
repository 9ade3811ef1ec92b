using System.Collections;
using UnityEngine;

/// <summary>
/// Drops a spinning yoyo under physics, then snaps it back after cooldown seconds.
/// </summary>
public class YoYoTower : DefendingUnit
{
    public GameObject YoYoObject;
    //How long the rope/yoyo thing stays out for
    public float cooldown = 15f;
    public MeshCollider cylinderCollider;
    private Rigidbody rb;
    private Vector3 defaultPos;
    private Quaternion defaultRot;
    private bool extended = false;

    public override void Start()
    {
        base.Start();

        // The rigidbody comes from YoYoObject, which must have one.
        rb = YoYoObject.GetComponent<Rigidbody>();
        //Tell the rigidbody to spin super fast when the time comes
        rb.maxAngularVelocity = 100000f;
    }

 
    /// <summary>
    /// Empty on purpose, so the base Update's attack loop never runs; attacks come only from
    /// outside calls.
    /// </summary>
    public override void Update()
    {
     
    }

    public override void Attack()
    {
        //If it's still out, don't let it do anything yet
        if (extended == true) { return; }
        // Set before the coroutine starts so repeated calls are ignored until Return finishes.
        extended = true;
        //Wait until the object returns
        StartCoroutine(Return());
        //Allow gravity to take over to drop it down
        rb.useGravity = true;
        //Cease all form of kinematic control
        rb.isKinematic = false;
        //Spin the yoyo around the axis
        rb.AddTorque(transform.forward * 150f);

        if (attackSound != null) attackSound.Play();
    }

    public IEnumerator Return()
    {
        // Waits the full cooldown no matter what the yoyo hits.
        yield return new WaitForSeconds(cooldown);
        extended = false;
        //Re-enable gravity and kinematics
        rb.useGravity = false;
        // Kinematic before the snap, so the teleport isn't fought by leftover physics velocity.
        rb.isKinematic = true;
        //Snap back to use the old initial positions
        YoYoObject.transform.position = defaultPos;
        YoYoObject.transform.rotation = defaultRot;
    }

    // This method is called when the player "emplaces a turret", using
    // this turret as their last "ensure placement" method.
    public override bool PlaceDefender()
    {
        // Diable all colliders but extra activeated collider.
        gameObject.GetComponent<Collider>().enabled = false;
        // The cylinder collider takes over as the yoyo's hit area after placement.
        cylinderCollider.enabled = true;

        if (base.PlaceDefender())
        {
            // Save initial defaul length
            defaultPos = YoYoObject.transform.position;
            defaultRot = YoYoObject.transform.rotation;
            return true;
        }

        else return false;
    }
}
