/*
 * Overrides Update so it does no self-translation, and on a physical collision damages an
 * AttackingUnit found on the hit object, its children or its parents, then plays the attack sound
 * and destroys itself.
 */
using UnityEngine;

public class BouncyBall : Projectile
{
    public override void Update()
    {
    }

    public virtual void OnCollisionEnter(Collision c)
    {
        AttackingUnit atkUnit = c.gameObject.GetComponent<AttackingUnit>();
        if (atkUnit == null) 
            atkUnit = c.gameObject.GetComponentInChildren<AttackingUnit>();
        if (atkUnit == null) 
            atkUnit = c.gameObject.GetComponentInParent<AttackingUnit>();

        if(atkUnit == null) 
        {
            Debug.Log(c.gameObject.name + " is not an intruder unit ughfufg");
            return;
            
        }

        atkUnit.Damage(damage);
        if (attackSound != null) attackSound.Play();
        SelfDestruct();
    }
}
