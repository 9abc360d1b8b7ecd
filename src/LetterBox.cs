/*
 * A clickable tile in the letter pool: clicking dispatches ClickLetter with its LetterInfo, which
 * InputDevicePanel adds to the answer. A letter in the GRAY state switches to the second sprite
 * set and shrinks away while particles play.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class LetterBox : MonoBehaviour
{
	public RectTransform myRectTransform;
	public CanvasGroup CanvasGroup;

	[SerializeField]
	protected Image bgImage;
	[SerializeField]
	protected Text letter;
	[SerializeField]
	protected Button clickButton;
	
	private Vector2 originalSize;
	private Vector3 letterOriginalScale;
	
	public LetterInfo LetterInfo { get; protected set; }
	public int Index { get; private set; }

	[SerializeField]
	protected ButtonStateSprites[] stateBgSprites;

	[SerializeField]
	protected ParticleSystem particle;

	[SerializeField]
	protected ParticleSystem particleWhite;

	public void Initialize()
	{
		// Must run before SetSize, which scales from these saved values.
		originalSize = myRectTransform.sizeDelta;
		letterOriginalScale = letter.rectTransform.localScale;
	}

	void OnEnable()
	{
		// When a GRAY tile is enabled again, both particle system components are destroyed.
		if (LetterInfo != null && LetterInfo.state == ColorState.GRAY)
		{
			Destroy(particle);
			Destroy(particleWhite);
		}
	}

	public void Dispose()
	{
	}

	public void SetSize(Vector2 size)
	{
		myRectTransform.sizeDelta = size;
		// Text scale follows the size ratio on each axis: going from 100x100 to 80x120 makes the
		// text scale 0.8 by 1.2 times its original.
		letter.rectTransform.localScale = new Vector3(letterOriginalScale.x * size.x / originalSize.x, letterOriginalScale.y * size.y / originalSize.y, letterOriginalScale.z);
	}

	public void SetLetter(LetterInfo info)
	{
		LetterInfo = info;
		letter.text = info.Letter.ToString();
	}

	public void SetIndex(int index)
	{
		Index = index;
	}

	public void OnClicked()
	{
		Reg.EventDispatcher.DispatchEvent<LetterInfo>(AppEventType.ClickLetter, LetterInfo);
	}

	/// <summary>
	/// Greys the background to #CCCCCC; EnableClick restores white.
	/// </summary>
	public void DisableClick()
	{
		clickButton.interactable = false;
		Color color;
		ColorUtility.TryParseHtmlString("#CCCCCC", out color);
		this.bgImage.color = color;
	}

	public void EnableClick()
	{
		clickButton.interactable = true;
		Color color;
		ColorUtility.TryParseHtmlString("#ffffff", out color);
		this.bgImage.color = color;
	}

	/// <summary>
	/// stateBgSprites needs at least two entries: index 0 for normal letters and index 1 for GRAY
	/// ones.
	/// </summary>
	public void UpdateUI(bool isClickBomb = false)
	{
		if (LetterInfo.state == ColorState.GRAY)
		{
			ChangeButtonState(stateBgSprites[1]);

			BombAnim();
		}
		else
		{
			ChangeButtonState(stateBgSprites[0]);
		}
	}

	private void ChangeButtonState(ButtonStateSprites sprites)
	{

		bgImage.sprite = sprites.NormalSprite;
		SpriteState spriteState = new SpriteState();
		spriteState.highlightedSprite = sprites.HighlightedSprite;
		spriteState.pressedSprite = sprites.PressedSprite;
		spriteState.disabledSprite = sprites.DisabledSprite;

		clickButton.spriteState = spriteState;
	}

	void BombAnim()
	{
		// Grows to 1.1 over 0.1 seconds, then shrinks to zero over 0.5 seconds; the particles
		// start at 0.3 seconds, partway through the shrink.
		Sequence seq = DOTween.Sequence();
		seq.Append(myRectTransform.DOScale(1.1f, 0.1f));
		seq.Append(myRectTransform.DOScale(0, 0.5f));
		seq.InsertCallback(0.3f, () =>
		{
			particle.gameObject.SetActive(true);
			particle.Play();

			particleWhite.gameObject.SetActive(true);
			particleWhite.Play();
		});
	}
}
