/*
 * One weighted entry of the supply letter pool, parsed from a JSON object whose "l" field is the
 * letter and "r" its relative chance.
 */
using SimpleJSON;

public class SupplyLetter
{
    public string letter { get; set; } 
    public float chance { get; set; }

    public static SupplyLetter ParseInfo(JSONNode jsonNode)
    {
        string letter = jsonNode["l"].Value;
        float chance = jsonNode["r"].AsFloat;
        return new SupplyLetter { letter = letter, chance = chance };
    }
}
