using UnityEngine;

//Makes a cylinder pretend to be a string
public class StringResizer : MonoBehaviour
{
    public GameObject yoyoString;
    public Transform endPoint0;
    public Transform endPoint1;

    void Update()
    {
        //Distance * 58f because arbitrary
        yoyoString.transform.localScale = new Vector3((endPoint1.position - endPoint0.position).magnitude * 58f, yoyoString.transform.localScale.y, yoyoString.transform.localScale.z);
        //Positions the object relative to point one plus half (?) to expand in the right direction
        yoyoString.transform.position = endPoint0.position + (endPoint1.position - endPoint0.position) / 2f;
        // Local x is aimed along the string, matching the axis being scaled.
        yoyoString.transform.right = (endPoint1.position - endPoint0.position).normalized;
    }
}
