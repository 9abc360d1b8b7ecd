/*
 * Drives the word-entry panel. Letter taps arrive as ClickLetter events; each is added to an
 * AnswerInfo and mirrored in the WordPreviewer until the answer's length is reached. Then input is
 * frozen and the answer is checked after a short delay. A correct answer plays the success
 * animation, closes the panel and dispatches GameOver; a wrong one clears the input, unfreezes
 * after its animation and may preload a lucky-spin ad. Backspace events, hints and the bomb all
 * edit the same input state, and the letter and backspace paths are blocked while _freeze is set.
 */
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine;

public class InputDevicePanel : MonoSingleton<InputDevicePanel>, IReceiver
{
	[SerializeField]
	protected WordPreviewer wordPreviewer;

	[SerializeField]
	protected OperatingZone operatingZone;

	[SerializeField]
	protected Button doCloseButton;

	[SerializeField]
	protected Button closeButton;
	protected AnswerInfo inputAnswer;
	protected LevelProgressInfo progressInfo;
	protected LevelVO currentLevelVo;
	private Vector2 originalWordPreviewerSize;
	/// <summary>
	/// Set while a full answer is being judged or a hint is being placed; letter taps and
	/// backspaces are ignored while it is true.
	/// </summary>
	private bool _freeze;
	/// <summary>
	/// Guards HandleUserAnswer against running twice; only the wrong-answer animation callback
	/// clears it.
	/// </summary>
	private bool _isHandlingInput;
	int currentLevelWrongNum;
	/// <summary>
	/// Number of wrong answers on this level that ends one lucky-spin round; CheckShowLucky raises
	/// it after each round.
	/// </summary>
	private int luckSpinShowContion;
	private int isBackSpaceNum = 100;
	private Coroutine delayCoroutine;
	/// <summary>
	/// Order matters here: the previewer's size is read before it is initialized, the level info is
	/// loaded before the operating zone and previewer receive it, and events are registered only
	/// after everything they touch exists.
	/// </summary>
	public void Init()
	{
		AdjustView();
		progressInfo = GameData.LevelProgressInfo;
		currentLevelVo = GameData.GetLevelInfoByOrder(progressInfo.LevelOrder);
		inputAnswer = new AnswerInfo(false);
		originalWordPreviewerSize = wordPreviewer.MyTransform.sizeDelta;
		wordPreviewer.Initialize();
		operatingZone.Initialize();
		operatingZone.SetInfo(progressInfo);
		wordPreviewer.SetInfo(progressInfo);

		wordPreviewer.SetEnableBackSpace(true);

		// Random.Range with ints excludes the upper bound, so the first threshold is 2 or 3.
		luckSpinShowContion = UnityEngine.Random.Range(2, 4);
		currentLevelWrongNum = 0;
		RegEvents();
		Setup();
	}

	public void Dispose()
	{
		RemoveEvents();
		wordPreviewer.Dispose();
		operatingZone.Dispose();
		// Stops a pending answer check so it does not fire after the views are disposed.
		if (delayCoroutine != null)
		{
			StopCoroutine(delayCoroutine);
			delayCoroutine = null;
		}
	}

	private void AdjustView()
	{
		transform.GetComponent<AdjustChildrenWithHeight>().OnCreate();
		doCloseButton.transform.GetComponent<RectTransform>().localScale = Vector3.one;
	}

	private void Setup()
	{
		Vector2 size = originalWordPreviewerSize;
		int lengthOfWord = progressInfo.LengthOfAnswer;
		float boxSize = (size.x - (lengthOfWord - 1) * 10) / lengthOfWord;
		boxSize = Mathf.Min(size.y, boxSize);
		size.y = boxSize;
	}

	private void RegEvents()
	{
		doCloseButton.onClick.AddListener(OnCloseBtnClicked);
		closeButton.onClick.AddListener(OnCloseBtnClicked);
		// Handlers are named by string and match the private methods below; RemoveEvents uses the
		// same names.
		Reg.EventDispatcher.AddEventListener(AppEventType.ClickLetter, "OnLetterClicked", this);
		Reg.EventDispatcher.AddEventListener(AppEventType.LetterBackSpaceByOne, "OnLetterBackSpaceByOne", this);
		Reg.EventDispatcher.AddEventListener(AppEventType.LetterBackSpace, "OnLetterBackSpace", this);
		Reg.EventDispatcher.AddEventListener(AppEventType.ReduceEnd, "OnReduceEnd", this);
	}

	private void RemoveEvents()
	{
		doCloseButton.onClick.RemoveAllListeners();
		closeButton.onClick.RemoveAllListeners();
		Reg.EventDispatcher.RemoveEventListener(AppEventType.ClickLetter, "OnLetterClicked", this);
		Reg.EventDispatcher.RemoveEventListener(AppEventType.LetterBackSpaceByOne, "OnLetterBackSpaceByOne", this);
		Reg.EventDispatcher.RemoveEventListener(AppEventType.LetterBackSpace, "OnLetterBackSpace", this);
		Reg.EventDispatcher.RemoveEventListener(AppEventType.ReduceEnd, "OnReduceEnd", this);
	}

	private void OnLetterClicked(AppEvent<LetterInfo> evt)
	{
		if (_freeze)
		{
			return;
		}
		// Taps beyond the answer length are dropped, so the input never grows past the answer.
		if (inputAnswer.NumLetters >= currentLevelVo.Answer.Length)
		{
			return;
		}
		LetterInfo letterInfo = evt.Data;
		inputAnswer.AddLetters(letterInfo);
		wordPreviewer.Append(letterInfo);

		// Once the last slot is filled, taps are frozen and the check is scheduled 0.1 seconds
		// later; any earlier scheduled check is stopped first so only one runs.
		if (inputAnswer.NumLetters == currentLevelVo.Answer.Length)
		{
			_freeze = true;
			operatingZone.DisableLetterBoxClick();
			if (delayCoroutine != null)
			{
				StopCoroutine(delayCoroutine);
				delayCoroutine = null;
			}
			delayCoroutine = Timer.Schedule(0.1f, () =>
			{
				HandleUserAnswer();
			}, this);
		}
	}

	private void OnLetterBackSpaceByOne(AppEvent evt)
	{
		RemoveLetter(1,true);
	}

	private void OnLetterBackSpace(AppEvent<int> evt)
	{
		RemoveLetter(evt.Data);
	}

	/// <summary>
	/// The single-step form ignores letterIndex and targets the last entered letter; otherwise
	/// letterIndex goes straight to both BackSpace calls. With three letters entered, one backspace
	/// gives index 2; with none entered it gives -1 and nothing happens.
	/// </summary>
	private void RemoveLetter(int letterIndex, bool isOneBackSpace = false)
	{
		if (_freeze)
		{
			return;
		}
		int removeNum = 0;
		if(isOneBackSpace)
		{
			removeNum = inputAnswer.NumLetters - 1;
		}
		else
		{
			removeNum = letterIndex;
		}
		if (removeNum >= inputAnswer.NumLetters || removeNum < 0)
		{
			return;
		}
		int curLevelNum = progressInfo.LevelOrder;
		inputAnswer.BackSpace(removeNum);
		wordPreviewer.BackSpace(removeNum);
		Reg.PlatformAPI.ReportEvent("game_page", "undo", GameData.GetLevelName(curLevelNum));
		UserBehaviorUtil.TrackUserBehavior("game", "undo", true);
	}

	private void OnReduceEnd(AppEvent evt)
	{
		this.wordPreviewer.Layout();
	}

	private void HandleUserAnswer()
	{
		if (_isHandlingInput)
		{
			return;
		}
		_isHandlingInput = true;

		// A correct answer leaves _freeze and _isHandlingInput set while the panel closes; the
		// illegal case resets both in its animation callback.
		UserAnswerState userAnswerState = CheckUserAnswer(inputAnswer, currentLevelVo.Answer);
		switch (userAnswerState.WordState)
		{
			case WordState.CORRECT_ANSWER:
				HandleCorrectAnswerWord(userAnswerState);
				FirebaseAnalyticsUtil.recordUserBehavior("Play_ok");
				break;
			case WordState.ILLEGAL_WORD:
				HandleIllegalWord();
				SoundHelper.Illegal();
				CheckShowLucky();
				int count = UserBehaviour.Instance.GetIllegalCount(progressInfo.LevelOrder);
				// Counts of 10 or more are not logged.
				if (count < 10)
				{
					FirebaseAnalyticsUtil.recordUserBehavior("Play_error_" + count);
				}
				
				break;
			default:
				break;
		}

	}

	private void HandleCorrectAnswerWord(UserAnswerState answerState)
	{
		SoundHelper.CorrectWord();

		// GameWillFinish is sent before the animation; the panel closes and GameOver is sent only
		// when the animation finishes.
		Reg.EventDispatcher.DispatchEvent(AppEventType.GameWillFinish);
		wordPreviewer.PlayCorrectAnswerAnim(()=>
		{
			SoundHelper.Win();
			OnCloseClicked();
			Reg.EventDispatcher.DispatchEvent(AppEventType.GameOver,true);
		});

	}

	private void HandleIllegalWord()
	{
		// The answer is emptied at once, but clicks stay disabled until the wrong-word animation
		// ends.
		inputAnswer.Clear();
		wordPreviewer.PlayIllegalWordAnim(()=>
		{
			_freeze = false;
			operatingZone.EnableLetterBoxClick();
			_isHandlingInput = false;
		});

		if (GameOptions.Instance.IsHapticOn)
		{
			Reg.PlatformAPI.PerformHapticFeedback();
		}
		UserBehaviour.Instance.RecordIllegalLevel(progressInfo.LevelOrder);
	}

	/// <summary>
	/// Every wrong answer raises the counter. With fewer than 300 coins, the lucky-spin ad is
	/// loaded when the counter hits max(1, threshold - 3), which is the first miss for a threshold
	/// of 2 or 3. Reaching the threshold on a level whose Id is above 3 resets the counter and
	/// draws the next threshold from the next block of ten.
	/// </summary>
	private void CheckShowLucky()
	{
		currentLevelWrongNum++;
		bool isCoinNotEnough = CurrencyManager.CoinCount < 300;
		if (currentLevelWrongNum == Mathf.Max(1, luckSpinShowContion - 3) && isCoinNotEnough)
			AppHintRewardAd.LuckySpin.LoadAd();

		if (currentLevelWrongNum >= luckSpinShowContion && currentLevelVo.Id > 3 && isCoinNotEnough)
		{
			currentLevelWrongNum = 0;
			// Example: threshold 3 gives startNum (2/10 + 1) * 10 + 1 = 11 and a new threshold
			// from 11 to 20; threshold 15 gives 21 to 30.
			int startNum = ((luckSpinShowContion - 1) / 10 + 1) * 10 + 1;
			int endNum = startNum + 10;
			luckSpinShowContion = UnityEngine.Random.Range(startNum, endNum);
		}
	}

	private UserAnswerState CheckUserAnswer(AnswerInfo userAnswer, string correctAnswer)
	{
		return CheckUserAnswer(userAnswer.Value, correctAnswer);
	}

	/// <summary>
	/// Exact, case-sensitive comparison; any other string counts as illegal.
	/// </summary>
	private UserAnswerState CheckUserAnswer(string userAnswer, string correctAnswer)
	{
		UserAnswerState userAnswerState = new UserAnswerState();
		userAnswerState.Word = userAnswer;
		if (userAnswer.Equals(correctAnswer))
		{
			userAnswerState.WordState = WordState.CORRECT_ANSWER;
			return userAnswerState;
		}

		userAnswerState.WordState = WordState.ILLEGAL_WORD;
		return userAnswerState;
	}

	private void OnCloseClicked()
	{
		// Asks components on this GameObject to run PlayReduceAnim; DontRequireReceiver keeps this
		// from erroring when none has it.
		SendMessage("PlayReduceAnim", SendMessageOptions.DontRequireReceiver);
	}

	private void OnCloseBtnClicked()
	{
		OnCloseClicked();
		FirebaseAnalyticsUtil.recordUserBehavior("Play_lockview_close");
	}

	private void AfterHintDisplay()
	{
		inputAnswer.Clear();
		wordPreviewer.Reset();
		wordPreviewer.UpdateCursor();
		_freeze = false;
	}

	/// <summary>
	/// Freezes input, then asks the previewer to place the hint letter. When left comes back zero
	/// or more, the typed input is reset and input is unfrozen; otherwise input stays frozen.
	/// Always returns true.
	/// </summary>
	public bool AppendHintLetter(int index, char letter)
	{
		_freeze = true;

		int left;
		wordPreviewer.AppendHintLetter(letter, out left);

		if (left >= 0)
		{
			AfterHintDisplay();
		}

		return true;
	}

	public void RevealHint(int index, Vector3 fromPosition)
	{
		// Input is reset only when the reveal animation's callback runs.
		wordPreviewer.RevealHint(index, fromPosition, () =>
		{
			AfterHintDisplay();
		});
	}

	public void ReceiveData(DataSource source)
	{
		Init();
	}

	/// <summary>
	/// Returns true only when there is no removable letter; every other path returns false, whether
	/// or not a bomb was used.
	/// </summary>
	public bool OnBombClicked()
	{
		string uselessletter = operatingZone.GetAllUselessletter();
		if (string.IsNullOrEmpty(uselessletter))
		{
			return true;
		}

		SoundHelper.Button();

		int RemoveLen;
		// The first bomb on a level removes all but two useless letters, and later ones remove one
		// each: with five useless letters the first bomb removes three, and with two or fewer it
		// removes one.
		int bomCount = progressInfo.useBombCount;
		if (bomCount != 0)
			RemoveLen = 1;
		else
		{
			if (uselessletter.Length > 2)
				RemoveLen = uselessletter.Length - 2;
			else
				RemoveLen = 1;
		}
		string removeS = uselessletter.Substring(0, RemoveLen);

		// A free bomb is spent before coins; without one, 60 coins are charged, and with fewer
		// coins the shop dialog opens instead. Both paying paths raise useBombCount and save
		// progress, so the next bomb removes one letter.
		bool isHaveFreeBomb = CurrencyManager.GetFreeBombCount() > 0;
		if (isHaveFreeBomb)
		{

			operatingZone.SetUserlessLetters(removeS, true);
			progressInfo.useBombCount += 1;
			GameData.SaveProgress();
			CurrencyManager.Subfreecount();

			UserBehaviour.Instance.RecordUseBomb(GameData.CurrentLevel);

			Reg.PlatformAPI.ReportEvent("game_page", "bomb", "free");
			UserBehaviorUtil.TrackUserBehavior("game", "use_bomb", true);
		}
		else if (CurrencyManager.CoinCount >= 60)
		{
			operatingZone.SetUserlessLetters(removeS, true);
			CurrencyManager.SubCoins(60, true);
			progressInfo.useBombCount += 1;
			GameData.SaveProgress();

			UserBehaviour.Instance.RecordUseBomb(GameData.CurrentLevel);
			Reg.PlatformAPI.ReportEvent("game_page", "bomb", GameData.CurrentLevel.ToString());
			UserBehaviorUtil.TrackUserBehavior("game", "use_bomb", true);

			CPlayerPrefs.RecordUseHintOrBomb();
		}
		else
		{
			Reg.PlatformAPI.ReportEvent("game_page", "bomb", "lack");
			DialogManager.ShowDialog(DialogType.ShopDialog, new DialogContext("main"), DialogShowOption.STACK);
		}

		return false;
	}
}
