/*
 * Keeps the latest awakened coin canvas in a static field, cleared on destroy only if it is still
 * that one, so GetCoinPosition needs no reference.
 */
using UnityEngine;

/// <summary>
/// 金币计数所在的画布，飞金币动画的终点
/// </summary>
public class CoinCanvas : MonoBehaviour
{
    private static CoinCanvas instance;

    [SerializeField] private GameObject coinIcon;

    private void Awake()
    {
        instance = this;
    }

    private void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    /// <summary>
    /// 金币图标的世界坐标；场景里没有金币画布时为原点
    /// </summary>
    public static Vector3 GetCoinPosition()
    {
        return instance != null ? instance.coinIcon.transform.position : Vector3.zero;
    }
}
