/*
 * Makes a mini-story element clickable. A click either dispatches MiniStory_NeedElement with
 * useElementName or, when that is empty, opens this element directly. The
 * MiniStory_SendToInteractive event calls OpenElement with the element it carries. OpenEvent packs
 * target and the stored placement into a MiniStoryElement, dispatches it as MiniStory_SendToBag
 * and sets Click, after which clicks are ignored.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MIniStoryInteractive : MonoBehaviour, IPointerClickHandler
{
    [SerializeField] private string useElementName;

    [SerializeField] private string ElementName;
    [SerializeField] private GameObject target;
    [SerializeField] private Vector3 getScale;

    [SerializeField] private Transform useTrans;

    private MiniStoryElement miniStoryElement;
    private bool Click;

    void Awake()
    {
        // The listener is bound by method name, so OpenElement must keep that name and signature.
        Reg.EventDispatcher.AddEventListener(AppEventType.MiniStory_SendToInteractive, "OpenElement", this, false);
    }

    private void OnDestroy()
    {
        Reg.EventDispatcher.RemoveEventListener(AppEventType.MiniStory_SendToInteractive, "OpenElement", this, false);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        OnClick();
    }

    void OnClick()
    {
        if (Click)
        {
            return;
        }

        if (!string.IsNullOrEmpty(useElementName))
        {
            CheckUseElement();
        }
        else
        {
            OpenElement(null);
        }
    }

    public void OpenElement(AppEvent<MiniStoryElement> evt)
    {
        // With event data, this element animates, and the delivered element's target is either
        // animated, when it has an Animator, or hidden.
        if (evt != null)
        {
            Animator anim = GetComponent<Animator>();
            if (anim)
            {
                anim.SetBool("PlayAni", true);
            }

            var clickObject = evt.Data;
            if (clickObject != null && clickObject.target.GetComponent<Animator>() != null)
            {
                // Reads the same prefs key that GuideManager keeps, so the hinge event is sent
                // only while guides are still incomplete.
                if (!CPlayerPrefs.GetBool("is_all_guides_completed", false))
                {
                    Reg.EventDispatcher.DispatchEvent(AppEventType.ClickedHingeItem);
                }

                clickObject.target.GetComponent<Animator>().SetBool("PlayAni", true);
                clickObject.target.GetComponent<Animator>().enabled = true;
            }
            else if (clickObject != null)
            {
                clickObject.target.gameObject.SetActive(false);
            }
        }
        else
        {
            // A direct open plays this element's animation if it has an Animator; otherwise it
            // packs the element for the bag at once.
            Animator anim = GetComponent<Animator>();
            if (anim)
            {
                anim.SetBool("PlayAni", true);
            }
            else
            {
                OpenEvent();
            }
        }


    }

    public void OpenEvent()
    {
        if (GetComponent<Animator>() != null)
        {
            GetComponent<Animator>().enabled = false;
        }

        if (target)
        {
            miniStoryElement = new MiniStoryElement();
            miniStoryElement.ElementName = ElementName;
            miniStoryElement.target = target;
            // useTrans must be assigned whenever target is, since its scale, position and rotation
            // are copied.
            miniStoryElement.useScale = useTrans.localScale;
            miniStoryElement.usePosition = useTrans.position;
            miniStoryElement.useRotation = useTrans.rotation;
            miniStoryElement.getScale = getScale;

            Reg.EventDispatcher.DispatchEvent(AppEventType.MiniStory_SendToBag, miniStoryElement);
            Click = true;
        }
        else
        {
            // Without a target an empty MiniStoryElement is still sent, so MiniStory_SendToBag
            // listeners run either way.
            Reg.EventDispatcher.DispatchEvent(AppEventType.MiniStory_SendToBag, new MiniStoryElement());
            Click = true;
        }
    }


    void CheckUseElement()
    {
        Reg.EventDispatcher.DispatchEvent(AppEventType.MiniStory_NeedElement, useElementName);
    }


    [ContextMenu("set getScale from target scale")]
    void SetGetInfo()
    {
        getScale = target.transform.localScale;
    }

    [ContextMenu("set transform info from current target transform")]
    void SetUseInfo()
    {
        // Editor helper: replaces any previous marker with a new targetPos object under
        // Canvas/LevelView that copies target's world position, rotation and local scale.
        if (useTrans)
        {
            DestroyImmediate(useTrans.gameObject);
        }

        useTrans = Instantiate(new GameObject("targetPos"),
            GameObject.Find("Canvas/LevelView").transform).transform;
        useTrans.position = target.transform.position;
        useTrans.eulerAngles = target.transform.eulerAngles;
        useTrans.localScale = target.transform.localScale;
    }
}
