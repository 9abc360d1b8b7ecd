/*
 * Payload sent with MiniStory_SendToBag, describing an element and where and how large it appears.
 */
using UnityEngine;

public class MiniStoryElement
{
    public string ElementName;
    public GameObject target;
    public Vector3 useScale;
    public Vector3 usePosition;
    public Quaternion useRotation;
    public Vector3 getScale;
}
