/*
 * Holds the level tree that ApplicationLevelsSettings fills from CSV: a LevelSet of worlds, each
 * of packs, each of levels, each of SingleWord rows. Progress goes to one binary file per world: a
 * version int, then at each depth a completed flag, an entry count, and each entry's name before
 * its data. Load matches saved entries to parsed ones by name and uses the static Skip methods to
 * step over entries no longer present. So Save, Load and Skip must handle the same fields in the
 * same order. The types also answer navigation questions and run content checks that write
 * warnings to a log.
 */
using UnityEngine;
using System.IO;
using System.Text;
using System.Collections.Generic;

/// <summary>
/// One puzzle. letters is the shared pot for normal levels, words holds the rows to solve,
/// wheelWords holds words recorded by WordUsedForWheel, and the coin fields are computed only for
/// special levels.
/// </summary>
public class Level
{
		public string name;
		public string letters;
		public List<SingleWord> words;
		public List<string> wheelWords = new List<string> ();
		public LevelType type;
		public bool completed;
    public int time;
    public int totalCoins;
    public int currentCoins;

		public override string ToString ()
		{
				string ret = string.Format ("Level: {0} type: {1} letters: {2} time: {3}\n", name, type, letters != null && letters.Length > 0 ? letters : string.Empty, time);
				foreach (SingleWord word in words) {
						ret += word.ToString () + "\n";
				}
				return ret;
		}

		/// <summary>
		/// Largest value SingleWord.GetWordsLen gives over the rows; 0 when there are none.
		/// </summary>
		public int GetWordsLen ()
		{
				int max = 0;
				foreach (SingleWord word in words) {
						max = Mathf.Max (word.GetWordsLen (), max);
				}
				return max;
		}
		
		public bool IsWordUsedForWheel (string word)
		{
				foreach (string wheelWord in wheelWords) {
						if (string.Equals (wheelWord, word)) {
								return true;
						}
				}
				return false;
		}

		/// <summary>
		/// Duplicates are not filtered out. The shared level set's current world is saved at once,
		/// so the record survives a restart.
		/// </summary>
		public void WordUsedForWheel (string word)
		{
				wheelWords.Add (word);
				ApplicationLevelsSettings.Instance.levelSet.SaveCurrentWorld ();
		}

    /// <summary>
    /// For special levels, totalCoins sums the lengths of each row's own letters and currentCoins
    /// sums bonusConsumedCount. Rows with letters ABC and DE give totalCoins 5. Normal levels keep
    /// whatever values they had.
    /// </summary>
    public void RefreshCoinsValue ()
    {
      if (type == LevelType.Special) {
        totalCoins = 0;
        foreach (SingleWord word in words) {
          totalCoins += word.letters.Length;
        }
        currentCoins = 0;
        foreach (SingleWord word in words) {
          currentCoins += word.bonusConsumedCount;
        }
      }
    }
    
		/// <summary>
		/// Layout: completed, wheel-word count and strings, row count, then each row's name
		/// followed by SingleWord.Save. Load and Skip read in exactly this order.
		/// </summary>
		public void Save (BinaryWriter bw)
		{
			  bw.Write (completed);
				bw.Write (wheelWords.Count);
				foreach (string wheelWord in wheelWords) {
						bw.Write (wheelWord);
				}
				bw.Write (words.Count);
				foreach (SingleWord word in words) {
						bw.Write (word.name);
						word.Save (bw);
				}
		}

		/// <summary>
		/// Data below version 100 is treated as empty. Saved rows are matched by name, and a name
		/// with no parsed row is consumed by SingleWord.Skip so the following bytes stay aligned.
		/// Coins are refreshed afterwards in every case, and wheel words are appended to the
		/// existing list.
		/// </summary>
		public void Load (BinaryReader br, int version)
		{
      if (version >= 100) {
        completed = br.ReadBoolean ();
        int wheelWordsCount = br.ReadInt32 ();
        for (int i = 0; i < wheelWordsCount; i++) {
            wheelWords.Add (br.ReadString ());
        }
        int wordsCount = br.ReadInt32 ();
        for (int i = 0; i < wordsCount; i++) {
            string wordName = br.ReadString ();
            bool found = false;
            foreach (SingleWord word in words) {
                if (word.name.Equals (wordName)) {
                  word.Load (br, version);
                  found = true;
						      break;
				          }
				      }
				      if (!found) SingleWord.Skip (br, version);
        }
      }
			
			RefreshCoinsValue ();
	  }

		/// <summary>
		/// Reads a level's saved bytes and discards them, for a level whose name is no longer in
		/// the parsed data.
		/// </summary>
		public static void Skip (BinaryReader br, int version)
		{
			  if (version >= 100) {
				  br.ReadBoolean ();
				  int wheelWordsCount = br.ReadInt32 ();
				  for (int i = 0; i < wheelWordsCount; i++) {
						  br.ReadString ();
				  }
				  int wordsCount = br.ReadInt32 ();
				  for (int i = 0; i < wordsCount; i++) {
						  br.ReadString ();
						  SingleWord.Skip (br, version);
				  }
			  } 
    }
	
		/// <summary>
		/// Appends the warnings for one check kind, chosen by logType, and returns the log. 0 flags
		/// a special level without a time. 1 flags a row whose longest alternative is shorter than
		/// the previous row's first. 2 flags equal-length rows out of order. 3 flags words over two
		/// letters missing from the dictionary, and 4 lists just those words. 5 flags word letters
		/// missing from the pot. 6 flags pot letters that no word uses.
		/// </summary>
		public string TestLevel (string world, string levelPack, string log, int logType)
		{
				if (type == LevelType.Special && time <= 0 && logType == 0) {
						log += "LEVEL WARNING: Missing special level time in " + world + "/" + levelPack + "/" + name;
						log += "\n";
				}
				
				string previousWord = string.Empty;
				foreach (SingleWord word in words) {
						string maxWord = string.Empty;
						foreach (string w in word.words) {
								if (w.Length > maxWord.Length) {
										maxWord = w;
						}
						}
						if (maxWord.Length < previousWord.Length && logType == 1) {
								log += "LEVEL WARNING: Words NOT appear in order by size in " + world + "/" + levelPack + "/" + name;
								log += "\n";
				}
						previousWord = word.words [0];
			  }
			
				previousWord = string.Empty;
				foreach (SingleWord word in words) {
						string maxWord = string.Empty;
						foreach (string w in word.words) {
								if (w.Length > maxWord.Length) {
										maxWord = w;
						}
						}
		      	// Equal-length neighbours must ascend by culture-sensitive comparison, e.g. "CAT"
		      	// after "DOG" is reported.
		      	if (maxWord.Length == previousWord.Length && string.Compare (maxWord, previousWord) < 0 && logType == 2) {
								log += "LEVEL WARNING: Words are NOT in alphabetical order in " + world + "/" + levelPack + "/" + name;
								log += "\n";
				}
						previousWord = word.words [0];
				}

				foreach (SingleWord word in words) {
						foreach (string w in word.words) {
							if (w.Length > 2 && !DictionarySettings.Instance.checkWord (w)) {
										 if (logType == 3) {
											  log += "LEVEL WARNING: Word '" + w + "' NOT exist in the Base.txt in " + world + "/" + levelPack + "/" + name;
		        						log += "\n";
										 }
										if (logType == 4) {
												log += w;
												log += "\n";
										}
							  }
						}
				}

				foreach (SingleWord word in words) {
						foreach (string w in word.words) {
								// Each alternative starts from a full pot and removes each letter
								// it uses, so a repeated letter needs repeated copies. Pot CAT
								// with word TAT leaves C after T and A, and the second T is
								// reported. An empty pot reports the first letter and stops.
								string potLetters = type == LevelType.Special ? word.letters : this.letters;
								
								for (int j = 0; j < w.Length; j++) {
										if (potLetters.Length <= 0) {
												if (logType == 5) {
													  log += "LEVEL WARNING: Letter '" + w [j] + "' in word '" + w + "' in the puzzle words NOT appear in the pot in " + world + "/" + levelPack + "/" + name;
													  log += "\n";
												}
												break;
										}

										int index = potLetters.IndexOf (w [j]);
										if (index < 0) {
												if (logType == 5) {
														log += "LEVEL WARNING: Letter '" + w [j] + "' in word '" + w + "'in the puzzle words NOT appear in the pot in " + world + "/" + levelPack + "/" + name;
														log += "\n";
												}
										} else {
												potLetters = potLetters.Remove (index, 1);
										}
								}
						}
				}

				// Usage is counted per pot position. Each word marks with '+' the first unmarked
				// matching copy of each of its letters. Pot ABB with only the word AB gives ++B
				// and usage 1,1,0, so the second B is reported.
				if (type == LevelType.Normal) {
						string potLetters = letters;
						int[] usageLetters = new int[potLetters.Length];
						
						foreach (SingleWord word in words) {
								foreach (string w in word.words) {
										string markedPot = potLetters;
										
										for (int j = 0; j < w.Length; j++) {
												int index = markedPot.IndexOf (w [j]);
												if (index >= 0) {
													  StringBuilder builder = new StringBuilder (markedPot);
													  builder [index] = '+';
													  markedPot = builder.ToString ();
												}
										}
										
										for (int j = 0; j < markedPot.Length; j++) {
												if (markedPot [j] == '+') {
														usageLetters [j]++;
												}
										}
								}
						}
						
						for (int i = 0; i < usageLetters.Length; i++) {
								if (usageLetters [i] == 0 && logType == 6) {
										log += "LEVEL WARNING: Letter '" + potLetters [i] + "' that appear in the pot '" + potLetters + "' are NOT in the puzzle words in " + world + "/" + levelPack + "/" + name;
										log += "\n";
								}
					}
				}

				// Special levels run the same count against each row's own letters.
				if (type == LevelType.Special) {
						foreach (SingleWord word in words) {
								string potLetters = word.letters;
								int[] usageLetters = new int[potLetters.Length];

								foreach (string w in word.words) {
										string markedPot = potLetters;
										
										for (int j = 0; j < w.Length; j++) {
												int index = markedPot.IndexOf (w [j]);
												if (index >= 0) {
													  StringBuilder builder = new StringBuilder (markedPot);
													  builder [index] = '+';
													  markedPot = builder.ToString ();
												}
										}
										
										for (int j = 0; j < markedPot.Length; j++) {
												if (markedPot [j] == '+') {
														usageLetters [j]++;
											  }
										}
								}

								for (int i = 0; i < usageLetters.Length; i++) {
										if (usageLetters [i] == 0 && logType == 6) {
												log += "LEVEL WARNING: Letter '" + potLetters [i] + "' that appear in the pot '" + potLetters + "' are NOT in the puzzle words in " + world + "/" + levelPack + "/" + name;
												log += "\n";
										}
								}
						}
				}
				
				return log;
		}
}

/// <summary>
/// An ordered run of levels; currentLevel indexes the one being played and is not saved.
/// </summary>
public class LevelPack
{
		public string name;
		public List<Level> levels;
		public int currentLevel;
    public bool completed;

		public override string ToString ()
		{
				string ret = string.Format ("Level Pack: {0} \n", name);
				foreach (Level level in levels) {
						ret += level.ToString () + "\n";
				}
				return ret;
		}

		/// <summary>
		/// Points currentLevel at the first level not yet completed and returns true. It returns
		/// false, leaving currentLevel unchanged, when every level is completed.
		/// </summary>
		public bool SetNextLevel ()
		{
				for (int i=0; i<levels.Count; i++) {
						if (!levels [i].completed) {
								currentLevel = i;
								return true;
						}
				}
				return false;
		}

		public int GetWordsLen ()
		{
				int max = 0;
				foreach (Level level in levels) {
						max = Mathf.Max (level.GetWordsLen (), max);
				}
				return max;
		}

    /// <summary>
    /// With acompleted false every level counts; with true only completed levels count.
    /// </summary>
    public int GetLevelsCount (bool acompleted)
    {
        int count = 0;
        foreach (Level level in levels) {
            if (!acompleted || level.completed) count++;
        }
        return count;
    }

		public void Save (BinaryWriter bw)
		{
				bw.Write (completed);
				bw.Write (levels.Count);
				foreach (Level level in levels) {
						bw.Write (level.name);
						level.Save (bw);
				}
    }

    /// <summary>
    /// Saved levels are matched to parsed ones by name, and unmatched names are skipped so the
    /// levels after them still line up.
    /// </summary>
    public void Load (BinaryReader br, int version)
    {
        if (version >= 100) {
            completed = br.ReadBoolean ();
            int numLevels = br.ReadInt32 ();
            for (int i = 0; i < numLevels; i++) {
                string levelName = br.ReadString ();
                bool found = false;
                foreach (Level level in levels) {
                    if (level.name.Equals (levelName)) {
                        level.Load (br, version);
                        found = true;
						      break;
				          }
				      }
						  if (!found) Level.Skip (br, version);
        }
      }
    }

		public static void Skip (BinaryReader br, int version)
		{
			  if (version >= 100) {
				  br.ReadBoolean ();
				  int numLevels = br.ReadInt32 ();
				  for (int i = 0; i < numLevels; i++) {
						  br.ReadString ();
						  Level.Skip (br, version);
				  }
			  }
		}

		/// <summary>
		/// The first level is always open; any other opens once the level before it is completed.
		/// </summary>
		public bool isLevelUnlocked (int levelIndex)
		{
				return levelIndex == 0 || levels [levelIndex-1].completed;
		}
	
		public string TestLevel (string world, string log, int logType)
		{
				foreach (Level level in levels) {
						log = level.TestLevel (world, name, log, logType);
				}
				return log;
		}
}

/// <summary>
/// A named group of packs; its name also forms its save file name.
/// </summary>
public class LevelWorld
{
		public string name;
		public List<LevelPack> levelPacks;
		public int currentLevelPack;
    public bool completed;

		public override string ToString ()
		{
				string ret = string.Format ("Level World: {0} \n", name);
				foreach (LevelPack levelPack in levelPacks) {
						ret += levelPack.ToString () + "\n";
				}
				return ret;
		}

		public int GetLevelsCount (bool acompleted)
		{
				int count = 0;
				foreach (LevelPack levelPack in levelPacks) {
						count += levelPack.GetLevelsCount (acompleted);
				}
				return count;
		}

		/// <summary>
		/// Makes current the first pack that still has an incomplete level; that pack's
		/// SetNextLevel has already set its currentLevel.
		/// </summary>
		public bool SetNextLevel ()
		{
				for (int i=0; i<levelPacks.Count; i++) {
						if (levelPacks [i].SetNextLevel ()) {
								currentLevelPack = i;
								return true;
						}
				}
				return false;
		}
    
    public bool isPackUnlocked (int packIndex)
    {
        return packIndex == 0 || levelPacks [packIndex-1].completed;
    }
    
		public void Save (BinaryWriter bw)
		{
			  bw.Write (completed);
				bw.Write (levelPacks.Count);
				foreach (LevelPack levelPack in levelPacks) {
						bw.Write (levelPack.name);
						levelPack.Save (bw);
				}
    }

    /// <summary>
    /// Same name matching as LevelPack.Load, one depth up.
    /// </summary>
    public void Load (BinaryReader br, int version)
    {
        if (version >= 100) {
            completed = br.ReadBoolean ();
            int numLevelPacks = br.ReadInt32 ();
            for (int i = 0; i < numLevelPacks; i++) {
                string levelPackName = br.ReadString ();
                bool found = false;
                foreach (LevelPack levelPack in levelPacks) {
                    if (levelPack.name.Equals (levelPackName)) {
						levelPack.Load (br, version);
						found = true;
						break;
				}
			}
			
			if (!found) LevelPack.Skip (br, version);
		}
      }
    }
    
		public static void Skip (BinaryReader br, int version)
		{
			  if (version >= 100) {
				  br.ReadBoolean ();
				  int numLevelPacks = br.ReadInt32 ();
				  for (int i = 0; i < numLevelPacks; i++) {
						  br.ReadString ();
						  LevelPack.Skip (br, version);
				  }
			  }
		}
	
		public string TestLevel (string log, int logType)
		{
				foreach (LevelPack levelPack in levelPacks) {
						log = levelPack.TestLevel (name, log, logType);
				}
				return log;
		}
}

/// <summary>
/// All worlds plus the index of the world being played; ApplicationLevelsSettings keeps the one
/// instance that callers share.
/// </summary>
public class LevelSet
{
		public List<LevelWorld> worlds = new List<LevelWorld> ();
		public int currentWorld;

		public override string ToString ()
		{
				// The heading names the last world in the list, so the list must not be empty
				// here.
				string ret = "Level Set: World " + worlds [worlds.Count - 1].name + " \n\n";
				foreach (LevelWorld world in worlds) {
						ret += world.ToString () + "\n";
				}
				return ret;
		}

		/// <summary>
		/// Counts only worlds whose entry at the same index in
		/// ApplicationLiveXmlSettings.levelConfigs is visible, so that list needs at least as many
		/// entries as there are worlds.
		/// </summary>
		public int GetLevelsCount (bool acompleted)
		{
				int count = 0;
        
        int worldIndex = 0;
				foreach (LevelWorld world in worlds) {
            if (ApplicationLiveXmlSettings.Instance.levelConfigs [worldIndex].visible) {
                count += world.GetLevelsCount (acompleted);
            }
            worldIndex++;
        }
				return count;
		}
		
		public bool SetNextLevel ()
		{
				for (int i=0; i<worlds.Count; i++) {
						if (worlds [i].SetNextLevel ()) {
								currentWorld = i;
								return true;
						}
				}
				return false;
		}
		
		public void SaveAll ()
		{
			  for (int i = 0; i < worlds.Count; i++) {
			      Save (i);
			  }
		}

		/// <summary>
		/// Loads each world's file in list order.
		/// </summary>
		public void LoadAll ()
		  {
		  	for (int i = 0; i < worlds.Count; i++) {
		  		// A world save cut short keeps what was read before the cut.
		  		try {
		  			Load (i);
		  		} catch (IOException) {
		  		}
		  	}
	  }

		/// <summary>
		/// The file is "w" plus the world name, trimmed and with spaces removed, plus ".dat". A
		/// world named Green Hills saves to wGreenHills.dat, so names differing only in spaces
		/// share one file. The version int 100 is written first. OpenOrCreate keeps an existing
		/// file's length, and Load reads only as many entries as the written counts give.
		/// </summary>
		public void Save (int world)
		{
			  using FileStream stream = File.Open (Application.persistentDataPath + "/w" + worlds [world].name.Trim ().Replace (" ", string.Empty) + ".dat", FileMode.OpenOrCreate);
				using BinaryWriter bw = new BinaryWriter (stream);
				bw.Write (100);
				worlds [world].Save (bw);
				bw.Close ();
				stream.Close ();
		}

		public void SaveCurrentWorld ()
		{
				Save (currentWorld);
		}

		/// <summary>
		/// With no file, there is no saved progress and the parsed defaults stay.
		/// </summary>
		public void Load (int world)
		{
			  string filepath = Application.persistentDataPath + "/w" + worlds [world].name.Trim ().Replace (" ", string.Empty) + ".dat";
				if (!File.Exists (filepath))
						return;
			  
			  using FileStream stream = File.Open (filepath, FileMode.Open);
        using BinaryReader br = new BinaryReader (stream);
        int version = br.ReadInt32 ();
				worlds [world].Load (br, version);
				br.Close ();
				stream.Close ();
		}

		/// <summary>
		/// True when the current level is the last in its pack and is not yet completed.
		/// </summary>
		public bool isLastLevelInPack ()
		{
				int worldIndex = currentWorld;
				int levelPackIndex = worlds [worldIndex].currentLevelPack;
				int levelCount = worlds [worldIndex].levelPacks [levelPackIndex].levels.Count;
				int levelIndex = worlds [worldIndex].levelPacks [levelPackIndex].currentLevel;
				return !worlds [worldIndex].levelPacks [levelPackIndex].levels [levelIndex].completed && levelIndex == levelCount - 1;
		}

		public bool isLastLevelInWorld ()
		{
				int worldIndex = currentWorld;
				int levelPackCount = worlds [worldIndex].levelPacks.Count;
				return this.isLastLevelInPack () && worlds [worldIndex].currentLevelPack == (levelPackCount - 1);
		}

    /// <summary>
    /// True for a completed world that is either last in the list or followed by a world with no
    /// completed level yet.
    /// </summary>
    public bool isWorldCompletedAnimation (int index)
    {
        return worlds [index].completed && (index >= worlds.Count - 1 || worlds[index+1].GetLevelsCount(true) == 0);
    }
    
		public bool isWorldUnlocked (int worldIndex)
		{
				return worldIndex == 0 || worlds [worldIndex-1].completed;
		}	

		/// <summary>
		/// Looks one level past the current position without changing it. It wraps through packs
		/// and worlds, back to world 0 after the last world in the list, counting hidden worlds
		/// too.
		/// </summary>
		public LevelType GetNextLevelType ()
		{
				int worldIndex = currentWorld;
				int worldCount = worlds.Count;
				int levelPackIndex = worlds [worldIndex].currentLevelPack;
				int levelPackCount = worlds [worldIndex].levelPacks.Count;
				int levelCount = worlds [worldIndex].levelPacks [levelPackIndex].levels.Count;
				int levelIndex = worlds [worldIndex].levelPacks [levelPackIndex].currentLevel;

				levelIndex++;
				if (levelIndex >= levelCount) {
						levelIndex = 0;
						levelPackIndex++;
						if (levelPackIndex >= levelPackCount) {
								levelPackIndex = 0;
								worldIndex++;
								if (worldIndex >= worldCount) {
									  worldIndex = 0;
								}
						}
				}
				return worlds [worldIndex].levelPacks [levelPackIndex].levels [levelIndex].type;
		}

		/// <summary>
		/// Runs all seven check kinds, 0 through 6, and logs each kind's warnings as one block.
		/// </summary>
		public void TestLevel ()
		{
				for (int testType=0; testType<=6; testType++) {
						string log = string.Empty;
						foreach (LevelWorld world in worlds) {
								log = world.TestLevel (log, testType);
						}
						Debug.Log (log);
				}
		}

    /// <summary>
    /// Counts every visible world, not only a leading run as CompleteCurrentLevel does.
    /// </summary>
    public int GetVisibleWorldsCount ()
    {
        int count = 0;
        for (int i = 0; i < worlds.Count; i++) {
            if (ApplicationLiveXmlSettings.Instance.levelConfigs [i].visible) count++;
        }
        return count; 
    }
}
