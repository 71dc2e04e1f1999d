/*
 * Builds and drives one word on the board as a row of letter tiles. SetWord keeps the longest
 * spelling, creates one tile per letter, marks bonus and special tiles from the word's saved data,
 * shows already unlocked letters, then checks whether every tile is revealed. Hint reveals one
 * letter at a time, and setting IsComplete to true reveals a given number of letters with
 * staggered animations and rewards. Progress goes back into the shared SingleWord as
 * unlocked-letter masks and a consumed-bonus count, saved after each change.
 */
using UnityEngine;
using System;

public class BoardWord : MonoBehaviour 
{
    public BoardTile tilePrefab;

    private SingleWord word;
    private string     wordSpecialDictionary;
    /// <summary>
    /// Index of the spelling shown; -1 makes the completion reveal read wordSpecialDictionary and
    /// makes Hint do nothing.
    /// </summary>
    private int        wordIndex;
    private int        completeLettersNum;
    private bool       isComplete;
    private bool       isBonus;
    
    public void SetWord(SingleWord aWord, bool aIsLevelComplete, bool aIsSpecial, bool aIsReverse, float aOffsetX, float aScaleX, float aScaleY)
    {
        this.word = aWord;
        this.wordSpecialDictionary = string.Empty;
        this.wordIndex = 0;
        this.completeLettersNum = 0;
        this.isComplete = false;
        this.isBonus = false;

        int maxLength = 0;
        // The strict comparison keeps the first of equally long spellings, e.g. lengths 4, 5, 5
        // pick index 1.
        for (int i = 0; i < aWord.words.Length; i++) 
        {
            if (aWord.words[i].Length > maxLength) 
            {
                maxLength = aWord.words[i].Length;
                this.wordIndex = i;
            }
        }

        int bonusMarkCount = 0;

        for (int i = 0; i < aWord.words[this.wordIndex].Length; ++i)
        {
            // Tiles are created in letter order, but when reversed tile i sits at slot Length-1-i,
            // e.g. with 4 letters letter 0 lands three steps of aOffsetX*aScaleX to the right.
            Vector3        position = new Vector3(this.transform.position.x + (aIsReverse ? (aWord.words[this.wordIndex].Length - 1 - i) : i) * aOffsetX * aScaleX, this.transform.position.y, this.transform.position.z);
            BoardTile      tile = Instantiate(this.tilePrefab, position, this.transform.rotation, this.transform);
            
            tile.Letter = this.word.words[this.wordIndex].Substring(i,1);

            tile.background.transform.localScale = new Vector3(aScaleX, aScaleY, 1);
            tile.letterPod .transform.localScale = new Vector3(aScaleX, aScaleY, 1);
            tile.bonusSilver.transform.localScale = new Vector3(aScaleX, aScaleY, 1);
            tile.bonusGold  .transform.localScale = new Vector3(aScaleX, aScaleY, 1);
            tile.special    .transform.localScale = new Vector3(aScaleX, aScaleY, 1);

            // Bonus marks count only while the level is unfinished and only where the bonus string
            // reaches; 'Y' gives silver and 'X' gives gold.
            if (!aIsLevelComplete && i < aWord.bonus.Length) 
            {
                if (Equals(aWord.bonus.Substring(i, 1), "X") || Equals(aWord.bonus.Substring(i, 1), "Y")) 
                {
                    // bonusMarkCount counts bonus marks seen so far; the first bonusConsumedCount of
                    // them were already paid and stay Normal, e.g. marks at 1 and 3 with a count of 1
                    // leave only index 3 bonused.
                    if (bonusMarkCount >= aWord.bonusConsumedCount) 
                    {
                        this.isBonus = true;

                        if (Equals(aWord.bonus.Substring(i, 1), "Y")) tile.Type = BoardTile.BoardTileType.Silver;
                        else if (Equals(aWord.bonus.Substring(i, 1), "X")) tile.Type = BoardTile.BoardTileType.Gold;
                    }

                    bonusMarkCount++;
                }
            }

            // Special words compare bonusConsumedCount with the letter index, not the mark count,
            // so a count of 2 keeps letters 0 and 1 as set above and makes the rest Special,
            // replacing any bonus type.
            if (aIsSpecial && i >= aWord.bonusConsumedCount) 
            {
                tile.Type = BoardTile.BoardTileType.Special;
            }
 
            tile.ShowType();

            // Tutorial
            if (!ELSingleton<TutorialManager>.Instance.IsCompleted)
            {
                tile.IsActive = false;
                tile.ShowLetter(false, 0.0f, false);

            } else if (i < aWord.wordsUnlockedLetters[this.wordIndex].Length && Equals(aWord.wordsUnlockedLetters[this.wordIndex].Substring(i, 1), "X")) 
            {
                tile.IsActive = true;
                tile.ShowLetter(true, 0.0f, false);
            } 
            else 
            {
                tile.IsActive = false;
                tile.ShowLetter(false, 0.0f, false);
            }
        }

        // A word whose saved mask already reveals every tile is marked complete here, without
        // reveal animation or rewards.
        this.CheckComplete();
    }

    public SingleWord Word { get { return this.word; }}
    public string WordSpecialDictionary { set { this.wordSpecialDictionary = value; }}
    public int WordIndex { get { return this.wordIndex; } set { this.wordIndex = value; }}
    public int CompleteLettersNum { get { return this.completeLettersNum; } set { this.completeLettersNum = value; }}
    /// <summary>
    /// Setting true reveals the first completeLettersNum tiles 0.1 seconds apart, e.g. three
    /// letters appear at 0, 0.1 and 0.2 seconds and release coins at 0.6, 0.7 and 0.8; later tiles
    /// stay hidden. Setting false only lowers the flag.
    /// </summary>
    public bool IsComplete 
    { 
        get { return this.isComplete; } 
        set
        {
            this.isComplete = value;

            if (this.isComplete) 
            {
                Coin.isFirst = true;

                float delay = 0.0f;
                BoardTile[] tiles = this.gameObject.GetComponentsInChildren<BoardTile>();
                for (int i = 0; i < tiles.Length; ++i) 
                {
                    if (i < this.completeLettersNum) 
                    {

                        // With index -1, wordSpecialDictionary must hold at least
                        // completeLettersNum characters.
                        if (this.wordIndex == -1) 
                        {
                            tiles[i].Letter = this.wordSpecialDictionary.Substring(i, 1);
                        } 
                        else 
                        {
                            tiles[i].Letter = this.word.words[wordIndex].Substring(i,1);
                        }

                        tiles[i].IsActive = true;
                        tiles[i].ShowLetter(true, delay, true);

                        // Must precede CoinReward, whose reset to Normal would stop the animation
                        // from being scheduled.
                        tiles[i].ShowTypeAnimation(delay + 0.6f);
                        tiles[i].CoinReward();

                        delay += 0.1f;

                    } else 
                    {
                        tiles[i].IsActive = false;
                        tiles[i].ShowLetter(false, 0.0f);
                        
                        tiles[i].ShowType();
                    }
                }
                this.UnlockLettersAll(this.completeLettersNum);
            }

        }
    }
    public bool IsBonus { get { return this.isBonus; } }

    /// <summary>
    /// Raises but never lowers bonusConsumedCount, then gives every spelling an all-'X' mask of its
    /// own length so the whole word loads unlocked.
    /// </summary>
    private void UnlockLettersAll(int aBonusConsumedCount) 
    {
        if (this.word.bonusConsumedCount < aBonusConsumedCount) 
        {
            this.word.bonusConsumedCount = aBonusConsumedCount;
        }

        this.word.wordsUnlockedLetters = new string[this.word.words.Length];
        for (int i = 0; i < this.word.wordsUnlockedLetters.Length; ++i) 
        {
            this.word.wordsUnlockedLetters[i] = new string('X', this.word.words[i].Length);
        }

        ELSingleton<ApplicationLevelsSettings>.Instance.levelSet.SaveCurrentWorld();
    }

    /// <summary>
    /// Out-of-range indices are ignored without saving; otherwise only the character at
    /// aLetterIndex becomes 'X' and the mask keeps its length.
    /// </summary>
    private void UnlockLettersOne(int aWordIndex, int aLetterIndex, bool aIsBonusConsumedCount) 
    {
        if (aWordIndex < this.word.wordsUnlockedLetters.Length && aLetterIndex < this.word.wordsUnlockedLetters[aWordIndex].Length ) 
        {
            if (aIsBonusConsumedCount) this.word.bonusConsumedCount++;

            this.word.wordsUnlockedLetters[aWordIndex] = this.word.wordsUnlockedLetters[aWordIndex].Remove(aLetterIndex, 1);
            this.word.wordsUnlockedLetters[aWordIndex] = this.word.wordsUnlockedLetters[aWordIndex].Insert(aLetterIndex, "X");

            ELSingleton<ApplicationLevelsSettings>.Instance.levelSet.SaveCurrentWorld();
        }
    }

    public void CheckComplete() 
    {
        BoardTile[] tiles = this.gameObject.GetComponentsInChildren<BoardTile>();

        for (int i = 0; i < tiles.Length; i++) 
        {
            // Any hidden tile leaves the word incomplete; a word with no tiles passes the loop and
            // is marked complete.
            if (!tiles[i].IsActive) return;
        }
        
        // Sets the field directly, skipping the IsComplete setter's reveal and rewards.
        this.isComplete = true;

        this.UnlockLettersAll(tiles.Length);
    }

    public void Show() 
    {
        BoardTile[] tiles = this.gameObject.GetComponentsInChildren<BoardTile>();
        for (int i = 0; i < tiles.Length; ++i) 
        {
            tiles[i].Show();
        }
    }

    public void Hide() 
    {
        BoardTile[] tiles = this.gameObject.GetComponentsInChildren<BoardTile>();
        for (int i = 0; i < tiles.Length; ++i) 
        {
            tiles[i].Hide();
        }
    }

    /// <summary>
    /// Reveals the first hidden tile in child order and returns true; returns false when complete,
    /// when the index is -1, or when no tile is hidden.
    /// </summary>
    public bool Hint() 
    {
        if (!this.isComplete && this.wordIndex >= 0) 
        {
            Coin.isFirst = true;

            BoardTile[] tiles = this.gameObject.GetComponentsInChildren<BoardTile>();
            for (int i = 0; i < tiles.Length; ++i) 
            {
                if (!tiles[i].IsActive) 
                {
                    tiles[i].Letter = this.word.words[wordIndex].Substring(i,1);
                    tiles[i].IsActive = true;
                    tiles[i].ShowLetter(true, 0.0f, true);

                    // Captured before CoinReward resets the type, so a hinted bonus or special
                    // letter still advances bonusConsumedCount.
                    bool isBonusTile = tiles[i].Type != BoardTile.BoardTileType.Normal;

                    tiles[i].ShowTypeAnimation(0.6f);
                    tiles[i].CoinReward();

                    this.UnlockLettersOne(this.wordIndex, i, isBonusTile);

                    return true;
                }
            }
        }

        return false;
    }

    public void SetGrayedOut(bool aIsGrayed) 
    {
        BoardTile[] tiles = this.gameObject.GetComponentsInChildren<BoardTile>();
        for (int i = 0; i < tiles.Length; ++i) 
        {
            tiles[i].SetGrayedOut(aIsGrayed);
        }
    }
}
