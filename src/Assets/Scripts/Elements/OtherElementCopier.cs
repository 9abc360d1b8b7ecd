/*
 * Instantiates a separately assigned prefab as the copy of a clicked element, centres its anchors,
 * activates it and passes it to ProcessCopy; with no prefab it returns null.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class OtherElementCopier : ElementCopier
{
    #region variables

    [SerializeField] protected GameObject contentPrefab;

    #endregion

    #region public functions

    public override GameObject Make(Vector3 position)
    {
        if (contentPrefab != null) {
            GameObject retObject = Instantiate(contentPrefab);
            retObject.transform.position = GetEndPoint() * 100;
            retObject.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0.5f);
            retObject.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0.5f);
            // Scale (0, 0, 1) gives the copy zero width and height at first.
            retObject.transform.localScale = Vector3.forward;
            retObject.SetActive(true);
            ProcessCopy(retObject);
            return retObject;
        }
        return null;
    }

    #endregion
}
