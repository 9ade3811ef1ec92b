/*
 * Area tower that records each attacking unit entering its trigger and, once its cooldown passes,
 * damages every live recorded unit in one call, pruning destroyed ones from the shared
 * unitsInRange list.
 */
using UnityEngine;

public class AreaEffectTower : DefendingUnit
{

    virtual public void OnTriggerEnter(Collider c)
    {
        AttackingUnit unit = c.GetComponent<AttackingUnit>();
        if (unit == null) return;
        if (unitsInRange.Contains(unit)) return;

        if (attackSound != null) attackSound.Play();

        if (UseDebug) Debug.Log("Added unit to queue");
        unitsInRange.Add(unit);
    }

    public override void Attack()
    {
        // lastAttackTime holds the earliest time of the next attack, set below to now plus
        // secondsPerAttack.
        if(Time.time < lastAttackTime)
        {
            return;
        }

        int count = unitsInRange.Count;
        for (int i = 0; i < count; i++)
        {
            if (unitsInRange[i] != null)
            {
                unitsInRange[i].Damage(damagePerAttack);

                if (attackSound != null) attackSound.Play();
                lastAttackTime = Time.time + secondsPerAttack;

                if (UseDebug) Debug.Log("Attacking unit");
            }
            else
            {
                // Destroyed units compare equal to null; removal shifts later entries down, so i
                // and count step back to revisit that index.
                unitsInRange.RemoveAt(i);
                i--;
                count--;
            }
        }
        
    }
}
