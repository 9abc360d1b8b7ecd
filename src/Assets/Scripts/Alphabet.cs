/*
 * Looks up a letter's sprite by matching the character, ignoring case, against the names of the
 * serialized sprite array.
 */
using System;
using UnityEngine;

public class Alphabet : MonoSingleton<Alphabet>
{
    [SerializeField] private Sprite[] letters;

    public Sprite GetLetterSprite(char value)
    {
        var valueStr = value.ToString().ToUpper();
        return CollectionHelper.Find(letters, x => valueStr.Equals(x.name, StringComparison.OrdinalIgnoreCase));
    }
}
