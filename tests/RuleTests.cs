/*
 * Table-driven checks of three rules: a set bonus needs all four parts from one set, Brains
 * targets the standing cells and then home, and an enemy retargets when its cell falls. Each case
 * loads a fresh level and sets state directly.
 */
using UnityEngine;
using Xunit;
using static Play;

public class RuleTests
{
    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    [InlineData(2)]
    [InlineData(3)]
    public void ThreePartsOfASetWithOneOddPartGiveNoBonus(int odd)
    {
        Load();
        var parts = new[] { Ship.wing, Ship.trusters, Ship.frame, Ship.guns };
        for (int i = 0; i < 4; i++) parts[i].GetComponent<Part>().set = i == odd ? "fortem" : "volo";
        // Opening and then closing the garage refits the ship, which must keep the base 10, 180
        // and 10 whichever part is odd.
        Press(KeyCode.Escape);
        Press(KeyCode.Escape);
        Assert.Equal((10, 180, 10), (Ship.speed, Ship.rotationSpeed, Ship.damage));
    }

    [Theory]
    [InlineData(false, true, Brains.targetTower.c)]
    [InlineData(true, false, Brains.targetTower.b)]
    [InlineData(false, false, Brains.targetTower.d)]
    public void BrainsTargetsTheCellsStillStandingThenHome(bool bStands, bool cStands, Brains.targetTower target)
    {
        Load();
        Brains.brain.tower2.health = bStands ? 1000 : 0;
        Brains.brain.tower3.health = cStands ? 1000 : 0;
        Wait(0);
        Assert.Equal(target, Brains.brain.targettower);
    }

    [Theory]
    [InlineData(Enemy.targetTower.b, false, true, Enemy.targetTower.c)]
    [InlineData(Enemy.targetTower.b, false, false, Enemy.targetTower.d)]
    [InlineData(Enemy.targetTower.c, true, false, Enemy.targetTower.b)]
    [InlineData(Enemy.targetTower.c, false, false, Enemy.targetTower.d)]
    [InlineData(Enemy.targetTower.b, true, false, Enemy.targetTower.b)]
    public void AnEnemyRetargetsWhenItsCellFalls(Enemy.targetTower from, bool bStands, bool cStands, Enemy.targetTower to)
    {
        Load();
        var enemy = Spawn(s => s.scout, 0, 22);
        Wait(0);
        // Set after the spawn frame; the last case shows that an enemy keeps a target whose cell
        // still stands.
        enemy.targettower = from;
        Brains.brain.tower2.health = bStands ? 1000 : 0;
        Brains.brain.tower3.health = cStands ? 1000 : 0;
        Wait(0);
        Assert.Equal(to, enemy.targettower);
    }
}
