using UnityEngine;

/// <summary>
/// 标记：线索元素（点击会记录日志）
/// </summary>
public class IsClueElement : MonoBehaviour
{
}
