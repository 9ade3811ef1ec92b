/*
 * Projectile that moves along dir, randomly bending and renormalizing it on roughly 15% of frames.
 */
using UnityEngine;

public class Bubble : Projectile
{
    public override void Update()
    {
        if(Random.Range(0, 1000) > 850) 
        {
            dir += Random.onUnitSphere * 0.15f;
            dir.Normalize();
        }
        transform.Translate(dir * speed * Time.deltaTime);
    }
}
