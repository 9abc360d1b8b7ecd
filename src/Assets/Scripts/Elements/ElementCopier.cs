/*
 * Makes copies of its own game object for animation. Make clones the object, and ProcessCopy puts
 * the clone under AnimLayer, keeping local values. ProcessCopy also marks its TriggerElement as a
 * copy and gives dataSource to an IReceiver on the clone, after which Make places the clone at the
 * given world position. AutoMake asks the object's components by message to build a copy ahead of
 * time, and GetEndPoint gives endTarget's world position.
 */
using UnityEngine;

/// <summary>
/// 场景元素的复制器：点击元素时做一个放大到动画层的副本
/// </summary>
public class ElementCopier : MonoBehaviour
{
    #region variables

    public Vector3 copyOffset;
    public float targetScale = 1.0f;
    public float animTime = 0.7f;

    [SerializeField] protected GameObject endTarget;

    protected DataSource dataSource;

    #endregion

    #region public functions

    /// <summary>
    /// 复制本元素，放到动画层的position处
    /// </summary>
    public virtual GameObject Make(Vector3 position)
    {
        GameObject copy = Instantiate(gameObject);
        ProcessCopy(copy);
        // Set after reparenting, because SetParent with false keeps the local position and would
        // otherwise move the copy in world space.
        copy.transform.position = position;
        return copy;
    }

    #endregion

    #region inner functions

    /// <summary>
    /// 预先做好副本（隐藏），由本元素的TriggerElement保存
    /// </summary>
    protected void AutoMake()
    {
        SendMessage("AutoMakeTarget", SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// 副本放进动画层，标记为副本，并把数据交给副本的接收者
    /// </summary>
    protected void ProcessCopy(GameObject copy)
    {
        copy.transform.SetParent(AnimLayer.Instance.transform, false);

        TriggerElement trigger = copy.GetComponent<TriggerElement>();
        if (null != trigger)
        {
            trigger.IsCopy = true;
        }

        IReceiver receiver = copy.GetComponent<IReceiver>();
        // Data is passed only when the copy has a receiver and dataSource has been set.
        if (null != receiver && null != dataSource)
        {
            receiver.ReceiveData(dataSource);
        }
    }

    protected Vector3 GetEndPoint()
    {
        return endTarget.transform.position;
    }

    #endregion
}
