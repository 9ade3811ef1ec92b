/*
 * Moves the camera with arrow or WASD keys, mouse scroll for height and right-button drag,
 * clamping position to configured x, height and z ranges each frame.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{

    public float speed;
    public Vector2 heightLimits = new Vector2(3, 15);
    public Vector2 xLimits = new Vector2(0, 16);
    public Vector2 zLimits = new Vector2(0, 32);
    public float scrollSensitivity;
    public float mouseSensitivity;

    public Camera cam;

    private Vector3 lastPosition;

    void Start()
    {
        // Activates the second display when more than one is connected.
        if (Display.displays.Length > 1) Display.displays[1].Activate();
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetKey(KeyCode.RightArrow) || Input.GetKey("d"))
        {
            // Translate uses the object's local axes, so keyboard movement follows its rotation.
            transform.Translate(Vector3.right * speed * Time.deltaTime);
        }

        if (Input.GetKey(KeyCode.LeftArrow) || Input.GetKey("a"))
        {
            transform.Translate(Vector3.left * speed * Time.deltaTime);
        }

        if (Input.GetKey(KeyCode.DownArrow) || Input.GetKey("s"))
        {
            transform.Translate(Vector3.back * speed * Time.deltaTime);
        }

        if (Input.GetKey(KeyCode.UpArrow) || Input.GetKey("w"))
        {
            transform.Translate(Vector3.forward * speed * Time.deltaTime);
        }

        // Scrolling up lowers the camera, applied along world y.
        transform.position += new Vector3(0, -Input.mouseScrollDelta.y * scrollSensitivity, 0);

        // Each Vector2 is a min and max pair: x 20 with xLimits (0,16) becomes 16.
        float clampedY = Mathf.Clamp(transform.position.y, heightLimits.x, heightLimits.y);
        float clampedX = Mathf.Clamp(transform.position.x, xLimits.x, xLimits.y);
        float clampedZ = Mathf.Clamp(transform.position.z, zLimits.x, zLimits.y);

        Vector3 clampedPos = new Vector3(clampedX, clampedY, clampedZ);

        transform.position = clampedPos;

        // The drag below runs after clamping, so its movement is only clamped on the next frame.
        if (Input.GetMouseButtonDown(1))
        {
            lastPosition = Input.mousePosition;
        }

        if (Input.GetMouseButton (1))
        {
            Vector3 diff = Input.mousePosition - lastPosition;

            transform.Translate(diff.x * mouseSensitivity, diff.y * mouseSensitivity, 0);
            lastPosition = Input.mousePosition;
        }
    }
}
