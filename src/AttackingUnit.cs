/*
 * Base attacking unit that sends a NavMeshAgent toward the object tagged home, loses health
 * through Damage, shows the remaining share on a health bar and destroys its GameObject when
 * health runs out.
 */
using UnityEngine;
using UnityEngine.AI;

public class AttackingUnit : MonoBehaviour
{
    protected static bool UseDebug = true;

    public float health;
    public float speedMax;
    public float deploymentCost;
    public float speedModifier = 1;
    [SerializeField]
    protected AudioSource damagedSound;
    [SerializeField]
    protected AudioSource deathSound;
    protected Transform target;
    protected NavMeshAgent agent;

    public Transform healthBar;
    private float maxHealth;
    protected virtual void Start()
    {
        // Starting health is kept as the full-health reference for the bar ratio.
        maxHealth = health;
        GameObject home = GameObject.FindGameObjectWithTag("home");
        if(home)
        {
            target = home.transform;
            agent = GetComponent<NavMeshAgent>();
            agent.SetDestination(target.position);
        }
    }

    private void UpdateHealthBar()
    {
        healthBar.gameObject.SetActive(true);

        // Only z is scaled by the health ratio: 30 of 100 health gives 0.3.
        healthBar.localScale = new Vector3(1, 1, health / maxHealth);
    }

    public void Damage(float amount)
    {
        if (UseDebug) Debug.Log("Unit damaged");
        health -= amount;

        UpdateHealthBar();

        // A unit dies once its health reaches zero.
        if (health <= 0)
        {
            if (deathSound != null) deathSound.Play();
            DestroyUnit();
        }
        else
        {
            if (damagedSound != null) damagedSound.Play();
        }
    }

    protected void DestroyUnit()
    {
        if (UseDebug) Debug.Log("Unit destroyed");
        // After destruction, references to this unit compare equal to null, which is how towers
        // detect and prune dead entries.
        Destroy(this.gameObject);
    }

    virtual public void Update()
    {

    }
}
