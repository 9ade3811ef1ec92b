/*
 * Drives one controller hand: pressing the grip inside a spawner or grabbable trigger grabs the
 * object by adding a CopyTransform that follows this hand, and releasing the grip tries to place
 * it. While something is held, each frame refreshes the ghost of a wall or defending unit and
 * disables its collider. On release, PlaceWall or PlaceDefender decides whether the object stays;
 * a failed placement destroys it, and the follow component is removed either way. The paired
 * otherHand is read so that one hand does not grab what the other is holding.
 */
using UnityEngine;
using unityutilities;

public class Hand : MonoBehaviour
{
    public OVRInput.Controller thisController;
    Transform lastTouched = null;
    public Hand otherHand;
    /// <summary>
    /// The follow component on the held object, which is non-null while something is held.
    /// </summary>
    CopyTransform lastGrabbed = null;
    public Movement m;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // The ghost refresh runs before the release test, so a grip release places from this
        // frame's pose.
        if (lastGrabbed != null) {
            Grabbing();
        }
        if (OVRInput.GetUp(OVRInput.Button.PrimaryHandTrigger, thisController))
        {
            if (lastGrabbed != null) {
                Release();
            }
        }
    }

    void Grabbing() {
        // check every update if its a wall so we can snap to the grid
        Wall w = lastGrabbed.GetComponent<Wall>();
        if (w != null)
        {
            w.UpdateGhost();
            // disable the box collider on the wall until released so it doesnt hit the player
            if (w.GetComponent<Collider>().enabled) w.GetComponent<Collider>().enabled = false;
        }
        // check every update if its a unit, update the ghost
        DefendingUnit du = lastGrabbed.GetComponent<DefendingUnit>();
        if (du != null)
        {
            du.UpdateGhost();
            if (du.GetComponent<Collider>() != null && du.GetComponent<Collider>().enabled) du.GetComponent<Collider>().enabled = false;
        }
    }

    void Release() {

        Wall w = lastGrabbed.GetComponent<Wall>();
        if (w != null)
        {
            bool result = w.PlaceWall();
            if (!result) {
                Destroy(lastGrabbed.gameObject);
            }
        }
        // if its a unit, try to place it
        DefendingUnit du = lastGrabbed.GetComponent<DefendingUnit>();
        if (du != null)
        {
            bool result = du.PlaceDefender();
            if (!result) {
                Destroy(lastGrabbed.gameObject);
            }
        }
        // Removes only the follow component; a placed object stays where the grid put it.
        Destroy(lastGrabbed);
        lastGrabbed = null;
    }

    void OnTriggerStay(Collider other) {
        lastTouched = other.transform;
        if (other.CompareTag("spawner")) {
            if (OVRInput.GetDown(OVRInput.Button.PrimaryHandTrigger, thisController)) {
                Spawner s = other.GetComponent<Spawner>();
                if (s != null) {
                    GameObject go = s.spawnObject();
                    if (go != null) {
                        // The spawned object replaces other, so the grabbable check below can take
                        // it on the same grip press.
                        other = go.GetComponent<Collider>();
                    }
                }

            }
            
        }
        if (other.CompareTag("grabbable")) {
            if (OVRInput.GetDown(OVRInput.Button.PrimaryHandTrigger, thisController)) {
                // work around for jank grab bug
                if (otherHand.lastGrabbed != null) {
                    // Returning here also skips the yoyo and tower checks for this frame.
                    if (otherHand.lastGrabbed.gameObject.GetInstanceID() == other.gameObject.GetInstanceID()) {
                        // other hand is already grabbing this, return early
                        return;
                    }
                }
                // Grabbing again while already holding something drops the old object's follow
                // component without trying to place it.
                if (lastGrabbed != null) {
                    // we've already put a CopyTransform on
                    Destroy(lastGrabbed);
                }
                lastGrabbed = other.gameObject.AddComponent<CopyTransform>();
                // These offsets record the object's pose relative to the hand at grab time, so it
                // keeps that grip rather than jumping to the hand's origin.
                Vector3 localPosOffset = transform.InverseTransformPoint(lastGrabbed.transform.position);
                Quaternion localRotOffset = Quaternion.Inverse(lastGrabbed.transform.rotation) * transform.rotation;
                lastGrabbed.target = transform;
                lastGrabbed.followPosition = true;
                lastGrabbed.followRotation = true;
                lastGrabbed.useFixedUpdatePos = false;
                lastGrabbed.useFixedUpdateRot = false;
                lastGrabbed.positionOffsetCoordinateSystem = Space.Self;
                lastGrabbed.positionOffset = localPosOffset;
                lastGrabbed.rotationOffsetCoordinateSystem = Space.Self;
                lastGrabbed.rotationOffset = localRotOffset;
                lastGrabbed.positionFollowType = CopyTransform.FollowType.Velocity;
                lastGrabbed.rotationFollowType = CopyTransform.FollowType.Velocity;
                lastGrabbed.snapIfAngleGreaterThan = 90f;
                lastGrabbed.snapIfDistanceGreaterThan = 1f;

            }
        }
        // yoyo activation
        if (other.gameObject.GetComponent<YoYoSelect>() != null) {
            if (OVRInput.GetDown(OVRInput.Button.PrimaryIndexTrigger, thisController)) {
                other.gameObject.GetComponent<YoYoSelect>().select();
            }
        }
        AreaEffectTower aet = other.gameObject.GetComponent<AreaEffectTower>();
        if (aet) {
            if (aet.placedOnGround) {
                Destroy(aet.GetComponent<BoxCollider>());
            }
        }
    }
}
