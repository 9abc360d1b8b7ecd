/*
 * Lets the base copier build the copy, then shows the asset's image on it when the copy has a
 * TriggerElement with a RawImage and an asset is set.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class RawImageElementCopier : ElementCopier
{
    #region variables

    [SerializeField] private TextAsset asset;

    #endregion

    #region public functions

    public override GameObject Make(Vector3 position)
    {
        GameObject go = base.Make(position);
        var trigger = go.GetComponent<TriggerElement>();

        if (null != trigger) {
            var raw = trigger.GetComponent<RawImage>();
            if (null != raw && null != asset) {
                Texture2D texture = new Texture2D(1, 1);
                // LoadImage decodes the bytes and resizes the 1x1 texture to the image's size, so
                // SetNativeSize then matches it.
                texture.LoadImage(asset.bytes);
                texture.Apply();
                raw.texture = texture;
                raw.SetNativeSize();
                go.transform.localScale = Vector3.forward;
            }
        }

        return go;
    }

    #endregion
}
