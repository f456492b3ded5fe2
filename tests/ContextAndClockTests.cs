/*
 * Checks two of Context's values against hand-placed objects: "dist", from the set gadget to the
 * nearest living enemy, and "time", the clock's hour, whose shown text is checked as well.
 */
using UnityEngine;
using Xunit;

public class ContextAndClockTests
{
    static Enemy enemy(float x, float y, float z, float health)
    {
        Enemy enemy = new GameObject("enemy").AddComponent<Enemy>();
        enemy.transform.position = new Vector3(x, y, z);
        enemy.characterState.health = health;
        return enemy;
    }

    [Fact]
    public void distIsNearestLivingEnemyOnGroundPlane()
    {
        TestScene.reset();
        TerrainGenerator terrain = new GameObject("terrain").AddComponent<TerrainGenerator>();
        terrain.allEnemies.Add(enemy(1, 0, 0, 0));
        terrain.allEnemies.Add(enemy(9, 0, 12, 10));
        terrain.allEnemies.Add(enemy(3, -20, 4, 10));
        Gadget gadget = new GameObject("gadget").AddComponent<Gadget>();
        Assert.Equal(int.MaxValue, Context.get().getValue("dist"));
        Context.get().setGadget(gadget);
        // Height is ignored: (3,-20,4) is 5 away on x and z, ahead of (9,12) at 15, and the
        // health-0 enemy at distance 1 is skipped.
        Assert.Equal(5, Context.get().getValue("dist"));
        gadget.transform.position = new Vector3(0, 0, 1000);
        // From z 1000 the (9,12) enemy is about 988.04 away and the other about 996, so the nearer
        // one changes.
        Assert.Equal(988, Context.get().getValue("dist"));
    }

    [Theory]
    [InlineData(0f, "12:00", 12)]
    [InlineData(3.125f, "12:07", 12)]
    [InlineData(153.125f, "18:07", 18)]
    [InlineData(303.125f, "0:07", 0)]
    public void clockReadsNoonAtZeroWithPaddedMinutes(float currentTime, string shown, int hour)
    {
        TestScene.reset();
        Light sun = new GameObject("sun").AddComponent<Light>();
        TimeOfDayController clock = new GameObject("clock").AddComponent<TimeOfDayController>();
        clock.directionalLight = sun;
        // Ten minutes a day makes 25 s an hour, so 3.125 s is 7.5 minutes, shown as 12:07, and
        // 303.125 s passes midnight to 0:07 with an unpadded hour.
        clock.minutesForFullDay = 10;
        ConsoleHost.Frame();
        clock.startSpinning(new GameState { currentTime = currentTime });
        Assert.Equal(shown, clock.getCurrentTimeString());
        Assert.Equal(hour, Context.get().getValue("time"));
    }
}
