/*
 * Nudges the object's local position by a fixed step each time a configured key is pressed,
 * halving the step while left shift is held. GetKeyDown means each press moves once rather than a
 * held key moving continuously, and clearing a key string skips that direction.
 */
using UnityEngine;

namespace unityutilities
{
    public class AdjustPos : MonoBehaviour
    {
        // Start is called before the first frame update
        void Start()
        {
        }

        public float amount = 0.01f;
        public string up = "e";
        public string down = "q";
        public string left = "a";
        public string right = "d";
        public string forward = "w";
        public string back = "s";

        // Update is called once per frame
        void Update()
        {
            float realAmount;
            if (Input.GetKey(KeyCode.LeftShift))
            {
                // With the default amount 0.01, a shifted press moves 0.005.
                realAmount = amount / 2;
            }
            else
            {
                realAmount = amount;
            }

            // Translate works in local space, and as written up and down step along z while
            // forward and back step along y.
            if (up != "" && Input.GetKeyDown(up))
            {
                transform.Translate(0, 0, realAmount);
            }

            if (left != "" && Input.GetKeyDown(left))
            {
                transform.Translate(-realAmount, 0, 0);
            }

            if (down != "" && Input.GetKeyDown(down))
            {
                transform.Translate(0, 0, -realAmount);
            }

            if (right != "" && Input.GetKeyDown(right))
            {
                transform.Translate(realAmount, 0, 0);
            }

            if (back != "" && Input.GetKeyDown(back))
            {
                transform.Translate(0, -realAmount, 0);
            }

            if (forward != "" && Input.GetKeyDown(forward))
            {
                transform.Translate(0, realAmount, 0);
            }
        }
    }
}
