/*
 * Process-wide singleton holding the named integers a running script sets, plus two built-in names
 * computed on demand: "time" from the time-of-day controller and "dist" for the distance to the
 * nearest living enemy of the current gadget. get() creates the instance lazily and looks up both
 * scene controllers only at that moment. clear empties the map and drops the gadget but keeps the
 * controllers, so each run starts with no user values.
 */
using System.Collections.Generic;
using UnityEngine;

public class Context
{
    private static Context INSTANCE;

    private Dictionary<string, int> valueMap = new Dictionary<string, int>();
    private Gadget gadget;
    private TimeOfDayController timeOfDayController;
    private TerrainGenerator terrainGenerator;

    public bool hasValue(string valueName)
    {
        // Built-in names count as present even if never set; a value stored under one of them is
        // never read back, because getValue answers these names first.
        switch(valueName)
        {
            case "time":
            case "dist":
                return true;
        }
        
        return valueMap.ContainsKey(valueName);
    }

    public int getValue(string valueName)
    {
        switch(valueName)
        {
            case "time":
                return (int) timeOfDayController.getCurrentTime();
            case "dist":
                return getNearestEnemyDistance();
        }
        
        // Throws KeyNotFoundException for an unknown name, which is why callers check hasValue
        // first.
        return valueMap[valueName];
    }

    private int getNearestEnemyDistance()
    {
        float smallestDistanceSquared = float.MaxValue;

        // With no gadget set, the loop is skipped and the distance falls through to the clamp
        // below.
        if(gadget)
        {
            // Only the ground plane (x, z) is compared, so height differences are ignored.
            Vector2 gadgetPosition = new Vector2(gadget.transform.position.x, gadget.transform.position.z);

            foreach (Enemy enemy in terrainGenerator.allEnemies)
            {
                if(enemy.isAlive())
                {
                    Vector2 enemyPosition = new Vector2(enemy.transform.position.x, enemy.transform.position.z);
                    Vector2 difference = gadgetPosition - enemyPosition;
                    float distanceSquared = (difference.x * difference.x) + (difference.y * difference.y);
                    
                    if(distanceSquared < smallestDistanceSquared)
                    {
                        smallestDistanceSquared = distanceSquared;
                    }
                }
            }
        }

        // Example: gadget at (0, 0) and enemy at (3, 4) gives a squared distance of 25, so this
        // returns 5; a fractional 5.9 would truncate to 5. With no living enemy or no gadget,
        // sqrt(float.MaxValue) is clamped to int.MaxValue.
        return (int)System.Math.Min(System.Math.Sqrt(smallestDistanceSquared), int.MaxValue);
    }

    public void setValue(string valueName, int value)
    {
        valueMap[valueName] = value;
    }

    public void clear()
    {
        valueMap.Clear();
        gadget = null;
    }

    public void setGadget(Gadget gadget)
    {
        this.gadget = gadget;
    }

    public static Context get()
    {
        if (INSTANCE == null)
        {
            INSTANCE = new Context();
            // Looked up only on the first call; later calls reuse these references.
            INSTANCE.timeOfDayController = Object.FindObjectOfType<TimeOfDayController>();
            INSTANCE.terrainGenerator = Object.FindObjectOfType<TerrainGenerator>();
        }
        return INSTANCE;
    }
}
