/*
 * Defines a fixed catalogue of boost items held in two lists. A singleton looks the items up by id
 * and rolls the random gift shown on the win page.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Plain data record: desc is a string while days is numeric, and every built-in item sets both to
/// 10.
/// </summary>
public class BoostObject
{
    public int Id;
    public string name;
    public string desc;
    public int days;
    public BoostObject(int id, string name, string desc, int days)
    {
        this.Id = id;
        this.name = name;
        this.desc = desc;
        this.days = days;
    }
}
public class GiftManager
{
    public int[] canUpgradeLevels = { 13, 16, 19, 25, 28, 35, 43, 47, 50, 54, 60, 66, 70, 78, 83, 90, 97, 104 };

    private static GiftManager instance = null;
    private GiftManager()
    {
        // Ids 1 to 3 go in the first list and 4 and 5 in the second. Ids are unique across both
        // lists, which the combined lookup relies on.
        BoostObjects1 = new List<BoostObject>();
        BoostObjects2 = new List<BoostObject>();

        BoostObjects1.Add(new BoostObject(1, "toothbrush", "10", 10));
        BoostObjects1.Add(new BoostObject(2, "toothpaste", "10", 10));
        BoostObjects1.Add(new BoostObject(3, "towel", "10", 10));
        BoostObjects2.Add(new BoostObject(4, "water", "10", 10));
        BoostObjects2.Add(new BoostObject(5, "cola", "10", 10));
    }

    public static GiftManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GiftManager();
            }
            return instance;
        }
    }

    public List<BoostObject> BoostObjects1;
    public List<BoostObject> BoostObjects2;

    /// <summary>
    /// Searches the first list, then the second, and returns null when the id is in neither, for
    /// example id 6.
    /// </summary>
    public BoostObject GetboostObjectbyId(int id)
    {
        BoostObject boostObject = Instance.GetBoostObject1(id);
        if (boostObject == null)
        {
            boostObject = Instance.GetBoostObject2(id);
        }
        return boostObject;
    }

    public BoostObject GetBoostObject1(int id)
    {
        return BoostObjects1.Find(x => x.Id == id);
    }

    public BoostObject GetBoostObject2(int id)
    {
        return BoostObjects2.Find(x => x.Id == id);
    }
    public GiftType GetWinpageGiftType()
    {
        // Integer Range(0, 100) returns 0 to 99. Rolls 0–67 (68 of 100) pick a spin reward, and
        // every roll of 68 or more returns 25 coins.
        var roll = UnityEngine.Random.Range(0, 100);
        if (roll < 68)
        {
            return this.GetRandomSpinType();
        }
        if (roll < 100)
        {
            return GiftType.Coin_25;
        }
        return GiftType.Coin_25;
    }

    private GiftType GetRandomSpinType()
    {
        // Range(0, 2) yields 0 or 1, so box and plain spin rewards have equal odds.
        var roll = UnityEngine.Random.Range(0, 2);
        return roll == 1 ? GiftType.SpinReward_Box : GiftType.SpinReward;
    }
}
