/*
 * Holds one word entry: its words, the letters unlocked for each, and bonus and letters text. Save
 * writes word/unlocked pairs plus bonusConsumedCount; Load restores them by matching saved words
 * against the current words array, and Skip reads past the same layout without storing it.
 */
using UnityEngine;
using System.IO;
using System;
public class SingleWord
{
    public string[] words;
    public string[] wordsUnlockedLetters;
    public string bonus;
    public string letters;

    public int bonusConsumedCount;
    public string name;
    public SingleWord()
    {
    }

    public override string ToString()
    {
        return string.Format("Word: {0} bonus: {1} letters: {2}", string.Join(",", words), (bonus != null && bonus.Length > 0) ? bonus : string.Empty, (letters != null && letters.Length > 0) ? letters : string.Empty);
    }

    /// <summary>
    /// Longest word length, 0 when words is empty.
    /// </summary>
    public int GetWordsLen()
    {
        int maxW = 0;
        foreach (string w in words)
        {
            maxW = Mathf.Max(w.Length, maxW);
        }
        return maxW;
    }

    public void Save(BinaryWriter bw)
    {
        // wordsUnlockedLetters must be at least as long as words, since both are written as
        // index-matched pairs.
        bw.Write(words.Length);

        for (int i = 0; i < words.Length; ++i)
        {
            bw.Write(words[i]);
            bw.Write(wordsUnlockedLetters[i]);
        }

        bw.Write(bonusConsumedCount);
    }

    public void Load(BinaryReader br, int version)
    {
        if (version >= 100)
        {
            int wordCount = br.ReadInt32();

            for (int i = 0; i < wordCount; ++i)
            {
                string word = br.ReadString();
                string unlockedLetters = br.ReadString();

                // Saved words missing from words are read and dropped; versions below 100 read
                // nothing.
                int index = Array.IndexOf(words, word);

                if (index >= 0)
                {
                    wordsUnlockedLetters[index] = unlockedLetters;
                }

            }

            bonusConsumedCount = br.ReadInt32();
        }
    }

    public static void Skip(BinaryReader br, int version)
    {
        if (version >= 100)
        {
            int wordCount = br.ReadInt32();

            for (int i = 0; i < wordCount; ++i)
            {
                br.ReadString();
                br.ReadString();
            }

            br.ReadInt32();
        }
    }

}
