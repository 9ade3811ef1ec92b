/*
 * A defending unit that slows AttackingUnits while they are inside its trigger and, if
 * destructable, loses health for each one present. Entering units are added to unitsInRange and
 * have both their speedModifier and NavMeshAgent speed multiplied by speedModifier; leaving units
 * that were listed have both divided back. Attack, when the time stored in lastAttackTime has
 * passed, subtracts unitsInRange.Count * secondsPerAttack from health, resizes the health bar, and
 * at zero or below ends the game through HEALTH and destroys the tower.
 */
using UnityEngine;

public class SodaSpillTower : DefendingUnit
{
    public float speedModifier;
    public float health;
    public bool destructable;
    public Transform healthBar;
    private float maxHealth;

    public GameObject packageModel;
    public GameObject chewedModel;

    public override void Start()
    {
        base.Start();
        // The inspector health value at start becomes the full-bar reference.
        maxHealth = health;
    }

    public override void Attack()
    {
        if (Time.time < lastAttackTime) return;
        if (destructable)
        {
            // Example: three units inside with secondsPerAttack 2 remove 6 health per attack.
            health -= unitsInRange.Count * secondsPerAttack;
            UpdateHealthBar();
            if (health <= 0)
            {
                if (UseDebug) Debug.Log("Tower Destroyed!");

                GameObject.FindObjectOfType<HEALTH>().GameOver();

                Destroy(gameObject);
            }
        }

        lastAttackTime = Time.time + secondsPerAttack;
    }

    private void UpdateHealthBar()
    {
        if (healthBar)
        {
            healthBar.gameObject.SetActive(true);
            // Only the z axis scales, so 40 of 100 health shows the bar at 0.4 depth.
            healthBar.localScale = new Vector3(1, 1, health / maxHealth);
        }
    }

    public override void OnTriggerEnter(Collider c)
    {
        AttackingUnit atkUnit = c.GetComponent<AttackingUnit>();
        if (atkUnit == null)
        {
            if (UseDebug) Debug.Log(c.name + " Unit is not intruder");
            return;
        }

        if (UseDebug) Debug.Log("Added unit to queue");
        unitsInRange.Add(atkUnit);
        atkUnit.speedModifier *= speedModifier;
        atkUnit.GetComponent<UnityEngine.AI.NavMeshAgent>().speed *= speedModifier;
        if (attackSound != null) attackSound.Play();
    }

    public override void OnTriggerExit(Collider c)
    {
        AttackingUnit atkUnit = c.GetComponent<AttackingUnit>();
        if (atkUnit == null)
        {
            if (UseDebug) Debug.Log("Unit is not intruder");
            return;
        }
        else if (unitsInRange.Contains(atkUnit))
        {
            if (UseDebug) Debug.Log("Added removed from queue");
            unitsInRange.Remove(atkUnit);
            atkUnit.speedModifier /= speedModifier;
            atkUnit.GetComponent<UnityEngine.AI.NavMeshAgent>().speed /= speedModifier;
        }
        else
        {
            if (UseDebug) Debug.Log("Unit was never in queueueue");
        }
    }

    // Called by droid's PlaceDefender() function to change the model
    // to a chewed one.
    public override bool PlaceDefender()
    {
        chewedModel.SetActive(true);
        packageModel.SetActive(false);

        return base.PlaceDefender();
    }
}
