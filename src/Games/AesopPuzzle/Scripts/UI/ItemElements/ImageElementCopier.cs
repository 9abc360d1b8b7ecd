/*
 * Copies an element through the base class; when the copy has a TriggerElement, its image gets
 * this sprite at native size and its scale is set to (0,0,1).
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageElementCopier : ElementCopier
{
    [SerializeField]
    private Sprite sprite;
    
    
    public override GameObject Make(Vector3 position)
    {
        var result = base.Make(position);
        var trigElm = result.GetComponent<TriggerElement>();
        if (null != trigElm)
        {
            trigElm.image.sprite = sprite;
            trigElm.image.SetNativeSize();
            result.transform.localScale = Vector3.forward;
        }

        return result;
    }
}
