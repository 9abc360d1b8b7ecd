/*
 * A slot in the word preview that shows one entered letter, or an empty box when its LetterInfo is
 * null. Hint letters get an outline sprite from Alphabet and appear 0.45 seconds after being set,
 * while other letters show their text at once. The owner can resize the cell at runtime, with text
 * and outline scaled to match, and registers its own click listeners.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class LetterImageCell : MonoBehaviour, ILetterCell
{
	[SerializeField]
	protected RectTransform myTransform;
	public RectTransform MyTransform { get { return myTransform; } }

	[SerializeField]
	protected Button clickButton;

	[SerializeField]
	protected Image bgImage;

	[SerializeField]
	protected Image letterOutLine;

	[SerializeField]
	protected Text letterText;

	public LetterInfo LetterInfo { get; protected set; }
	[SerializeField]
	protected ButtonStateSprites[] stateBgSprites;

	private Vector2 originalSize;

	private Vector3 letterOriginalScale;

	public int LetterIndex { get; set; }

	void Awake()
	{
		clickButton.onClick.RemoveAllListeners();
		// Sizes are captured in Awake, so SetSize scales relative to the prefab's layout.
		originalSize = MyTransform.sizeDelta;
		letterOriginalScale = letterText.rectTransform.localScale;
	}

	public void SetSize(Vector2 size)
	{
		MyTransform.sizeDelta = size;
		letterText.rectTransform.localScale = new Vector3(letterOriginalScale.x * size.x / originalSize.x, letterOriginalScale.y * size.y / originalSize.y, letterOriginalScale.z);
		// The outline uses the text's original scale as its base, so both end up with the same
		// scale.
		letterOutLine.rectTransform.localScale = new Vector3(letterOriginalScale.x * size.x / originalSize.x, letterOriginalScale.y * size.y / originalSize.y, letterOriginalScale.z);
	}

	public void SetClickable(bool clickable)
	{
		clickButton.interactable = clickable;
	}

	public void RegisterListener(UnityAction action)
	{
		clickButton.onClick.AddListener(action);
	}

	public void UnregisterListener(UnityAction action)
	{
		clickButton.onClick.RemoveListener(action);
	}

	public void SetLetterColor(string htmlColor)
	{
		Color color;
		if (ColorUtility.TryParseHtmlString(htmlColor, out color))
		{
			letterText.color = color;
		}
	}

	/// <summary>
	/// Null clears the cell to an empty box. A HINT letter gets empty text and waits for Show;
	/// every other state ends with the text shown and the outline hidden, whatever UpdateBackground
	/// set.
	/// </summary>
	public void SetLetter(LetterInfo info)
	{
		LetterInfo = info;
		UpdateBackground();
		if (LetterInfo != null)
		{
			letterText.text = LetterInfo.Letter.ToString();
			letterOutLine.sprite = Alphabet.Instance.GetLetterSprite(LetterInfo.Letter);

			if (LetterInfo.state == ColorState.HINT)
				letterText.text = string.Empty;

			if (LetterInfo.state != ColorState.HINT)
			{
				letterText.gameObject.SetActive(true);
				letterOutLine.gameObject.SetActive(false);
			}
		}
	}

	private void UpdateBackground()
	{
		if (LetterInfo == null)
		{
			if (letterText == null)
				return;

			letterText.gameObject.SetActive(false);
			letterOutLine.gameObject.SetActive(false);
			bgImage.gameObject.SetActive(true);

			if (stateBgSprites != null && stateBgSprites.Length > 0)
			{
				this.ChangeButtonState(stateBgSprites[0]);
			}

		}
		else
		{
			switch (LetterInfo.state)
			{
				case ColorState.HINT:
					// Invoke calls Show by name after 0.45 seconds, which turns on the text and
					// outline.
					Invoke("Show",0.45f);
					bgImage.gameObject.SetActive(true);
					break;
				case ColorState.None:
					letterText.gameObject.SetActive(false);
					letterOutLine.gameObject.SetActive(false);
					bgImage.gameObject.SetActive(true);

					if (stateBgSprites != null && stateBgSprites.Length > 0)
					{
						this.ChangeButtonState(stateBgSprites[0]);
					}
					break;
			}
		}
	}

	private void ChangeButtonState(ButtonStateSprites sprites)
	{
		SpriteState spriteState = new SpriteState();
		spriteState.highlightedSprite = sprites.HighlightedSprite;
		spriteState.pressedSprite = sprites.PressedSprite;
		spriteState.disabledSprite = sprites.DisabledSprite;

		clickButton.spriteState = spriteState;
	}

	/// <summary>
	/// Removes listeners and destroys the whole GameObject, so the cell cannot be reused.
	/// </summary>
	public void Dispose()
	{
		clickButton.onClick.RemoveAllListeners();
		this.gameObject.SetActive(false);
		Object.Destroy(this.gameObject);
	}

	void Show()
	{
		if (null != letterText)
		{
			letterText.gameObject.SetActive(true);
			letterOutLine.gameObject.SetActive(true);
		}
	}
}
