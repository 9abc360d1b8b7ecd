/*
 * Spin-wheel item kinds, plus a struct pairing a kind with an int value and a float chance.
 */
using UnityEngine;
using UnityEngine.UI;

//转盘面板上的每一个Item
public enum SpinRewardItemType
{
    CoinPack,
    EscapeObject,
    RemoveAds,
    Random,
    Empty,
}
public struct SpinRewardItemValue
{
    public SpinRewardItemType itemType;
    public int itemValue;
    public float chance;
}
