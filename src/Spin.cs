using UnityEngine;

public class Spin : MonoBehaviour
{
    public float speed = 1.0f;


    // Start is called before the first frame update
    void Start()
    {
        
    }


    // Update is called once per frame
    void Update()
    {
        // Rotates around local y at speed degrees per second.
        transform.Rotate(new Vector3(0, speed * Time.deltaTime, 0));
    }
}
