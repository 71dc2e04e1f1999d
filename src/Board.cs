/*
 * Builds and drives the word board. SetWordNormal or SetWordSpecial creates one BoardWord child
 * per target entry, laid out either in two columns or as a single centred row. CheckWord, Hint and
 * IsComplete then work on those children, which are fetched fresh each time with
 * GetComponentsInChildren. Reset clears the words and labels, and SetNormal or SetSpecial places
 * the level and result labels and stores the timer flag that Show and HideIntroEnded read later.
 * Show, Hide and ShowIntro fire Animator triggers, and the Ended methods continue with ShowWords
 * or GameController.ShowButtons.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class Board : MonoBehaviour {
	/// <summary>
	/// Outcome of CheckWord; the wishing-well values only arise when the word matches no board word
	/// and passes the dictionary check.
	/// </summary>
	public enum WordCheckResult {
		None,
		ValidRegular,
		ValidBonus,
		Invalid,
		Repeat,
		ValidWishingWell,
		RepeatWishingWell
	}

	public BoardWord wordPrefab;
	/// <summary>
	/// Reset and SetNormal clear it and SetSpecial sets it; Show and HideIntroEnded activate the
	/// timer and round text only when it is true.
	/// </summary>
	private bool isTimer;

	public GameObject intro;
	public GameObject introText;
	public GameObject levelText;
	public GameObject resultTab;
	public ResultText resultText;
	public Timer timer;
	public GameObject roundText;

	/// <summary>
	/// Returns the board to its Init animation with blank labels and a hidden timer, then removes
	/// every word. Unity's Destroy takes effect at the end of the frame, so the old words are still
	/// found by GetComponentsInChildren until then.
	/// </summary>
	public void Reset() {
		Animator animator = gameObject.GetComponent<Animator>();
		animator.Play("Init");

		isTimer = false;

		intro.gameObject.SetActive(true);
		levelText.gameObject.SetActive(true);
		levelText.GetComponent<Text>().text = string.Empty;
		resultTab.gameObject.SetActive(true);
		resultText.gameObject.SetActive(true);
		resultText.GetComponent<Text>().text = string.Empty;
		timer.gameObject.SetActive(false);
		roundText.gameObject.SetActive(false);

		resultText.Init();
		ResetWord();
	}

	public void SetNormal() {
		// Offsets are added to the board's own world position, so the labels follow wherever the
		// board is placed.
		float yLevelText =  1.76f;
		float yResultTab = -2.21f;
		float yResultText = -2.18f;

		isTimer = false;
		levelText.transform.position = new Vector3(transform.position.x,
													transform.position.y + yLevelText,
													transform.position.z);
		resultTab.transform.position = new Vector3(transform.position.x,
													transform.position.y + yResultTab,
													transform.position.z);
		resultText.transform.position = new Vector3(transform.position.x,
													transform.position.y + yResultText,
													transform.position.z);
	}
	public void SetSpecial(bool aIsTimer) {
		// Timer layouts place the level label higher, 1.30 above the board instead of 1.00.
		float yLevelText =  (aIsTimer) ? 1.30f : 1.00f;
		float yResultTab = -1.30f;
		float yResultText = -1.30f;

		isTimer = aIsTimer;
		levelText.transform.position = new Vector3(transform.position.x,
													transform.position.y + yLevelText,
													transform.position.z);
		resultTab.transform.position = new Vector3(transform.position.x,
													transform.position.y + yResultTab,
													transform.position.z);
		resultText.transform.position = new Vector3(transform.position.x,
													transform.position.y + yResultText,
													transform.position.z);
	}

	public string LevelText {
		set {
			levelText.GetComponent<Text>().text = value;
		}
		get {
			return levelText.GetComponent<Text>().text;
		}
	}
	public string ResultText {
		set {
			resultText.GetComponent<Text>().text = value;
		}
	}
	public string RoundText {
		set {
			roundText.GetComponent<Text>().text = value;
		}
	}
	public void ResultTextInit() {
		resultText.Init();
	}
	public void ResultTextValid() {
		resultText.Valid();
	}
	public void ResultTextInvalid() {
		resultText.Invalid();
	}
	public void ResultTextRepeat() {
		resultText.Repeat();
	}
	public void ResultTextWishingWell() {
		resultText.WishingWell();
	}
	
	/// <summary>
	/// Makes the same objects active as HideIntroEnded, and also fires the Show trigger.
	/// </summary>
	public void Show() {
		intro.gameObject.SetActive(false);
		levelText.gameObject.SetActive(true);
		resultTab.gameObject.SetActive(true);
		resultText.gameObject.SetActive(true);
		if (isTimer) {
			timer.gameObject.SetActive(true);
			roundText.gameObject.SetActive(true);
		}
		Animator animator = gameObject.GetComponent<Animator>();
		animator.SetTrigger("Show");
	}
	public void ShowEnded() {
		ShowWords();
	}

	public void Hide() {
		Animator animator = gameObject.GetComponent<Animator>();
		animator.SetTrigger("Hide");
	}

	public void ShowIntro() {
		intro.gameObject.SetActive(true);
		levelText.gameObject.SetActive(false);
		resultTab.gameObject.SetActive(false);
		resultText.gameObject.SetActive(false);

		// The intro line puts the configured special letter between two localized fragments.
		introText.GetComponent<Text>().text = ELSingleton<LanguageSettings>.Instance.getString(LanguageSettings.CONST_TEXT_GAME_INTRO_0)
											+ ELSingleton<ApplicationLiveXmlSettings>.Instance.coinReward.specialLetter
											+ ELSingleton<LanguageSettings>.Instance.getString(LanguageSettings.CONST_TEXT_GAME_INTRO_1);

		Animator animator = gameObject.GetComponent<Animator>();
		animator.SetTrigger("ShowIntro");
	}
	public void ShowIntroEnded() {
		ELSingleton<GameController>.Instance.ShowButtons();
	}
	public void HideIntroEnded() {
		intro.gameObject.SetActive(false);
		levelText.gameObject.SetActive(true);
		resultTab.gameObject.SetActive(true);
		resultText.gameObject.SetActive(true);
		if (isTimer) {
			timer.gameObject.SetActive(true);
			roundText.gameObject.SetActive(true);
		}
	}

	public void ShowItemsEnded() {
		ShowWords();
	}

	/// <summary>
	/// Both show sequences end here: each word is revealed, then GameController shows its buttons.
	/// </summary>
	public void ShowWords() {
		BoardWord[] boardWords = gameObject.GetComponentsInChildren<BoardWord>();
		for (int i = 0; i < boardWords.Length; ++i) {
			boardWords[i].Show();
		}
		ELSingleton<GameController>.Instance.ShowButtons();
	}

	public void HideWords() {
		BoardWord[] boardWords = gameObject.GetComponentsInChildren<BoardWord>();
		for (int i = 0; i < boardWords.Length; ++i) {
			boardWords[i].Hide();
		}
	}

	public void ResetWord() {
		BoardWord[] boardWords = gameObject.GetComponentsInChildren<BoardWord>();
		for (int i = 0; i < boardWords.Length; ++i) {
			Destroy(boardWords[i].gameObject);
		}
	}

	/// <summary>
	/// The index counts children in GetComponentsInChildren order; out-of-range values, including
	/// negatives, are ignored.
	/// </summary>
	public void SetWordGrayedOut(int aWordIndex, bool aIsGrayed) {
		BoardWord[] boardWords = gameObject.GetComponentsInChildren<BoardWord>();
		if (aWordIndex >= 0 && aWordIndex < boardWords.Length) {
			boardWords[aWordIndex].SetGrayedOut(aIsGrayed);
		}
	} 

	/// <summary>
	/// The first listCount words go in the left column and the rest in the right, with at least
	/// four rows, and one scale shrinks everything so the widest row and all rows fit.
	/// </summary>
	public void SetWordNormal(List<SingleWord> aWords, bool aIsLevelComplete) {
		int minCount = 4;
		int colMaxLetter = 5;
		float xMin = -2.30f;
		float xMax = 2.25f;
		float yStart = 1.70f;
		float yInterval = -0.9f;
		float xInterval = 0.9f;
		float xIntervalRight = -0.9f;
		float tileSize = 0.9f;

		int count = aWords.Count;
		// Rows per column are half the count rounded up: 7 words give 4 rows and 10 give 5.
		int listCount = Mathf.CeilToInt(count * 1.00f / 2);

		if (listCount < minCount) {
			listCount = minCount;
		}

		float scale = 1f;
		int colMaxLetterAdjusted = colMaxLetter;
		// The widest row in letters is the left word plus the right word plus one gap tile, using
		// each entry's first spelling. With 10 words, a 4-letter left and a 5-letter right word
		// give 4 + 6 = 10, so scale = 5 / 10 = 0.5.
		for (int i = 0; i < listCount; i++) {
			int wordLeftLength = (i < count) ? aWords[i].words[0].Length : 0;
			int wordRightLength = (i + listCount < count) ? aWords[i + listCount].words[0].Length + 1 : 0;
			if (colMaxLetterAdjusted < wordLeftLength + wordRightLength) {
				colMaxLetterAdjusted = wordLeftLength + wordRightLength;
			}
		}
		scale = colMaxLetter * 1f / colMaxLetterAdjusted;
		float scaleH = 1f;
		// More than four rows shrinks the height: 5 rows give scaleH = 4 / 5 = 0.8.
		if (listCount > minCount) {
			scaleH = minCount * 1f / (listCount);
		}

		// Both axes take the smaller factor so tiles stay square; in the example both become 0.5.
		if (scale > scaleH) {
			scale = scaleH;
		} else {
			scaleH = scale;
		}

		// Centres the filled rows vertically inside the four-row area: with 5 rows at 0.5, (4 *
		// -0.9 - 5 * -0.9 * 0.5) * 0.5 = -0.675.
		float yCenterAdjust = (minCount * yInterval - Mathf.Min(count, listCount) * yInterval * scale) * 0.5f;

		int wordIndex = 0;
		foreach (SingleWord word in aWords) {
			// Left words are anchored at xMin and step right, right words are anchored at xMax and
			// step left; the row is wordIndex % listCount.
			Vector3 pos = new Vector3(transform.position.x + ((wordIndex < listCount) ? xMin + (tileSize * 0.5f * scale) : xMax - (tileSize * 0.5f * scale)),
				transform.position.y + yStart - (tileSize * 0.5f * scaleH) + (wordIndex % listCount) * (yInterval) * scaleH + yCenterAdjust,
				transform.position.z);
			BoardWord newWord = Instantiate(wordPrefab, pos, transform.rotation, transform);
			newWord.SetWord(word,
							aIsLevelComplete,
							false,
							wordIndex >= listCount,
							((wordIndex < listCount) ? xInterval : xIntervalRight),
							scale,
							scaleH);
			wordIndex++;
		}
	}

	/// <summary>
	/// Places one entry, with all its alternative spellings, centred horizontally; the scale fits
	/// the longest spelling into 5 units and never exceeds 1.
	/// </summary>
	public void SetWordSpecial(SingleWord aWord, bool aIsLevelComplete) {
		float xPos = 0f;
		float yPos = -0.2f;
		float wordAreaWidthMax = 5.00f;
		float tileSize = 0.90f;

		int wordMaxCount = 0;
		for (int i = 0; i < aWord.words.Length; ++i) {
			if (aWord.words[i].Length > wordMaxCount) {
				wordMaxCount = aWord.words[i].Length;
			}
		}

		// A longest spelling of 8 letters gives 5 / 8 = 0.625 and a left shift of (8 - 1) * 0.9 *
		// 0.625 / 2 ≈ 1.97, which centres the tile row. With no letters the float division gives
		// infinity, which the cap turns into 1.
		float scale = (wordAreaWidthMax / wordMaxCount);
		if (scale > 1.0f) {
			scale = 1.0f;
		}
		float scaleH = scale;

		Vector3 pos = new Vector3(transform.position.x + xPos - ((wordMaxCount * tileSize * scale - tileSize * scale) * 0.5f),
			transform.position.y + yPos,
			transform.position.z);
		BoardWord newWord = Instantiate(wordPrefab, pos, transform.rotation, transform);
		newWord.SetWord(aWord,
						aIsLevelComplete,
						true,
						false,
						tileSize,
						scale,
						scaleH);
	}

	public WordCheckResult CheckWord(string aWord, bool aIsSpecial, bool aIsWishingWell) {
		// The current level is resolved up front, although only the wishing-well branch uses it.
		LevelWorld world = ELSingleton<ApplicationLevelsSettings>.Instance.levelSet.worlds[ELSingleton<ApplicationLevelsSettings>.Instance.levelSet.currentWorld];
		LevelPack levelPack = world.levelPacks[world.currentLevelPack];
		Level level = levelPack.levels[levelPack.currentLevel];

		// Every spelling of every board word is compared, and the first exact, case-sensitive
		// match decides the result.
		BoardWord[] boardWords = gameObject.GetComponentsInChildren<BoardWord>();
		for (int i = 0; i < boardWords.Length; ++i) {
			for (int j = 0; j < boardWords[i].Word.words.Length; ++j) {
				if (string.Equals(boardWords[i].Word.words[j], aWord)) {
					if (boardWords[i].IsComplete) {
						return WordCheckResult.Repeat;
					}
					// Records which alternative spelling was found before the word is marked
					// complete.
					boardWords[i].WordIndex = j;
					boardWords[i].CompleteLettersNum = aWord.Length;
					boardWords[i].IsComplete = true;
					if (boardWords[i].IsBonus) {
						return WordCheckResult.ValidBonus;
					} else {
						return WordCheckResult.ValidRegular;
					}
				}
			}
		}

		// Only reached when no board word matched. In special mode any dictionary word completes
		// every board word at once, with WordIndex -1 and the typed text kept in
		// WordSpecialDictionary.
		if (aIsSpecial && ELSingleton<DictionarySettings>.Instance.checkWord(aWord)) {
			for (int i = 0; i < boardWords.Length; ++i) {
				boardWords[i].WordSpecialDictionary = aWord;
				boardWords[i].WordIndex = -1;
				boardWords[i].CompleteLettersNum = aWord.Length;
				boardWords[i].IsComplete = true;
			}
			
			return WordCheckResult.ValidRegular;
		} else if (aIsWishingWell && ELSingleton<DictionarySettings>.Instance.checkWord(aWord)) {
			Debug.Log("WishingWell aIsWishingWell in: " + aWord);
			// Wishing-well words are recorded on the current level, so submitting the same word
			// again returns RepeatWishingWell.
			if (level.IsWordUsedForWheel(aWord)) {
				return WordCheckResult.RepeatWishingWell;
			}
			level.WordUsedForWheel(aWord);
			return WordCheckResult.ValidWishingWell;
		} else {
			// An empty entry reports None rather than Invalid.
			if (string.Equals(string.Empty, aWord)) {
				return WordCheckResult.None;
			} else {
				return WordCheckResult.Invalid;
			}
		}
	}

	/// <summary>
	/// True when no board word is incomplete, which includes a board with no words.
	/// </summary>
	public bool IsComplete() {
		bool isComplete = true;

		BoardWord[] boardWords = gameObject.GetComponentsInChildren<BoardWord>();
		for (int i = 0; i < boardWords.Length; ++i) {
			if (!boardWords[i].IsComplete) {
				isComplete = false;
				break;
			}
		}
		return isComplete;
	}

	/// <summary>
	/// Tries the words in circular order from a random start: with 5 words and a start of 3 it
	/// tries 3, 4, 0, 1, 2. The first word whose Hint accepts is rechecked with CheckComplete and
	/// true is returned; false means no word took a hint or the board is empty.
	/// </summary>
	public bool Hint() {
		BoardWord[] boardWords = gameObject.GetComponentsInChildren<BoardWord>();
		for (int i = 0; i < boardWords.Length; ++i) {
			
			int start = Random.Range(0, boardWords.Length);
			for (int offset = 0; offset < boardWords.Length; ++offset) {
				int index = (start + offset) % boardWords.Length;
				if (boardWords[index].Hint()) {
					boardWords[index].CheckComplete();
					return true;
				}
			}

		}
		return false;
	}

	public void SetTime(float aTimeCurrent, float aTimeMax) {
		timer.SetTime(aTimeCurrent, aTimeMax);
	}

	public void PulseTimer() {
		timer.Pulse();
	}
}
