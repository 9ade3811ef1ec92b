/*
 * Places the VR player's pieces by moving and gripping hands, or through Place, and checks where
 * each piece lands and what it costs. It also checks which placements are refused and how towers,
 * traps and projectiles hurt invaders. Heard counts add up within a test, so each later check
 * includes the earlier sounds.
 */
using System.Linq;
using UnityEngine;
using unityutilities;
using Xunit;

// Jobs 6 to 11: the VR player's pieces from the spawners, the towers' fight, and the projectiles.
public class DefenderTests : Play
{
    /// <summary>
    /// Read as displayed text, so it is compared against strings such as "450".
    /// </summary>
    string Money => Find<DefenderResourceManager>().display.text;

    [Fact]
    public void HandTakesAWallFromItsSpawnerAndPlacesItOnTheGhostCell()
    {
        Do("hand right -2 1 1", "grip right", "hand right 5.3 1 5.8", "wait 0.1");
        Wall wall = Find<Wall>();
        // While held, the wall stays at the hand and only the ghost snaps to the cell centre.
        // Releasing it moves the wall onto that centre.
        Assert.Equal("(5.30, 1.00, 5.80)", wall.transform.position.ToString());
        Assert.Equal("(5.50, 0.50, 5.50)", Named("Wall 1x1 ghost(Clone)").Single().localPosition.ToString());
        Do("ungrip right", "wait 0.02");
        Assert.Equal("(5.50, 0.50, 5.50)", wall.transform.position.ToString());
        Assert.Equal(1, Heard("sound: Success"));
        // Money falls from 500 to 450, so a 1x1 wall costs 50.
        Assert.Equal("450", Money);
    }

    [Fact]
    public void AHandTakesALooseBallButNotOneTheOtherHandHolds()
    {
        Do("hand left -2 1 19", "grip left", "hand left 4 1 20", "hand right 4 1 20", "grip right", "hand left 6 1 20", "wait 0.1");
        Transform ball = Find<BouncyBall>().transform;
        Assert.Equal("(6.00, 1.00, 20.00)", ball.position.ToString());
        // The right hand's grip at the same spot leaves the ball with the left hand, which it
        // keeps following to x 6.
        Assert.Equal(Level.leftHand.transform, ball.GetComponent<CopyTransform>().target);
    }

    [Fact]
    public void WallsAreRefusedOnTakenOrOutsideCellsOrWhenUnaffordable()
    {
        Place("1", "5.5 1 5.5");
        Place("1", "5.5 1 5.5");
        Place("1", "17 1 5.5");
        // The refusals are the repeat on the taken cell and the wall at x 17.
        Assert.Equal(2, Heard("sound: Fail"));
        Assert.Single(Object.FindObjectsOfType<Wall>());
        Assert.Equal("450", Money);

        Find<DefenderResourceManager>().spendMoney(410);
        // The 40 left is below the wall's price of 50.
        Place("1", "7.5 1 5.5");
        Assert.Equal(3, Heard("sound: Fail"));
        Assert.Single(Object.FindObjectsOfType<Wall>());
        Assert.Equal("40", Money);
    }

    [Fact]
    public void A2x1WallTakesTwoCellsAndATowerMayStandOnIt()
    {
        Place("3", "5.2 1 8.5");
        // A 2x1 wall centres between cells 4.5 and 5.5, so x 5.2 snaps to 5.0, and both of those
        // 1x1 cells are then refused.
        Assert.Equal("(5.00, 0.50, 8.50)", Find<Wall>().transform.position.ToString());
        Place("1", "4.5 1 8.5");
        Place("1", "5.5 1 8.5");
        Assert.Equal(2, Heard("sound: Fail"));
        Place("5", "4.5 2 8.5");
        Assert.Equal(2, Heard("sound: Success"));
        // 500 - 325 leaves 175 for the 2x1 wall and a tower. With the tower at 100, as the next
        // tests show, the 2x1 wall costs 75.
        Assert.Equal("325", Money);
    }

    [Fact]
    public void A2x1WallOnATurnedGridTakesTheTwoCellsUnderIt()
    {
        // Turned a quarter about y, the grid's local (-3, 1, -2) is the 2x1 spawner and (-1, 1, -2) the 1x1.
        Find<GridManager>().transform.rotation = Quaternion.Euler(0, 90, 0);
        Do("hand right -3 1 -2", "grip right", "hand right 5.2 1 4.5 90", "wait 0.1", "ungrip right", "wait 0.5");
        Do("hand right -1 1 -2", "grip right", "hand right 4.5 1 4.5 90", "wait 0.1", "ungrip right", "wait 0.5");
        Assert.Equal(1, Heard("sound: Success"));
        // The 1x1 wall aimed at one of the two cells the turned 2x1 took is the one refusal.
        Assert.Equal(1, Heard("sound: Fail"));
    }

    [Fact]
    public void AnUpsideDownPieceShowsNoGhostAndIsRefused()
    {
        Do("hand right -2 1 1", "grip right", "hand right 5.5 1 5.5");
        // Turning the hand 180 degrees about x turns the held piece upside down.
        Level.rightHand.transform.rotation = Quaternion.Euler(180, 0, 0);
        Do("wait 0.1");
        Assert.Empty(Named("Wall 1x1 ghost(Clone)"));
        Do("ungrip right", "wait 0.02");
        Assert.Equal(1, Heard("sound: Fail"));
        Assert.Null(Find<Wall>());
    }

    [Fact]
    public void TowersGoOneLevelUpOnWallsOrEnvironmentAndTrapsOnFreeGround()
    {
        Place("1", "5.5 1 5.5");
        Place("5", "5.3 2.2 5.6");
        Place("5", "8.5 2 8.5");
        Place("7", "6.5 1 5.5");
        Assert.Equal(4, Heard("sound: Success"));
        // Both towers sit at y 1.5, one level above the 0.5 of ground pieces, whether they stand
        // on the wall or on environment at (8.5, 8.5).
        Assert.Equal(new[] { "(5.50, 1.50, 5.50)", "(8.50, 1.50, 8.50)" }, Named("Tower(Clone)").Select(t => t.position.ToString()));
        Assert.Equal("(6.50, 0.50, 5.50)", Named("Spikes(Clone)").Single().position.ToString());
        // 500 - 50 for the wall - 2 x 100 for the towers - 40 for the spikes = 210.
        Assert.Equal("210", Money);
    }

    [Fact]
    public void TowersAndTrapsAreRefusedWhereTheyMayNotGoOrCannotBePaid()
    {
        Place("5", "5.5 2 5.5");
        Place("5", "8.5 2 8.5");
        Place("5", "8.5 2 8.5");
        Place("7", "8.5 1 8.5");
        Place("7", "14.5 1 11.5");
        Assert.Equal(4, Heard("sound: Fail"));
        Assert.Single(Named("Tower(Clone)"));
        // There are four refusals: a tower on bare ground, a second tower on the taken cell,
        // spikes on the environment cell and spikes at the truck's spawn point. Only the one
        // tower's 100 is spent.
        Assert.Equal("400", Money);

        Find<DefenderResourceManager>().spendMoney(370);
        Place("7", "6.5 1 5.5");
        Assert.Equal(5, Heard("sound: Fail"));
        Assert.Empty(Named("Spikes(Clone)"));
        // The 30 left is below the spikes' price of 40.
        Assert.Equal("30", Money);
    }

    [Fact]
    public void PlacedTowersAttackInvadersInTheirRange()
    {
        Place("5", "8.5 2 8.5");
        Place("9", "7.5 2 8.5");
        Place("7", "10.5 1 8.5");
        Place("17", "12.5 2 8.5");
        Place("11", "8.5 2 18.5");
        Transform pivot = Named("Pivot").First(p => p.parent.name == "Disk tower(Clone)");
        Do("key space", "spawn 0", "wait 8");
        Assert.Empty(Named("Soldier(Clone)"));
        Assert.Equal(1, Heard("sound: Soldier dies"));
        Assert.True(Heard("sound: Tower attacks") > 0 && Heard("sound: Disk tower attacks") > 0 && Heard("sound: Spikes attacks") > 0);
        // The triggered tower is placed, but no trigger is pressed, so it never attacks.
        Assert.Equal(0, Heard("sound: Triggered tower attacks"));
        Assert.NotEqual(0f, pivot.rotation.eulerAngles.y);
        Assert.NotEmpty(Named("Bubble(Clone)"));
        // Spikes that have attacked are expected to be left without their BoxCollider.
        Assert.Null(Named("Spikes(Clone)").Single().GetComponent<BoxCollider>());
    }

    [Fact]
    public void SodaSpillSlowsInvadersInsideItAndItsFallEndsTheGame()
    {
        Place("13", "11.5 1 9.5");
        Assert.True(Named("Chewed").Single().gameObject.activeSelf);
        Assert.Empty(Named("Package"));
        Do("key space", "wait 1", "spawn 0", "wait 2.5");
        AttackingUnit soldier = Named("Soldier(Clone)").Single().GetComponent<AttackingUnit>();
        Assert.Equal(0.5f, soldier.speedModifier);
        Assert.Equal(0.75f, soldier.GetComponent<UnityEngine.AI.NavMeshAgent>().speed);
        Do("wait 4");
        Assert.Equal(1f, soldier.speedModifier);
        // Speeds of 0.75 under a 0.5 modifier and 1.5 back at 1 show that the agent's speed is a
        // base of 1.5 times the modifier.
        Assert.Equal(1.5f, soldier.GetComponent<UnityEngine.AI.NavMeshAgent>().speed);
        SodaSpillTower soda = Find<SodaSpillTower>();
        Assert.InRange(Named("Health bar").First(t => t.parent == soda.transform).localScale.z, 0f, 0.99f);

        // With health set to 0.5, the next invader destroys the spill, and its fall ends the game.
        soda.health = 0.5f;
        Do("spawn 0", "wait 3");
        Assert.True(soda == null);
        Assert.Equal(HEALTH.GameState.GameOver, Find<HEALTH>().gameState);
    }

    [Fact]
    public void YoyoDropsOnTheTriggerHitsAnInvaderAndSnapsBack()
    {
        Place("15", "8.5 2 8.5");
        Transform yoyo = Named("Yoyo").Single(), line = Named("String").Single();
        Vector3 rest = yoyo.position;
        Do("key space", "wait 0.5", "spawn 0", "wait 3.7", "hand right 8.5 2.5 8.5", "trigger right", "wait 1");
        Assert.True(yoyo.position.y < rest.y - 1);
        Assert.True(line.localScale.x > 58);
        // Health 10 is 20 below the 30 a soldier starts with.
        Assert.Equal(10f, Named("Soldier(Clone)").Single().GetComponent<AttackingUnit>().health);
        Do("wait 15");
        Assert.Equal(rest.ToString(), yoyo.position.ToString());
    }

    [Fact]
    public void DisksHitTheFirstInvaderAndVanishWhileBubblesWanderUntilTheirLifespan()
    {
        Place("9", "10.5 2 12.5");
        Do("key space", "wait 1", "spawn 0", "wait 4");
        Assert.Empty(Named("Soldier(Clone)"));
        // Three hits of 10 use up the soldier's 30 health, and no disk remains afterwards.
        Assert.Equal(3, Heard("Unit damaged"));
        Assert.Empty(Named("Disk(Clone)"));

        Place("11", "8.5 2 18.5");
        Do("wait 2.5");
        Bubble first = Object.FindObjectsOfType<Bubble>().First();
        // The first bubble's direction is expected to differ from (0, -0.35, 1) normalized, and
        // two seconds later the bubble is gone.
        Assert.NotEqual(new Vector3(0, -0.35f, 1).normalized.ToString(), first.dir.ToString());
        Do("wait 2");
        Assert.True(first == null);
    }

    [Fact]
    public void ABallThrownFromTheHandHitsAnInvader()
    {
        Do("hand left -2 1 19", "grip left", "hand left 10.5 0.5 9", "wait 0.1", "hand left 10.5 0.5 8.5", "ungrip left", "wait 1");
        // The ball, carried over the dummy's path and released, leaves the dummy at 15 health and
        // is gone itself.
        Assert.Equal(15f, Named("Walking dummy").Single().GetComponent<AttackingUnit>().health);
        Assert.Null(Find<BouncyBall>());
    }
}
