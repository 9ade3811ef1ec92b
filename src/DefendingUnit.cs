using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base for towers and traps: tracks invaders inside a trigger sphere, damages them on a cooldown,
/// and places itself on the grid through GridManager when released.
/// </summary>
public class DefendingUnit : MonoBehaviour
{
    public GameObject ghostPrefab;
    GameObject ghost;

    /// <summary>
    /// Static, so it switches debug logging for every defending unit at once.
    /// </summary>
    protected static bool UseDebug= true;
    //must manually write in the cost of the unit
    public int unitCost;
    public bool placedOnGround;// false for defenders true for traps
    public float attackRange;// Range of sphere collider
    public float damagePerAttack; //damage per shot
    public float secondsPerAttack; //seconds between shots
    public bool attackAutomatically; //if the tower should attack without player input

    [SerializeField] protected bool isPlaced = false;
    [SerializeField] protected GameObject detectionSphere; // a child of the tower with a scalable sphere collider
    [SerializeField] protected AudioSource attackSound;
    protected float lastAttackTime;
    [SerializeField] protected List<AttackingUnit>  unitsInRange; //invaders inside the range of the unit

    // Start is called before the first frame update
    public virtual void Start()
    {
        // Units without a ghost prefab keep a null ghost, which the GridManager ghost and place
        // calls then receive as it is.
        if(ghostPrefab!=null){
            ghost = Instantiate(ghostPrefab,FindObjectOfType<GridManager>().transform);
            ghost.SetActive(false);
        }
        
        // starting the game with the radius properly showing
        detectionSphere.transform.localScale = Vector3.one * attackRange;
        // The list is rebuilt here, so anything assigned in the inspector is dropped at start.
        unitsInRange = new List<AttackingUnit>();
    }

    // Update is called once per frame
    public virtual void Update()
    {
        // An unplaced unit held in the hand never attacks, even if invaders already sit in its
        // trigger.
        if (isPlaced){
            if (attackAutomatically){
                Attack();
            }
        }
        
    }
    /// <summary>
    /// Hits only the oldest invader still in range, so targets are taken in the order they entered.
    /// </summary>
    public virtual void Attack(){
        
        // lastAttackTime holds the earliest time of the next shot, not the time of the last one;
        // for example a shot at 10s with secondsPerAttack 2 blocks until 12s.
        if(Time.time<lastAttackTime){// If you attacked too soon return
            return;
        }
        // If first unit is deleted, delete it from the queue
        while(unitsInRange.Count>0 && unitsInRange[0]==null){
            unitsInRange.RemoveAt(0);
            if(UseDebug)Debug.Log("Removing first unit");
        }

        // Damage the first unit in the queue
        if(unitsInRange.Count > 0){
            unitsInRange[0].Damage(damagePerAttack);
            if(attackSound!=null)attackSound.Play();
            // The cooldown starts only when something was hit, so an empty range leaves the unit
            // ready to fire at once.
            lastAttackTime = Time.time+secondsPerAttack; 
            if(UseDebug)Debug.Log("Attacking unit");
        }
        else{
            if(UseDebug)Debug.Log("No units in range");
        }
    }
    public virtual void OnTriggerEnter(Collider c){
        
        // Colliders without an AttackingUnit are ignored; Contains keeps one invader from being
        // queued twice when it has several colliders.
        AttackingUnit atkUnit = c.GetComponent<AttackingUnit>();
        // If another object enters the trigger field, check to see if it is an attackingunit and add it to the queue
        if(atkUnit == null) return;
        if(unitsInRange.Contains(atkUnit)){
            return;
        }
        if(UseDebug)Debug.Log("Added unit to queue");
        unitsInRange.Add(atkUnit);
    }
    /// <summary>
    /// An invader that leaves stops being a target; exits of untracked objects are only logged.
    /// </summary>
    public virtual void OnTriggerExit(Collider c){
        AttackingUnit atkUnit = c.GetComponent<AttackingUnit>();
        if(atkUnit == null){ 
            
            if(UseDebug)Debug.Log("Unit is not intruder");
            return;
        }
        if(unitsInRange.Contains(atkUnit)){
            if(UseDebug)Debug.Log("Added removed from queue");
            unitsInRange.Remove(atkUnit);
        }
        else{
            if(UseDebug)Debug.Log("Unit was never in queueueue");
        }
    }

    // separate update ghost function for traps and units

    public virtual void UpdateGhost(){
        
        // placedOnGround picks which grid rule applies: traps need an empty cell, defenders need a
        // wall or environment cell.
        if(placedOnGround)
            FindObjectOfType<GridManager>().updateTrapGhost(this, ghost);
        else
            FindObjectOfType<GridManager>().updateDefenderGhost(this, ghost);
    }

    /// <summary>
    /// Returns true only when the unit was paid for and snapped into place; on false the caller
    /// destroys the held object.
    /// </summary>
    public virtual bool PlaceDefender()
    {
        DefenderResourceManager drm = FindObjectOfType<DefenderResourceManager>();
        // Affordability is checked before any grid work; a unit the player cannot pay for fails with
        // the fail sound.
        GridManager gm=FindObjectOfType<GridManager>();
        if(!drm.canAfford(unitCost))
        {
            gm.failSound.Play();
            return false;
        }

        bool successfulPlace;
        if (placedOnGround)
        {
            // The ghost is refreshed from the current pose first, because the place call accepts
            // only an active ghost.
            gm.updateTrapGhost(this, ghost);
            successfulPlace = gm.PlaceTrap(this, ghost);
        }
        else
        {
            gm.updateDefenderGhost(this, ghost);
            successfulPlace = gm.PlaceDefender(this, ghost);
        }
        if (successfulPlace)
        {
            isPlaced = true;
            // Money is spent only after a successful place, so a failed drop costs nothing.
            drm.spendMoney(unitCost);
            gm.successSound.Play();
        }
        else
        {
            gm.failSound.Play();
        }
        return successfulPlace;
    }

    /// <summary>
    /// The ghost lives under the GridManager, not under this unit, so it is removed by hand; after
    /// a place the grid has already destroyed it.
    /// </summary>
    void OnDestroy(){

        if(ghost != null)
            Destroy(ghost);
    }
}
