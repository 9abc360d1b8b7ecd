/*
 * Keeps an ordered list of hintable objects and a cursor into it. GetAvailableHint returns the
 * first live entry at or after the cursor, and MoveNext steps past it. Init must be called before
 * any other member, and Clear disposes every live entry and rewinds the cursor.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 提示系统管理类，负责游戏开始后是否提示玩家可选元素。
/// </summary>
public class HintManager : MonoBehaviour
{
    private static List<IHintable> hintableList;
    private static int currentIndex;

    public static void Init()
    {
        hintableList = new List<IHintable>();
        currentIndex = 0;
    }

    /// <summary>
    /// 注册可提示的对象
    /// </summary>
    public static void Register(IHintable hintable)
    {
        if (!hintableList.Exists(x => x == hintable))
        {
            hintableList.Add(hintable);
        }
    }

    public static void Remove(IHintable hintable)
    {
        int idx = hintableList.FindIndex(x => x == hintable);

        if (idx >= 0)
        {
            // Nulling the slot instead of removing it keeps later entries at their indexes, so the
            // cursor still points at the same object.
            hintableList[idx] = null;
        }
    }

    /// <summary>
    /// 取消全部提示
    /// </summary>
    public static void Clear()
    {
        int count = hintableList.Count;

        for (int i = 0; i < count; i++)
        {
            if (hintableList[i] != null)
            {
                hintableList[i].OnDispose();
            }
        }

        hintableList.Clear();

        currentIndex = 0;
    }

    /// <summary>
    /// 取当前可提示对象（不转移指针）
    /// </summary>
    public static IHintable GetAvailableHint()
    {
        int count = hintableList.Count;

        // Null slots are skipped by moving the cursor itself, so later calls do not scan them
        // again.
        while (currentIndex < count)
        {
            if (hintableList[currentIndex] != null)
            {
                return hintableList[currentIndex];
            }
            else
            {
                currentIndex++;
            }
        }

        return null;
    }

    /// <summary>
    /// 转移指针
    /// </summary>
    public static void MoveNext()
    {
        if (currentIndex < hintableList.Count)
        {
            currentIndex++;
        }
    }

}
