/*
 * Lets the player buy attacking units from the UI: Spawn picks the soldier, dino or car prefab by
 * type, and if the cooldown has elapsed and attackerManager can afford the prefab's
 * deploymentCost, spends it, instantiates the unit at spawnPoint under grid, and restarts the
 * cooldown. Update advances the timer and shrinks the progress bar as the cooldown runs out.
 */
using UnityEngine;

public class SpawnUIManager : MonoBehaviour
{
    public Transform spawnPoint;
    public AttackerManager attackerManager;

    public enum UnitType
    {
        Soldier,
        Car,
        Dino
    }

    public GameObject soldier;
    public GameObject car;
    public GameObject dino;

    public Transform grid;

    public float cooldown = 1.0f;
    private float cooldownTimer = 0.0f;

    public UnityEngine.UI.Image progressBar;


    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        cooldownTimer += Time.deltaTime;

        // The bar's x scale is the remaining fraction: with cooldown 1 and 0.25 s elapsed it is
        // 0.75, and it stays at 0 once the timer passes cooldown.
        progressBar.transform.localScale = new Vector3(Mathf.Clamp((cooldown - cooldownTimer) / cooldown, 0.0f, 1.0f), 1, 1);
    }

    // pass 0 for a soldier, 1 for a dino, 2 for a car
    public void Spawn(int type)
    {
        if (cooldownTimer > cooldown)
        {
            int unitCost;
            switch (type)
            {
                case 0: // Enemy Soldier
                    // The cost is truncated to an int, so a deploymentCost of 30.9 charges 30.
                    unitCost = (int)soldier.GetComponent<AttackingUnit>().deploymentCost;

                    if (attackerManager.canAfford(unitCost))
                    {
                        attackerManager.spendMoney(unitCost);
                        Instantiate(soldier, spawnPoint.position, spawnPoint.rotation, grid);

                        // Only a successful purchase resets the timer; an unaffordable attempt
                        // leaves the cooldown ready.
                        cooldownTimer = 0;
                    }

                    break;

                case 1: // Trex
                    unitCost = (int)dino.GetComponent<AttackingUnit>().deploymentCost;

                    if (attackerManager.canAfford(unitCost))
                    {
                        attackerManager.spendMoney(unitCost);
                        Instantiate(dino, spawnPoint.position, spawnPoint.rotation, grid);

                        cooldownTimer = 0;
                    }


                    break;

                case 2: // Car
                    unitCost = (int)car.GetComponent<AttackingUnit>().deploymentCost;

                    if (attackerManager.canAfford(unitCost))
                    {
                        attackerManager.spendMoney(unitCost);
                        Instantiate(car, spawnPoint.position, spawnPoint.rotation, grid);

                        cooldownTimer = 0;
                    }

                    break;
            }
        }
    }
}
