/*
 * Screen transition kinds; None, Flash and Blind are 0 to 2, and Cloud is set to 3.
 */
using UnityEngine;

public enum TransitionType
{
    None,

    Flash,
    Blind,

    Cloud =3,
}
