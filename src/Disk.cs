/*
 * Projectile moving straight along dir, scaled by speed per frame.
 */
using UnityEngine;

public class Disk : Projectile
{
    public override void Update()
    {
        transform.Translate(dir * speed * Time.deltaTime);
    }
}
