using UnityEngine;

using UnityEngine.AI;


public class NavmeshTest : MonoBehaviour {

    public Transform target;
    private NavMeshAgent agent;

    // Use this for initialization
    void Start () {
        agent = GetComponent<NavMeshAgent>();
    }
	
	// Update is called once per frame
	void Update () {

		// Sends the agent to the target's current position only when Space is pressed; it does not
		// follow the target after that.
		if (Input.GetKeyDown(KeyCode.Space))
        {
            agent.SetDestination(target.position);
        }
	}
}
