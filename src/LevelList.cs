/*
 * Fills one page of the level-select grid with up to twelve LevelListItem copies and starts the
 * game at a level when an unlocked item is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelList : MonoBehaviour
{
	/// <summary>
	/// 每页的关卡数
	/// </summary>
	private readonly int countPerPage = 12;
	[SerializeField]
	private LevelListItem levelListItem;

	[SerializeField]
	private ScrollRect scrollRect;

	/// <summary>
	/// 关卡图标的父节点
	/// </summary>
	[SerializeField]
	private GameObject myContent;

	public void Init(int index)
	{
		// Pages start at zero: page 2 covers levels 25 to 36, and the loop stops early on the last
		// page once curLevel exceeds the level count.
		int startLevel = index * countPerPage + 1;
		int totalCount = GameData.GetLevelsCount();
		
		for (int i = 0; i < countPerPage; i++)
		{
			int curLevel = startLevel + i;

			if (curLevel > totalCount)
			{
				break;
			}

			LevelListItem item = Object.Instantiate<LevelListItem>(levelListItem, myContent.transform);
			item.SetData(curLevel);

			// Locked items get no listener; LevelListItem also makes their button
			// non-interactable.
			if (item.IsUnlocked)
			{
				item.MyButton.onClick.AddListener(() =>
				{
					OnItemClicked(item);
				});
			}
		}
	}

	private void OnItemClicked(LevelListItem item)
	{
		// TryGotoLevel decides; if it refuses, a toast names the level instead.
		if (GameData.TryGotoLevel(item.LevelOrder))
		{
			SceneNavigator.GoGame(TransitionType.Blind);
		}
		else
		{
			Reg.PlatformAPI.ShowToast(string.Format("Level {0} is not unlocked", item.LevelOrder));
		}

		FirebaseAnalyticsUtil.recordUserBehavior("List_click");
	}
}
