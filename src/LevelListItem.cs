/*
 * Shows one level in the select grid as passed, current or locked, based on the highest passed
 * level.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelListItem : MonoBehaviour
{
	public Button MyButton;

	public LevelVO LevelVo { get; private set; }

	public int LevelOrder { get; private set; }

	public bool IsUnlocked { get; private set; }

	[SerializeField]
	private Text levelText;

	[SerializeField]
	private Image stateImage;
	[SerializeField]
	private Image passImage;

	[SerializeField]
	private Image maskImage;

	[SerializeField]
	private Image lockImage;

	[SerializeField]
	private Sprite[] stateSprites;
	
	public void SetData(int levelOrder)
	{
		LevelOrder = levelOrder;

		LevelVo = GameData.GetLevelInfoByOrder(LevelOrder);

		int curLevel = GameData.MaxPassedLevel + 1;

		// With MaxPassedLevel 7, levels 1 to 7 are unlocked and marked passed, level 8 is unlocked
		// without a mark, and levels 9 onward are locked, unless the unlock-all strategy opens
		// every level.
		if (LevelOrder <= curLevel || UserStrategy.IsUnlockAllLevelsEnable())
		{
			IsUnlocked = true;
			levelText.text = LevelOrder.ToString();
			stateImage.sprite = stateSprites[0];

			if (LevelOrder < curLevel)
			{
				passImage.gameObject.SetActive(true);
			}
		}
		else
		{
			IsUnlocked = false;
			MyButton.interactable = false;
			maskImage.gameObject.SetActive(true);
			lockImage.gameObject.SetActive(true);
			stateImage.sprite = stateSprites[1];
		}
		// Resizes the image to whichever state sprite was chosen.
		stateImage.SetNativeSize();
	}

	public void Dispose()
	{
		// Removes the click listener that LevelList adds to unlocked items.
		MyButton.onClick.RemoveAllListeners();
		LevelVo = null;
	}
}
