using UnityEngine;

/// <summary>
/// Tower that never attacks on its own, because Update is emptied.
/// </summary>
public class ExampleTriggeredTower : DefendingUnit
{
    // Overriding the update function to nothing because the guns only shoot when
    // a enemy is withen there collider
    public override void Update(){

    }
}
