using UnityEngine;

// Attach to an empty object, in the Unity Scene, in order to instantiate a random letter block object onto the object's position.
// One of the letter block objects contains the door.
// The extra empty gameobject is for debugging if the model doesn't work.
public class LetterBlockInstantiator : MonoBehaviour
{
    /// <summary>
    /// The last entry must be the door block; it is never chosen here.
    /// </summary>
    public GameObject[] letterBlocks;

    // Set the letter block for this spot.
    void Start()
    {
        // Randomly set the letter block for this spot - ignore the door.
        // (Random selection excludes max, so -1 needed to exclude the door, the last entry)
        GameObject newLetterBlock = Instantiate(letterBlocks[Random.Range(0, letterBlocks.Length - 1)], transform);

        // Ensures new letter block isn't offset or rotated differently.
        newLetterBlock.transform.localPosition = Vector3.zero;
        newLetterBlock.transform.localRotation = Quaternion.identity;

        // Delete the debug box
        Destroy(GetComponent<MeshFilter>());
        Destroy(GetComponent<MeshRenderer>());
    }
}
