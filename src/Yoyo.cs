/*
 * Projectile that never moves itself and whose SelfDestruct does nothing.
 */
using UnityEngine;

public class Yoyo : Projectile
{
    public override void SelfDestruct()
    {
    }

    public override void Update()
    {
    }
}
