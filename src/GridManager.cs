/*
 * Keeps a width-by-length array of cell states and uses it to snap held walls, defenders and traps
 * onto cells and to accept or refuse their placement. Each update method aligns a ghost object to
 * the nearest grid axis and to the cell under the held object, then shows the ghost only where the
 * cell rules allow. The matching Place method trusts that visibility, writes the new state into
 * the array, moves the object onto the ghost's pose, freezes it and destroys the ghost. Start must
 * run first, since it builds the array and stamps the fixed Environment and Reserved cells that
 * every rule reads.
 */
using UnityEngine;
using UnityEngine.AI;

public class GridManager : MonoBehaviour
{
    /// <summary>
    /// Sizes the first index of gridStates; cell x covers local x from x up to x + 1.
    /// addEnvironment writes x up to 15, so this must be at least 16 or Start throws.
    /// </summary>
    public int gridWidth; // should be x amount of tiles or units across x-axis
    /// <summary>
    /// Sizes the second index, which is read from local z; addEnvironment writes z up to 31, so
    /// this must be at least 32.
    /// </summary>
    public int gridLength;// should be x amount of tiles up z-axis
    /// <summary>
    /// Moved onto each start zone in turn and must carry a NavMeshAgent, which TestForPossiblePath
    /// reads.
    /// </summary>
    public GameObject pathTester; // path tester object used to see if there is a possible path for the invaders
    public Transform[] startZones; // Upcoming trucks
    public Transform endZone; // Animal Control
    /// <summary>
    /// Indexed [x, z]. A newly built array is all Empty, because Empty is the enum's zero value.
    /// </summary>
    GridState[,] gridStates; // Data structure used to keep track of what type of object (if any), is on that grid cell
    public AudioSource failSound;
    public AudioSource successSound;
    /// <summary>
    /// The four grid axes a ghost can face. The update methods pick one, and for 2x1 walls it also
    /// decides which coordinate snaps to a cell edge.
    /// </summary>
    private enum GhostDirection:byte { Forward, NegForward, Right, NegRight }
    /// <summary>
    /// Empty accepts walls and traps, while Occupied (a built wall) and Environment accept
    /// defenders. UnitOccupied, Trap and Reserved fail all three update checks.
    /// </summary>
    public enum GridState:byte { Empty, Occupied, UnitOccupied, Environment, Trap, Reserved }

    
    // Start is called before the first frame update
    void Start()
    {
        // Initialize Grid
        gridStates = new GridState[gridWidth,gridLength];
        //Add environment to grid state
        addEnvironment();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    // Functions used to facilitate building walls

    public void updateWallGhost(Wall wall, GameObject ghost)
    {
        // The held object's local position is read as grid coordinates: x and z pick the cell, and
        // y picks the height band.
        Transform obj=wall.gameObject.transform;
        // An upside-down held object hides the ghost, so PlaceWall then refuses it.
        if (obj.up.y < 0)
        {
            ghost.SetActive(false);
            return;
        }
        Vector3 snapforward;
        GhostDirection dir;
        // Measures the angle from the object's forward to each of the grid's four axes, and the
        // smallest wins; the if-chain breaks ties in the order Forward, NegForward, Right,
        // NegRight. Example: a forward 30 degrees off the grid forward toward its right gives
        // angles of 30, 150, 60 and 120, so Forward wins.
        float forwardAngle = Vector3.Angle(obj.forward, gameObject.transform.forward);
        float negForwardAngle = Vector3.Angle(obj.forward, -gameObject.transform.forward);
        float rightAngle = Vector3.Angle(obj.forward, gameObject.transform.right);
        float negRightAngle = Vector3.Angle(obj.forward, -gameObject.transform.right);
        //find smallest angle
        if (forwardAngle <= negForwardAngle && forwardAngle <= rightAngle && forwardAngle <= negRightAngle)
        {
            snapforward = gameObject.transform.forward;
            dir = GhostDirection.Forward;
        }
        else if (negForwardAngle <= forwardAngle && negForwardAngle <= rightAngle && negForwardAngle <= negRightAngle)
        {
            snapforward = -gameObject.transform.forward;
            dir = GhostDirection.NegForward;
        }
        else if (rightAngle <= negForwardAngle && rightAngle <= forwardAngle && rightAngle <= negRightAngle)
        {
            snapforward = gameObject.transform.right;
            dir = GhostDirection.Right;
        }
        else
        {
            snapforward = -gameObject.transform.right;
            dir = GhostDirection.NegRight;
        }
        // Only the chosen axis is kept, so the ghost faces straight along the grid whatever tilt
        // the held object has.
        ghost.transform.forward = snapforward;
        if (wall.type == Wall.WallType.Unit1x1)
        {
            // Truncation picks the cell and + 0.5 centres the ghost in it. For x = 3.7 and z = 5.2
            // the ghost sits at (3.5, 0.5, 5.5), over cell [3, 5]. The bounds check below keeps x
            // and z strictly inside (0, size), so the truncated indices stay in range.
            ghost.transform.localPosition = new Vector3((int)obj.localPosition.x + 0.5f, 0.5f, (int)obj.localPosition.z + 0.5f);
            // The height band from 0 to 2 is ground level; a wall held outside it gets no ghost.
            if (obj.localPosition.x > 0 && obj.localPosition.x < gridWidth &&
                obj.localPosition.y > 0 && obj.localPosition.y < 2 &&
                obj.localPosition.z > 0 && obj.localPosition.z < gridLength)
            {
                // Walls need an Empty cell, so Environment, Reserved and already built cells
                // refuse them.
                if (gridStates[(int)obj.localPosition.x, (int)obj.localPosition.z] == GridState.Empty)
                //can build wall
                {
                    ghost.SetActive(true);
                    return;
                }
            }
        }
        else if (wall.type == Wall.WallType.Unit2x1)
        {
            // A 2x1 wall spans two cells at right angles to its facing. The coordinate along the
            // span rounds to a whole number, which is a cell edge, and the other coordinate snaps
            // to a cell centre. Facing Right with x = 3.7 and z = 5.7 gives a ghost at (3.5, 0.5,
            // 6).
            if (dir==GhostDirection.Right||dir==GhostDirection.NegRight){
                ghost.transform.localPosition = new Vector3((int)obj.localPosition.x + 0.5f, 0.5f, (int)(obj.localPosition.z + 0.5f));
            }
            else{
                ghost.transform.localPosition = new Vector3((int)(obj.localPosition.x + 0.5f), 0.5f, (int)obj.localPosition.z + 0.5f);
            }
            // Along the spanning axis the centre must be more than half a cell inside the grid so
            // that both halves fit; along the facing axis the plain (0, size) range is enough.
            if (((obj.localPosition.x > 0.5f && obj.localPosition.x < gridWidth - 0.5f) ||
                (obj.localPosition.x > 0 && obj.localPosition.x < gridWidth && 
                (dir==GhostDirection.Right||dir==GhostDirection.NegRight)))
                && obj.localPosition.y > 0 && obj.localPosition.y < 2 &&
                ((obj.localPosition.z > 0.5f && obj.localPosition.z < gridLength - 0.5f)||
                (obj.localPosition.z > 0 && obj.localPosition.z < gridLength && 
                (dir==GhostDirection.Forward||dir==GhostDirection.NegForward))))
            {
                // Stepping half a unit to each side along the ghost's own right axis finds the two
                // covered cells. For a ghost at (3.5, 0.5, 6) facing the grid's right, the points
                // land at z 5.5 and 6.5, which are cells [3, 5] and [3, 6].
                Vector3 PosRotSpace = ghost.transform.localPosition + ghost.transform.localRotation * Vector3.right * 0.5f;
                Vector3 NegRotSpace = ghost.transform.localPosition - ghost.transform.localRotation * Vector3.right * 0.5f;
                // The ghost shows only when both covered cells are Empty.
                if (gridStates[(int)PosRotSpace.x, (int)PosRotSpace.z] == GridState.Empty &&
                    gridStates[(int)NegRotSpace.x, (int)NegRotSpace.z] == GridState.Empty)
                { //can build wall
                    ghost.SetActive(true);
                    return;
                }
            }
        }
        // Every failed check falls through to here, which leaves the ghost hidden.
        ghost.SetActive(false);
    }





    /// <summary>
    /// Returns false and changes nothing unless updateWallGhost last left the ghost visible, so
    /// that update must first run with the wall's current pose.
    /// </summary>
    public bool PlaceWall(Wall wall, GameObject ghost)
    {
        if (!ghost.activeInHierarchy)
        {
            return false;
        }
        // TestForPossiblePath returns true whatever statuses it logs, so this step lets every
        // visible ghost through.
        if (!TestForPossiblePath())
        {
            return false;
        }
        // A 1x1 wall claims its cell as Occupied, and that state later lets a defender stand on
        // it.
        if (wall.type == Wall.WallType.Unit1x1)
        {
            gridStates[(int)ghost.transform.localPosition.x, (int)ghost.transform.localPosition.z] = GridState.Occupied;
            wall.transform.localPosition = ghost.transform.localPosition;
            wall.transform.rotation = ghost.transform.rotation;
            // The wall is frozen in place, and once it loses its tag, Hand's grabbable check no
            // longer matches it.
            wall.GetComponent<Rigidbody>().isKinematic = true;
            wall.gameObject.tag="Untagged";
            // Placement consumes the ghost; once destroyed, it can't be passed to an update method
            // again.
            Destroy(ghost);
            return true;
        }
        else if (wall.type == Wall.WallType.Unit2x1)
        {
            // Recomputes the two covered cells from the ghost the same way updateWallGhost does,
            // and marks both Occupied if they are still Empty.
            Vector3 PosRotSpace = ghost.transform.localPosition + ghost.transform.localRotation * Vector3.right * 0.5f;
            Vector3 NegRotSpace = ghost.transform.localPosition - ghost.transform.localRotation * Vector3.right * 0.5f;
            if (gridStates[(int)PosRotSpace.x, (int)PosRotSpace.z] == GridState.Empty &&
                gridStates[(int)NegRotSpace.x, (int)NegRotSpace.z] == GridState.Empty)
            { //can build wall
                gridStates[(int)PosRotSpace.x, (int)PosRotSpace.z] = GridState.Occupied;
                gridStates[(int)NegRotSpace.x, (int)NegRotSpace.z] = GridState.Occupied;
            }
            wall.transform.localPosition = ghost.transform.localPosition;
            wall.transform.rotation = ghost.transform.rotation;
            wall.GetComponent<Rigidbody>().isKinematic = true;
            wall.gameObject.tag="Untagged";
            Destroy(ghost);
            return true;
        }
        // Any other wall type is refused.
        return false;
    }

    // The following functions are used the building of Defenders and Traps

    public void updateDefenderGhost(DefendingUnit unit, GameObject ghost)
    {
        // Runs the same upside-down test and nearest-axis snap as updateWallGhost; here the chosen
        // direction only sets the ghost's facing.
        Transform obj = unit.gameObject.transform;
        if (obj.up.y < 0)
        {
            ghost.SetActive(false);
            return;
        }
        Vector3 snapforward;
        GhostDirection dir;
        float forwardAngle = Vector3.Angle(obj.forward, gameObject.transform.forward);
        float negForwardAngle = Vector3.Angle(obj.forward, -gameObject.transform.forward);
        float rightAngle = Vector3.Angle(obj.forward, gameObject.transform.right);
        float negRightAngle = Vector3.Angle(obj.forward, -gameObject.transform.right);
        //find smallest angle
        if (forwardAngle <= negForwardAngle && forwardAngle <= rightAngle && forwardAngle <= negRightAngle)
        {
            snapforward = gameObject.transform.forward;
            dir = GhostDirection.Forward;
        }
        else if (negForwardAngle <= forwardAngle && negForwardAngle <= rightAngle && negForwardAngle <= negRightAngle)
        {
            snapforward = -gameObject.transform.forward;
            dir = GhostDirection.NegForward;
        }
        else if (rightAngle <= negForwardAngle && rightAngle <= forwardAngle && rightAngle <= negRightAngle)
        {
            snapforward = gameObject.transform.right;
            dir = GhostDirection.Right;
        }
        else
        {
            snapforward = -gameObject.transform.right;
            dir = GhostDirection.NegRight;
        }
        ghost.transform.forward = snapforward;
        // The ghost sits at y 1.5, one unit above the ground-level ghosts, and the held unit must
        // be between heights 1 and 3.
        ghost.transform.localPosition = new Vector3((int)obj.localPosition.x + 0.5f, 1.5f, (int)obj.localPosition.z + 0.5f);
        if (obj.localPosition.x > 0 && obj.localPosition.x < gridWidth &&
            obj.localPosition.y > 1 && obj.localPosition.y < 3 &&
            obj.localPosition.z > 0 && obj.localPosition.z < gridLength)
        {
            // Defenders need a cell that holds a wall (Occupied) or an Environment feature. For
            // example, a unit held at (3.7, 2, 5.2) shows its ghost if a wall already stands on
            // cell [3, 5].
            if (gridStates[(int)obj.localPosition.x, (int)obj.localPosition.z] == GridState.Occupied ||
                gridStates[(int)obj.localPosition.x, (int)obj.localPosition.z] == GridState.Environment)
            {//can build defender
                ghost.SetActive(true);
                return;
            }
        }
        ghost.SetActive(false);
    }



    /// <summary>
    /// Marks the cell UnitOccupied, so updateDefenderGhost refuses a second defender on the same
    /// wall or feature, and no wall or trap can take the cell either.
    /// </summary>
    public bool PlaceDefender(DefendingUnit unit, GameObject ghost)
    {
        if (!ghost.activeInHierarchy)
        {
            return false;
        }
        //Once tested if we can, we can then place the defender
        gridStates[(int)ghost.transform.localPosition.x, (int)ghost.transform.localPosition.z] = GridState.UnitOccupied;
        unit.transform.localPosition = ghost.transform.localPosition;
        unit.transform.rotation = ghost.transform.rotation;
        // Expects the unit to have a Rigidbody; the unit is frozen and untagged just like a placed
        // wall.
        unit.GetComponent<Rigidbody>().isKinematic = true;
        unit.gameObject.tag="Untagged";
        Destroy(ghost);
        return true;
    }
    /// <summary>
    /// Traps follow the 1x1 wall rules: the ground height band, a cell centre at y 0.5, and an
    /// Empty cell only.
    /// </summary>
    public void updateTrapGhost(DefendingUnit unit, GameObject ghost)
    {
        Transform obj = unit.gameObject.transform;
        if (obj.up.y < 0)
        {
            ghost.SetActive(false);
            return;
        }
        Vector3 snapforward;
        GhostDirection dir;
        float forwardAngle = Vector3.Angle(obj.forward, gameObject.transform.forward);
        float negForwardAngle = Vector3.Angle(obj.forward, -gameObject.transform.forward);
        float rightAngle = Vector3.Angle(obj.forward, gameObject.transform.right);
        float negRightAngle = Vector3.Angle(obj.forward, -gameObject.transform.right);
        //find smallest angle
        if (forwardAngle <= negForwardAngle && forwardAngle <= rightAngle && forwardAngle <= negRightAngle)
        {
            snapforward = gameObject.transform.forward;
            dir = GhostDirection.Forward;
        }
        else if (negForwardAngle <= forwardAngle && negForwardAngle <= rightAngle && negForwardAngle <= negRightAngle)
        {
            snapforward = -gameObject.transform.forward;
            dir = GhostDirection.NegForward;
        }
        else if (rightAngle <= negForwardAngle && rightAngle <= forwardAngle && rightAngle <= negRightAngle)
        {
            snapforward = gameObject.transform.right;
            dir = GhostDirection.Right;
        }
        else
        {
            snapforward = -gameObject.transform.right;
            dir = GhostDirection.NegRight;
        }
        ghost.transform.forward = snapforward;
        ghost.transform.localPosition = new Vector3((int)obj.localPosition.x + 0.5f, 0.5f, (int)obj.localPosition.z + 0.5f);
        if (obj.localPosition.x > 0 && obj.localPosition.x < gridWidth &&
            obj.localPosition.y > 0 && obj.localPosition.y < 2 &&
            obj.localPosition.z > 0 && obj.localPosition.z < gridLength)
        {
            if (gridStates[(int)obj.localPosition.x, (int)obj.localPosition.z] == GridState.Empty)
            //can build trap
            {
                ghost.SetActive(true);
                return;
            }
        }
        ghost.SetActive(false);
    }
    /// <summary>
    /// Works like PlaceDefender but marks the cell Trap, which then refuses walls, traps and
    /// defenders alike.
    /// </summary>
    public bool PlaceTrap(DefendingUnit unit, GameObject ghost)
    {
        if (!ghost.activeInHierarchy)
        {
            return false;
        }
        //Once tested if we can, we can then place the trap
        gridStates[(int)ghost.transform.localPosition.x, (int)ghost.transform.localPosition.z] = GridState.Trap;
        unit.transform.localPosition = ghost.transform.localPosition;
        unit.transform.rotation = ghost.transform.rotation;
        unit.GetComponent<Rigidbody>().isKinematic = true;
        unit.gameObject.tag="Untagged";
        Destroy(ghost);
        return true;
    }

    // Logs whether a path exists from each start zone to the end
    bool TestForPossiblePath()
    {
        
        // For each start zone, moves the tester there, asks its agent for a path to endZone, and
        // logs the path status and whether it is complete. With no start zones the loop does
        // nothing.
        for (int x=0;x<startZones.Length;x++){
            pathTester.transform.position = startZones[x].position;
            NavMeshAgent agent = pathTester.GetComponent<NavMeshAgent>();
            NavMeshPath path = new NavMeshPath();
            agent.CalculatePath(endZone.position, path);
            Debug.Log(path.status);
            bool success=path.status == NavMeshPathStatus.PathComplete;
            Debug.Log(success);

        }
        // The result is true whatever the logged statuses were.
        return true;
    }

    // A function that will update the available area of the grid based on the static environment features
    void addEnvironment()
    {
        // Fixed cells, indexed [x, z], marked Environment: walls and traps can't go on them, but
        // defenders can. Any index beyond gridWidth or gridLength throws, so the grid must be at
        // least 16 by 32.
        gridStates[0, 6]=GridState.Environment;
        gridStates[1, 6]=GridState.Environment;
        gridStates[2, 6]=GridState.Environment;
        gridStates[3, 6]=GridState.Environment;
        gridStates[4, 6]=GridState.Environment;

        gridStates[3, 9]=GridState.Environment;
        gridStates[4, 9]=GridState.Environment;
        gridStates[5, 9]=GridState.Environment;
        gridStates[6, 9]=GridState.Environment;
        gridStates[7, 8]=GridState.Environment;
        gridStates[8, 8]=GridState.Environment;

        gridStates[6, 11]=GridState.Environment;
        gridStates[6, 14]=GridState.Environment;
        gridStates[6, 17]=GridState.Environment;
        gridStates[6, 18]=GridState.Environment;
        gridStates[6, 19]=GridState.Environment;
        gridStates[6, 20]=GridState.Environment;

        gridStates[0, 12]=GridState.Environment;
        gridStates[1, 12]=GridState.Environment;
        gridStates[2, 12]=GridState.Environment;
        gridStates[3, 12]=GridState.Environment;

        gridStates[0, 18]=GridState.Environment;
        gridStates[1, 18]=GridState.Environment;
        gridStates[2, 18]=GridState.Environment;
        gridStates[3, 18]=GridState.Environment;

        gridStates[5, 15]=GridState.Environment;
        gridStates[3, 15]=GridState.Environment;
        gridStates[2, 15]=GridState.Environment;

        gridStates[5, 21]=GridState.Environment;
        gridStates[4, 21]=GridState.Environment;
        gridStates[3, 22]=GridState.Environment;
        gridStates[3, 23]=GridState.Environment;

        gridStates[0, 25]=GridState.Environment;
        gridStates[1, 25]=GridState.Environment;
        gridStates[2, 29]=GridState.Environment;
        gridStates[2, 30]=GridState.Environment;
        gridStates[1, 30]=GridState.Environment;
        gridStates[1, 31]=GridState.Environment;
        gridStates[6, 26]=GridState.Environment;
        gridStates[7, 26]=GridState.Environment;
        gridStates[8, 26]=GridState.Environment;
        gridStates[8, 18]=GridState.Environment;

        gridStates[10, 12]=GridState.Environment;

        gridStates[12, 1]=GridState.Environment;
        gridStates[12, 2]=GridState.Environment;
        gridStates[12, 3]=GridState.Environment;
        gridStates[13, 1 ]=GridState.Environment;
        gridStates[13, 3 ]=GridState.Environment;
        gridStates[14, 1 ]=GridState.Environment;
        gridStates[14, 2 ]=GridState.Environment;
        gridStates[14, 3 ]=GridState.Environment;

        gridStates[15, 8 ]=GridState.Environment;
        gridStates[13, 8 ]=GridState.Environment;
        gridStates[12, 8 ]=GridState.Environment;
        gridStates[12, 9 ]=GridState.Environment;
        gridStates[12, 10]=GridState.Environment;
        gridStates[12, 11]=GridState.Environment;
        gridStates[12, 12]=GridState.Environment;
        gridStates[12, 13]=GridState.Environment;
        gridStates[12, 14]=GridState.Environment;
        gridStates[12, 15]=GridState.Environment;

        gridStates[12, 18]=GridState.Environment;
        gridStates[12, 19]=GridState.Environment;
        gridStates[12, 20]=GridState.Environment;
        gridStates[15, 27]=GridState.Environment;
        gridStates[14, 27]=GridState.Environment;
        gridStates[14, 28]=GridState.Environment;
        gridStates[13, 29]=GridState.Environment;
        gridStates[13, 30]=GridState.Environment;
        gridStates[13, 31]=GridState.Environment;
        gridStates[14, 29]=GridState.Environment;
        gridStates[14, 31]=GridState.Environment;
        gridStates[15, 29]=GridState.Environment;
        gridStates[15, 30]=GridState.Environment;
        gridStates[15, 31]=GridState.Environment;
        
        ///Adding reserved space because a unit is spawned there
        gridStates[13, 10]=GridState.Reserved;
        // Reserved cells refuse walls, traps and defenders. Counting the cell [13, 10] set just
        // before, they form 3x3 blocks at x 13 to 15, z 10 to 12; x 0 to 2, z 21 to 23; and x 6 to
        // 8, z 29 to 31; plus a 3x4 block at x 1 to 3, z 1 to 4.
        gridStates[13, 11]=GridState.Reserved;
        gridStates[13, 12]=GridState.Reserved;
        gridStates[14, 10]=GridState.Reserved;
        gridStates[14, 11]=GridState.Reserved;
        gridStates[14, 12]=GridState.Reserved;
        gridStates[15, 10]=GridState.Reserved;
        gridStates[15, 11]=GridState.Reserved;
        gridStates[15, 12]=GridState.Reserved;

        gridStates[0, 21]=GridState.Reserved;
        gridStates[0, 22]=GridState.Reserved;
        gridStates[0, 23]=GridState.Reserved;
        gridStates[1, 21]=GridState.Reserved;
        gridStates[1, 22]=GridState.Reserved;
        gridStates[1, 23]=GridState.Reserved;
        gridStates[2, 21]=GridState.Reserved;
        gridStates[2, 22]=GridState.Reserved;
        gridStates[2, 23]=GridState.Reserved;
        gridStates[6, 29]=GridState.Reserved;
        gridStates[7, 29]=GridState.Reserved;
        gridStates[8, 29]=GridState.Reserved;
        gridStates[6, 30]=GridState.Reserved;
        gridStates[7, 30]=GridState.Reserved;
        gridStates[8, 30]=GridState.Reserved;
        gridStates[6, 31]=GridState.Reserved;
        gridStates[7, 31]=GridState.Reserved;
        gridStates[8, 31]=GridState.Reserved;
        gridStates[1, 1]=GridState.Reserved;
        gridStates[1, 2]=GridState.Reserved;
        gridStates[1, 3]=GridState.Reserved;
        gridStates[1, 4]=GridState.Reserved;
        gridStates[2, 1]=GridState.Reserved;
        gridStates[2, 2]=GridState.Reserved;
        gridStates[2, 3]=GridState.Reserved;
        gridStates[2, 4]=GridState.Reserved;
        gridStates[3, 1]=GridState.Reserved;
        gridStates[3, 2]=GridState.Reserved;
        gridStates[3, 3]=GridState.Reserved;
        gridStates[3, 4]=GridState.Reserved;

    }
}
