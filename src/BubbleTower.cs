/*
 * Tower that, once its cooldown passes, drops destroyed entries from unitsInRange and launches a
 * bubble projectile from spawnPoint carrying damagePerAttack.
 */
using UnityEngine;

public class BubbleTower : DefendingUnit
{

    public GameObject bubblePrefab;
    public Transform spawnPoint;
    public Transform pivot;

    public override void Attack()
    {
        if (Time.time < lastAttackTime)
        {
            return;
        }

        int random = Random.Range(0, unitsInRange.Count);

        if (unitsInRange.Count > 0)
        {
            // Integer Random.Range excludes its upper bound; null entries are removed and a new
            // index drawn until a live unit is found or the list empties.
            while (unitsInRange[random] == null)
            {
                unitsInRange.RemoveAt(random);
                random = Random.Range(0, unitsInRange.Count);

                if (unitsInRange.Count == 0)
                {
                    return;
                }
            }
        }

        // Direction is pivot forward tilted down: forward (0,0,1) becomes about (0,-0.33,0.94).
        Vector3 forward = (pivot.forward + (Vector3.down * .35f)).normalized;


        Projectile bubble = Instantiate(bubblePrefab, spawnPoint.position, Quaternion.identity).GetComponent<Projectile>();

        bubble.damage = damagePerAttack;
        bubble.dir = forward.normalized;
        lastAttackTime = Time.time + secondsPerAttack;
    }
}
