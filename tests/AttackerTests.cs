/*
 * Drives a scripted scene through Do steps (key presses, waits in seconds, spawn presses) and
 * checks the round's clock and state, both sides' money, and how invaders are bought, walk and
 * die. Money is read from display texts, so the checks compare strings.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Jobs 1 to 5: the round, both players' money, and the invaders the attacker buys.
public class AttackerTests : Play
{
    [Fact]
    public void SpaceStartsTheCountdownWhichEndsTheGameAndRReloads()
    {
        HEALTH game = Find<HEALTH>();
        Do("key space", "wait 2");
        Assert.Equal(HEALTH.GameState.Playing, game.gameState);
        Assert.False(game.wait.enabled);
        Assert.False(game.helpText.activeSelf);
        Assert.Equal("178", game.time2D.text);
        Assert.Equal("178", game.time3D.text);

        // Another 178.5 s puts play at 180.5 s, past the end the 178 reading implies. The money
        // texts are then read twice, two seconds apart, to show that pay stops at game over.
        Do("wait 178.5");
        Assert.Equal(HEALTH.GameState.GameOver, game.gameState);
        Assert.True(game.gameOver1.enabled && game.gameOver2.enabled);
        string attacker = Find<AttackerManager>().display.text, defender = Find<DefenderResourceManager>().display.text;
        Do("wait 2");
        Assert.Equal(attacker, Find<AttackerManager>().display.text);
        Assert.Equal(defender, Find<DefenderResourceManager>().display.text);

        Do("key r");
        // The reload leaves the held HEALTH comparing equal to null, and a fresh one is found back
        // in Setup.
        Assert.True(game == null);
        Assert.Equal(HEALTH.GameState.Setup, Find<HEALTH>().gameState);
        Assert.True(Find<HEALTH>().wait.enabled);
    }

    [Fact]
    public void AttackerIsPaidEachWholeSecondOnlyWhilePlaying()
    {
        AttackerManager attacker = Find<AttackerManager>();
        // Three seconds before space leave 500 untouched, while 2.5 s of play add 3.
        Do("wait 3");
        Assert.Equal("500", attacker.display.text);
        Do("key space", "wait 2.5");
        Assert.Equal("503", attacker.display.text);
    }

    [Fact]
    public void AttackerPayRisesAsEachPayraiseTimePasses()
    {
        AttackerManager attacker = Find<AttackerManager>();
        Do("key space", "wait 9.5");
        Assert.Equal(1, attacker.moneyPerSecond);
        Do("wait 3");
        // Between 9.5 s and 12.5 s of play the rate moves from 1 to 2, and the total reaches 14
        // above the starting 500.
        Assert.Equal(2, attacker.moneyPerSecond);
        Assert.Equal("514", attacker.display.text);
    }

    [Fact]
    public void SpawnButtonBuysAnInvaderAtTheTruckUnderTheGrid()
    {
        Do("wait 1.1", "spawn 0");
        Transform soldier = Named("Soldier(Clone)").Single();
        Assert.Equal(Find<GridManager>().transform, soldier.parent);
        Assert.Equal("(14.50, 0.50, 11.50)", soldier.position.ToString());
        Do("wait 0.5");
        // Space was never pressed, so no pay came in and 500 - 490 gives the soldier a price of
        // 10.
        Assert.Equal("490", Find<AttackerManager>().display.text);
        Assert.InRange(Find<SpawnUIManager>().progressBar.transform.localScale.x, 0.45f, 0.55f);
    }

    [Fact]
    public void SpawnIsRefusedWhileCoolingDownOrWhenUnaffordable()
    {
        AttackerManager attacker = Find<AttackerManager>();
        Do("wait 0.5", "spawn 0", "wait 0.6", "spawn 0", "spawn 2");
        // Only one of the presses may succeed: of the two spawn 0 presses only one soldier
        // appears, and the car from spawn 2 is refused.
        Assert.Single(Named("Soldier(Clone)"));
        Assert.Empty(Named("Car(Clone)"));

        // 490 - 465 leaves 25. The car then brings it to 5, a price of 20, and the dino pressed
        // right after it is refused.
        attacker.spendMoney(465);
        Do("wait 1.1", "spawn 1", "spawn 2", "wait 0.02");
        Assert.Empty(Named("Dino(Clone)"));
        Assert.Single(Named("Car(Clone)"));
        Assert.Equal("5", attacker.display.text);
    }

    [Fact]
    public void InvaderWalksHomeAndDiesWhenItsHealthReachesZero()
    {
        Do("wait 1.1", "spawn 0", "wait 2");
        AttackingUnit soldier = Named("Soldier(Clone)").Single().GetComponent<AttackingUnit>();
        float left = Vector3.Distance(soldier.transform.position, Named("Animal Control").Single().position);
        Assert.InRange(left, 11.6f, 11.8f);

        soldier.Damage(10);
        soldier.Damage(10);
        // Two hits of 10 leave a third of the bar, so the soldier starts at 30 health and the
        // third hit kills it.
        Assert.Equal(1 / 3f, soldier.healthBar.localScale.z, 3);
        Assert.Equal(2, Heard("sound: Soldier hurt"));
        soldier.Damage(10);
        Do("wait 0.02");
        Assert.True(soldier == null);
        Assert.Equal(1, Heard("sound: Soldier dies"));
    }

    [Fact]
    public void DummyWalksStraightAheadAtItsSpeedTimesItsModifier()
    {
        Transform dummy = Named("Walking dummy").Single();
        Do("wait 2");
        Assert.Equal(3.5f, dummy.position.z, 2);
        dummy.GetComponent<dummyWalkForward>().speedModifier = 0.5f;
        Do("wait 2");
        // At half speed it covers 0.5 in 2 s, so full speed is 0.5 per second.
        Assert.Equal(4f, dummy.position.z, 2);
    }

    [Fact]
    public void DefenderIsPaidWhilePlayingAndASaleRefundsHalfRoundedDown()
    {
        DefenderResourceManager defender = Find<DefenderResourceManager>();
        Do("wait 2");
        Assert.Equal("500", defender.display.text);
        Do("key space", "wait 2.5");
        Assert.Equal("503", defender.display.text);
        defender.sellUnit(75);
        Do("wait 0.02");
        // 503 plus half of 75 rounded down, which is 37, gives 540.
        Assert.Equal("540", defender.display.text);
    }
}
