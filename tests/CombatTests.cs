using UnityEngine;
using Xunit;

/// <summary>
/// The player's weapon against the generated enemies, through the real start's scene.
/// </summary>
public class CombatTests
{
    /// <summary>
    /// A new game with the first enemy standing just in front of the player, inside the weapon's
    /// reach but not touching the player.
    /// </summary>
    private static Enemy enemyInFront(bool club = false)
    {
        TestScene.start();
        if (club)
        {
            GameObject weapon = ((GameObject)Resources.Load("character 1")).transform.GetChild(0).gameObject;
            Object.Destroy(weapon.GetComponent<DoesEnemyMeleeDamage>());
            weapon.AddComponent<Club>().attackDamage = 25;
            TestScene.run("wait 0.02");
        }
        TestScene.run("click \"start button\"");
        Enemy enemy = TestScene.find("enemy(Clone)").GetComponent<Enemy>();
        enemy.transform.position = TestScene.find("character 1(Clone)").transform.position + new Vector3(0, 0, 1.5f);
        return enemy;
    }

    /// <summary>
    /// A weapon of the game's other kind, which reaches its wielder through the owner it is given.
    /// </summary>
    private class Club : DoesEnemyDamage
    {
    }

    private static float health(Enemy enemy)
    {
        return ((CharacterState)enemy.getState()).health;
    }

    [Fact]
    public void aSwingDamagesTheTouchedEnemyOnce()
    {
        Enemy enemy = enemyInFront();
        TestScene.run("wait 1");
        Assert.Equal(100, health(enemy));

        TestScene.run("hold Fire1 1", "wait 0.1", "hold Fire1 0", "wait 1");
        Assert.Equal(75, health(enemy));

        TestScene.run("hold Fire1 1", "wait 0.6", "hold Fire1 0", "wait 1");
        Assert.Equal(25, health(enemy));
    }

    [Fact]
    public void aDoesEnemyDamageWeaponHitsThroughItsOwner()
    {
        Enemy enemy = enemyInFront(true);
        TestScene.run("wait 1", "hold Fire1 1", "wait 0.1", "hold Fire1 0", "wait 1");
        Assert.Equal(75, health(enemy));
    }

    [Fact]
    public void aDeadEnemyNoLongerCountsForDist()
    {
        Enemy enemy = enemyInFront();
        Transform other = TestScene.find("enemy(Clone)#2").transform;
        other.position = enemy.transform.position + new Vector3(30, 0, 40);
        Context.get().setGadget(TestScene.find("hand light(Clone)").GetComponent<Gadget>());
        TestScene.find("hand light(Clone)").transform.position = enemy.transform.position + new Vector3(0, 7, 0);
        Assert.Equal(0, Context.get().getValue("dist"));

        TestScene.run("hold Fire1 1", "wait 2", "hold Fire1 0");
        Assert.False(enemy.isAlive());
        Assert.Equal(50, Context.get().getValue("dist"));
    }

    [Fact]
    public void aWoundedEnemyHealsAfterTheDelayUpToItsMaximum()
    {
        Enemy enemy = enemyInFront();
        TestScene.run("wait 1", "hold Fire1 1", "wait 0.1", "hold Fire1 0", "wait 4.5");
        Assert.Equal(75, health(enemy));
        TestScene.run("wait 1.5");
        Assert.InRange(health(enemy), 75.5f, 78);
        TestScene.run("wait 20");
        Assert.Equal(100, health(enemy));
    }
}
