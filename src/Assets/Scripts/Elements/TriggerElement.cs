/*
 * Turns a clickable element into a toggle between a small original and an enlarged copy. Clicking
 * the original hides it, builds the copy once through the required ElementCopier, shows it and
 * plays the enlarge animation; clicking a copy plays the reduce animation. The animation
 * component's callbacks then drive the shared AnimLayer: start shows a disabled close button,
 * completion registers the copy as the current element and enables the button, and rewind swaps
 * the copy back for the original. The static isDoElementAnim flag, shared by every trigger, is
 * raised on click and cleared when an animation completes or rewinds.
 */
using UnityEngine;
using UnityEngine.Events;

[RequireComponent(typeof(ElementCopier))]
public class TriggerElement : ClickableElement
{
    #region variables

    protected GameObject target;
    protected Vector3 copyOffset;
    protected float targetScale = 1.0f;
    protected float animTime = 0.7f;
    public static bool isDoElementAnim = false;
    #endregion

    #region properties

    public bool IsCopy { get; set; }

    #endregion

    #region inner functions

    protected override void OnSelfClicked()
    {
        DoOnSelfClicked();
        isDoElementAnim = true;
    }

    public void DoOnSelfClicked(){
        if (IsCopy) {
            // When this copy already carries the animation component that the original trigger
            // added while enlarging it, that component is reused with the original's callbacks, so
            // rewinding hides this copy and shows the original again.
            ElementAnimation ea = GetOrAddElementAnim(gameObject);
            ea.PlayReduceAnim();

            if (IsRecordLog())
            {
                FirebaseAnalyticsUtil.recordUserBehavior("Play_clueitem_close");
            }

        } else {
            gameObject.SetActive(false);

            MakeTarget();
            if (null != target) {
                target.gameObject.SetActive(true);

                ElementAnimation ea = GetOrAddElementAnim(target);
                ea.PlayLargenAnim();

                if (IsRecordLog())
                {
                    FirebaseAnalyticsUtil.recordUserBehavior("Play_clueitem_open");
                }
            }
        }
    }

    private void AutoMakeTarget()
    {
        MakeTarget();

        if (null != target) {
            target.gameObject.SetActive(false);
        }
    }

    private void MakeTarget()
    {
        // The copy is made once and cached in target; later clicks reuse it, and the copier
        // settings are read only at that first call.
        if (null == target) {
            ElementCopier copier = GetComponent<ElementCopier>();
            copyOffset = copier.copyOffset;
            targetScale = copier.targetScale;
            animTime = copier.animTime;
            target = copier.Make(transform.position + copyOffset);
        }
    }

    public void SetInteractable(bool value)
    {
        enabled = value;
    }

    protected virtual ElementAnimation GetOrAddElementAnim(GameObject go)
    {
        ElementAnimation ea = go.GetComponent<ElementAnimation>();
        if (null != ea) {
            return ea;
        } else {
            ea = go.AddComponent<ElementAnimation>();
            ea.Initialize(targetScale,
                AnimLayer.Instance.transform.position + copyOffset,
                0.3f,
                OnAnimComplete,
                OnAnimRewind,
                OnAnimStart);
            return ea;
        }
    }

    protected void OnAnimRewind()
    {
        if (target != null) {
            target.SetActive(false);
            if (gameObject != null) {
                gameObject.SetActive(true);
            }
        }
        AnimLayer.Instance.CurrentElement = null;
        AnimLayer.Instance.SetCloseButton(false);
        isDoElementAnim = false;
    }

    protected void OnAnimStart()
    {
        AnimLayer.Instance.SetCloseButton(true);
        AnimLayer.Instance.SetCloseButtonInteractable(false);
    }

    protected void OnAnimComplete()
    {
        if (target != null) {
            AnimLayer.Instance.CurrentElement = target.GetComponent<TriggerElement>();
            AnimLayer.Instance.SetCloseButton(true);
            AnimLayer.Instance.SetCloseButtonInteractable(true);
            isDoElementAnim = false;
        }
    }

    #endregion

    public virtual bool IsRecordLog()
    {
        return true;
    }
}
