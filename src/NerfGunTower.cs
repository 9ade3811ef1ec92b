using UnityEngine;
using unityutilities;

/// <summary>
/// Tower whose own Start and Update hide the base ones without overriding them, so the unit's
/// Update runs this empty body and never attacks automatically.
/// </summary>
public class NerfGunTower : DefendingUnit
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void Attack(){
        
    }
}
