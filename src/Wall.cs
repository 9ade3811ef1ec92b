/*
 * A wall piece that owns an inactive ghost object created under the GridManager, and pays for
 * itself when placed. PlaceWall enables the wall's collider, rejects placement with the fail sound
 * if the DefenderResourceManager cannot afford the cost, otherwise refreshes the ghost and asks
 * GridManager to place the wall, spending money and playing the success sound only if that
 * succeeds. The ghost is destroyed along with the wall.
 */
using UnityEngine;

public class Wall : MonoBehaviour
{
    public enum WallType : byte
    {
        Unit1x1 = 0,
        Unit2x1 = 1
    };

    public GameObject ghostPrefab;
    public WallType type;

    private GameObject ghost;

    // the total deployment cost of this unit on all its tiles
    int unitCost;

    public AudioSource failSound;
    public AudioSource successSound;


    void Start()
    {
        ghost = Instantiate(ghostPrefab, FindObjectOfType<GridManager>().transform);

        // 2x1 walls cost 75, every other type 50.
        if (type == WallType.Unit2x1)
            unitCost = 75;
        else
            unitCost = 50;

        ghost.SetActive(false);
    }



    public void UpdateGhost()
    {
        FindObjectOfType<GridManager>().updateWallGhost(this, ghost);
    }

    // returns whether it is possible to place a wall here
    // meanwhile also placing it if so
    public bool PlaceWall()
    {
        gameObject.GetComponent<Collider>().enabled = true;

        DefenderResourceManager manager = FindObjectOfType<DefenderResourceManager>();
        if(!manager.canAfford(unitCost))
        {
            FindObjectOfType<GridManager>().failSound.Play();
            return false;
        }

        GridManager grid = FindObjectOfType<GridManager>();
        grid.updateWallGhost(this, ghost);
        bool placeWall = grid.PlaceWall(this, ghost);

        if (placeWall) 
        {
            manager.spendMoney(unitCost);
            grid.successSound.Play();
        }
            
        else
        {
            grid.failSound.Play();
        }
            

            

        return placeWall;
    }

    void OnDestroy()
    {
        if (ghost != null) Destroy(ghost);
    }
}
