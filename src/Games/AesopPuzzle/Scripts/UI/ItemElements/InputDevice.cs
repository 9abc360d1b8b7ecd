/*
 * Builds an input copy for a door: SetData stores the level info and target door in a new data
 * source and calls AutoMake.
 */
using UnityEngine;
using UnityEngine.UI;

public class InputDevice : OtherElementCopier
{
    [SerializeField] private Door targetDoor;

    /// <summary>
    /// The position argument is ignored; the copy is placed at the end target's position multiplied
    /// by 100.
    /// </summary>
    public override GameObject Make(Vector3 position)
    {
        var pos = endTarget.transform.position;
        var result = Object.Instantiate(contentPrefab);
        result.transform.position = pos * 100;
        result.transform.localScale = Vector3.forward;
        result.SetActive(true);

        ProcessCopy(result);
        return result;
    }
    public void SetData(LevelProgressInfo info)
    {
        dataSource = new DataSource();
        dataSource.AddData("info", info);
        dataSource.AddData("door", targetDoor);
        AutoMake();
    }
}
