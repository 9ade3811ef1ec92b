using UnityEngine;

/// <summary>
/// Tower that aims its pivot at a random invader in range and fires a disk projectile instead of
/// dealing direct damage.
/// </summary>
public class DiskTower : DefendingUnit
{
    public GameObject diskPrefab; //the projectile
    public Transform spawnPoint; //point where the disks generate from
    public Transform pivot; // this object rotates on the y axis to "aim"

    public override void Attack(){ // override generic attack method

        // Unlike the base, an empty range returns before any sound is played.
        if(Time.time<lastAttackTime||unitsInRange.Count==0){// If you attacked too soon return
            return;
        }
        
        if (attackSound!=null)
            attackSound.Play(); // plays an attack sound
        // used a random index so the projectiles go towards a random unit in range rather than the same one in range
        int indexIntoUnit=Random.Range(0,unitsInRange.Count);
        // If the chosen unit is deleted, delete it from the queue and pick another
        while(unitsInRange[indexIntoUnit]==null){
            // Destroyed invaders are removed and another index is drawn; the count check after
            // drawing stops the loop once the list is empty.
            unitsInRange.RemoveAt(indexIntoUnit);
            indexIntoUnit=Random.Range(0,unitsInRange.Count);
            if(unitsInRange.Count==0){
                return ;
            }
        }

        // direction of the towards the unit
        Vector3 dir= (unitsInRange[indexIntoUnit].transform.position-spawnPoint.position).normalized;

        
        //rotaing the pivot(tower top) to look the target
        pivot.transform.LookAt(unitsInRange[indexIntoUnit].transform,Vector3.up);


        // instantiate the projectile
        Projectile proj = Instantiate(diskPrefab,spawnPoint.position,Quaternion.identity).GetComponent<Projectile>();
        // The projectile carries the damage, so the hit lands when the disk reaches the target
        // rather than on firing.
        proj.damage=damagePerAttack;
        proj.dir=dir.normalized; //direction the projectile will travel in 
        lastAttackTime = Time.time+secondsPerAttack; 
    }   
}
