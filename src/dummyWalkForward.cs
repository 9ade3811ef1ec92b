using UnityEngine;

public class dummyWalkForward : AttackingUnit
{

    // Use this for initialization
    protected void Start()
    {
        
    }

    // Update is called once per frame
    public override void Update()
    {
        // Walks straight along its own forward axis without using the NavMesh.
        transform.Translate(Vector3.forward * speedMax * speedModifier * Time.deltaTime);

    }
}
