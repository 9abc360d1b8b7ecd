/*
 * Serializable guide step holding an Id, a ResetId and an IsEnd flag.
 */
using UnityEngine;

[System.Serializable]
public struct GuideStepVO
{
    public int Id;
    public int ResetId;
    public bool IsEnd;
}
