using UnityEngine;

/// <summary>
/// Base projectile: flies along dir in local space and damages the first AttackingUnit it triggers
/// on, then is destroyed.
/// </summary>
public class Projectile : MonoBehaviour
{
    public Vector3 dir; // should ve normalized direction vector of where the projectile should move

    public float damage; // how much damage the projectile deals on single impact
    public float lifespan; // vefore the object self destructs
    public float speed;
    [SerializeField] protected AudioSource attackSound;

    // Start is called before the first frame update
    public virtual void Start()
    {
        // Destroyed after lifespan seconds even if it never hits anything.
        Invoke("SelfDestruct", lifespan);
    }

    // Update is called once per frame
    public virtual void Update()
    {
        // Translate uses local space, so dir is relative to the projectile's own rotation; an
        // unnormalized dir scales the speed.
        transform.Translate(dir * speed * Time.deltaTime);
    }

    public virtual void OnTriggerEnter(Collider c)
    {
        AttackingUnit atkUnit = c.GetComponent<AttackingUnit>();
        if (atkUnit == null) 
            atkUnit = c.GetComponentInChildren<AttackingUnit>();
        if (atkUnit == null) 
            atkUnit = c.GetComponentInParent<AttackingUnit>();

        if(atkUnit == null) 
        {
            Debug.Log(c.name + " is not an intruder unit ughfufg");
            return;
            
        }

        // Only the first unit touched is damaged, because the projectile destroys itself right
        // after.
        atkUnit.Damage(damage);
        if (attackSound != null) attackSound.Play();
        SelfDestruct();
    }


    

    public virtual void SelfDestruct()
    {
        Destroy(gameObject);
    }
}
