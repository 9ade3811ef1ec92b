// Stand-in for unityutilities' Movement: Hand.cs only names it in a field.
using UnityEngine;

namespace unityutilities
{
    public class Movement : MonoBehaviour { }
}
