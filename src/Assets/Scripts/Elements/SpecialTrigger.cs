/*
 * A trigger variant that animates with SpecialTriggerAnimation, whose destination is the anim
 * layer's position without copyOffset and which gets no start callback; it logs clicks only on
 * objects carrying IsClueElement.
 */
using UnityEngine;

public class SpecialTrigger : TriggerElement
{

    #region inner functions
    protected override ElementAnimation GetOrAddElementAnim(GameObject go)
    {
        SpecialTriggerAnimation ea = go.GetComponent<SpecialTriggerAnimation>();

        if (null != ea) {
            return ea;
        } else {
            ea = go.AddComponent<SpecialTriggerAnimation>();
            ea.Initialize(targetScale, AnimLayer.Instance.transform.position, 0.3f, OnAnimComplete, OnAnimRewind, null);
            return ea;
        }
    }

        public override bool IsRecordLog()
        {
            return GetComponent<IsClueElement>() != null;
        }
    #endregion

}
