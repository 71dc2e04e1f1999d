/*
 * Builds the game's tree of worlds, level packs, levels and words from CSV text, and moves the
 * player's position through that tree. LoadSettings chooses one source. It can be one CSV file
 * under a given URL, a chain of spreadsheet sheets exported as CSV where each sheet's first header
 * cell names the next sheet, or a cached or bundled copy. Every source ends the same way: it
 * parses into levelSet, restores saved progress with LevelSet.LoadAll, then invokes the caller's
 * method by name. A failed download falls back to the local copy and skips worlds already parsed.
 * CompleteCurrentLevel and ReplayCurrentLevel move the shared position counters forward or back,
 * then save the affected world.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class ApplicationLevelsSettings : ELSingleton<ApplicationLevelsSettings>
{
	public Sprite[] worldIcons;
  public Sprite[] iapIcons;
  public Sprite[] worldIconsLocked;
  public bool forceDownload;
  
  /// <summary>
  /// Spreadsheet CSV export address: {0} takes the document id from the deployment settings and {1}
  /// takes a sheet gid, starting at "0".
  /// </summary>
  private string URLTemplate = "https://docs.google.com/spreadsheets/export?format=csv&id={0}&gid={1}";
  public LevelSet levelSet = new LevelSet ();
   private string persistentDataPath;
   private string persistentLevelDataPath;
   
   /// <summary>
   /// Callback target and method name that LoadSettings stores; every load path ends by calling
   /// them through MonoBehaviour.Invoke with no delay.
   /// </summary>
   private MonoBehaviour compleateInvoke;
   private string compleateInvokeMethod;
   /// <summary>
   /// Gid of the sheet to fetch next. ParseSettings sets it from each sheet's first header cell,
   /// and null marks the last sheet.
   /// </summary>
   private string nextSheet;
   /// <summary>
   /// Position of the level most recently completed, recorded by CompleteCurrentLevel before it
   /// advances so that ReplayCurrentLevel can return there.
   /// </summary>
   public int replayWorld;
   public int replayPack;
   public int replayLevel;
   
   void Awake ()
   {
   	  persistentDataPath = Application.persistentDataPath;
   	  // The cache name carries the hex hash code of the application version string;
   	  // WaitForLoadLiveSettings builds the same name when it writes the file.
   	  persistentLevelDataPath = Application.persistentDataPath + "/WordAll" + Application.version.GetHashCode ().ToString("X") + ".csv";
   }
   
   void Start ()
   {
   }

	void Update ()
	{

	}
	
   /// <summary>
   /// The callback is stored first because every source calls it when done, including the local
   /// fallback after a failed download. The current world is reset to 0 and the sheet chain to gid
   /// "0".
   /// </summary>
   public void LoadSettings (MonoBehaviour compleateInvoke, string compleateInvokeMethod, string url)
   {
   	  this.compleateInvoke = compleateInvoke;
   	  this.compleateInvokeMethod = compleateInvokeMethod;
   	  levelSet.currentWorld = 0;
   	  nextSheet = "0";
   	  // The Fake environment fetches a single WordAll.csv appended to url. Otherwise the sheet
   	  // chain is used when configs are to be downloaded or forceDownload is set, and the local
   	  // copy, with no worlds skipped, is used in every other case.
   	  if (ApplicationSettings.Instance.deploymentEnviroment == DeploymentEnviroment.Fake) {
        string liveDataURL = url + "WordAll.csv";
        DebugWindow.StaticLog ("Downloading: " + liveDataURL);
		WWW downloadTask = new WWW (liveDataURL);
        StartCoroutine (WaitForLoadLiveSettings (downloadTask));
   	  } else if (ApplicationSettings.Instance.deploymentSettings.downloadConfigs || forceDownload) {
			string docId = ApplicationSettings.Instance.deploymentSettings.levelConfigDocId;
			string sheetUrl = string.Format (URLTemplate, docId, nextSheet);
			DebugWindow.StaticLog("Downloading: " + sheetUrl);
			WWW downloadTask = new WWW (sheetUrl);
			StartCoroutine (WaitForLoadSettings (downloadTask));
      	} else {
    	    LoadLocalSettings (0);
  }
   }

   /// <summary>
   /// startingWorld is passed on as the number of worlds to skip, so worlds already parsed from a
   /// partial download are not added twice.
   /// </summary>
   public void LoadLocalSettings (int startingWorld)
   {
   	  // A copy saved by WaitForLoadLiveSettings takes precedence over the WordAll text asset
   	  // bundled in Resources.
   	  if (File.Exists (persistentLevelDataPath)) {
				DebugWindow.StaticLog ("Using cached: WordAll.csv");
   	  	using FileStream stream = File.Open(persistentLevelDataPath, FileMode.Open);
        using StreamReader sr = new StreamReader(stream);
        string sContent = sr.ReadToEnd();
        ParseSettings (sContent, startingWorld);
   	  } else {
				DebugWindow.StaticLog ("Using local: WordAll.csv");
   	  	  TextAsset levelCsvData = (TextAsset) Resources.Load ("WordAll", typeof(TextAsset));
   	  	  ParseSettings (levelCsvData.text, startingWorld);
   	  }
   	  
   	  // Progress is loaded only after parsing, because LevelSet.Load matches saved entries to
   	  // parsed worlds by name.
   	  levelSet.LoadAll ();
   	  compleateInvoke.Invoke (compleateInvokeMethod, 0f);
   }

   /// <summary>
   /// Waits for the single-file download. On success it parses, restores progress and fires the
   /// callback, then writes the text to the path that LoadLocalSettings checks, so later offline
   /// launches use this copy.
   /// </summary>
   IEnumerator WaitForLoadLiveSettings (WWW www)
   {
   	   yield return www;
   	   
   	   if (www.error == null) {
				DebugWindow.StaticLog("Downloading completed", 15f, 0x00ff00ffu);
   	   	   ParseSettings (www.text);
   	   	   levelSet.LoadAll ();
   	   	   compleateInvoke.Invoke (compleateInvokeMethod, 0f);
			  FileStream stream = File.Open (Application.persistentDataPath + "/WordAll" + Application.version.GetHashCode ().ToString("X") + ".csv", FileMode.Create);
			  StreamWriter sw = new StreamWriter (stream);
			  sw.WriteLine (www.text);
			  sw.Close ();
			  stream.Close ();
   	   } else {
			  DebugWindow.StaticLog(www.error, 15f, 0xff0000ffu);
   	   	   LoadLocalSettings (levelSet.worlds.Count);
   	   }
   }
   /// <summary>
   /// Handles one sheet of the chain. Each successful sheet is appended to levelSet, and the
   /// nextSheet value that ParseSettings leaves decides whether a new coroutine fetches the next
   /// gid or loading finishes.
   /// </summary>
   IEnumerator WaitForLoadSettings (WWW www)
   {
      yield return www;
      
      if (www.error == null) {
				DebugWindow.StaticLog("Downloading completed", 15f, 0x00ff00ffu);
				
   	    ParseSettings (www.text);
   	    
		    if (nextSheet != null) {
			    	string docId = ApplicationSettings.Instance.deploymentSettings.levelConfigDocId;
						string sheetUrl = string.Format (URLTemplate, docId, nextSheet);
						DebugWindow.StaticLog("Downloading: " + sheetUrl);
						WWW downloadTask = new WWW (sheetUrl);
						StartCoroutine (WaitForLoadSettings (downloadTask));
				} else {
   	    	levelSet.LoadAll ();
   	    	compleateInvoke.Invoke (compleateInvokeMethod, 0f);
				}
   	  } else {
			  DebugWindow.StaticLog(www.error, 15f, 0xff0000ffu);
   	   	// If two sheets gave two worlds and the third fails, LoadLocalSettings(2) adds only the
   	   	// third and later worlds from the local data, so earlier worlds are not added twice.
   	   	LoadLocalSettings (levelSet.worlds.Count);
   	  }
   	 }
   	 
   	 /// <summary>
   	 /// Splits text into rows of cells with a character state machine. Double quotes toggle quoted
   	 /// mode and are not kept. Commas and newlines inside quotes stay in the cell, a doubled quote
   	 /// inside quotes gives one quote, and every '\r' is dropped. So a,"b,""c""" gives the cells a
   	 /// and b,"c". The row in progress is always added at the end, so text ending in a newline gets
   	 /// a last row with one empty cell.
   	 /// </summary>
   	 private List<List<string>> ParseCSV(string srcCSV)
     {
        List<List<string>> ret = new List<List<string>>();
        int istrLen = srcCSV.Length;
        int index = 0;
        List<string> currentRow = new List<string>();
        string currString = string.Empty;
        bool inString = false;

        while (index < istrLen)
        {
            char currchar = srcCSV[index++];

            switch (currchar)
            {
                // Handle Quote Strings
                // Watch for quoted Strings
                case '\"':
                    {
                        // Flag that we are in a string to disregard commas and end of columns.
                        if (false == inString)
                        {
                            inString = true;
                        }
                        // Otherwise, watch for the termination of the string
                        else
                        {
                            // Be sure we have a next character.
                            if (index >= istrLen)
                            {
                                break;
                            }
                            // Look for a double quote.  This is how it's escaped.  It means
                            // that there is an actual '\"' character in the string
                            else if ('\"' == srcCSV[index])
                            {
                                currString += "\"";
                                index++;
                            }
                            // Otherwise, we are done with the string.
                            else
                            {
                                inString = false;
                            }
                        }
                        break;
                    }

                    // Handle commas
                    // If we get a comma and we are in a quote string, add it
                    // otherwise, copy the last string to the column strings
                    // and clear it out for the next iteration
                case ',':
                    {
                        if (true == inString)
                        {
                            currString += currchar;
                        }
                        else
                        {
                            currentRow.Add(currString);
                            currString = string.Empty;
                        }
                        break;
                    }

                    // Handle an End of the Row
                    // If we get a new line and we are in a string, add it to our string
                    // otherwise, add the column to the list and column strings to the lines list.  Clear out the column list
                    // and column string for the next iteration.
                case '\n':
                    {
                        if (true == inString)
                        {
                            currString += currchar;
                        }
                        else
                        {
                            currentRow.Add(currString);
                            ret.Add(currentRow);
                            currentRow = new List<string>();
                            currString = string.Empty;
                        }
                        break;
                    }
                
                    // '\r' characters are ignored... so if we find one we consume it and drop it.
                case '\r':
                    {
                        break;
                    }

                    // Otherwise, we add the character to the column string which will eventually be
                    // added to the column strings vector.
                default:
                    {
                        currString += currchar;
                        break;
                    }
            }
        }
        
        // Add the last string to the columns.
        currentRow.Add(currString);

        // Add the column to the lines.
        ret.Add(currentRow);

        currentRow = new List<string>();
        return ret; 
    }

    /// <summary>
    /// Maps each non-empty header cell in the first row to its column index. ParseCSV always yields
    /// a first row, so index 0 exists. A header repeated in two columns makes Dictionary.Add throw
    /// ArgumentException.
    /// </summary>
    private Dictionary <string, int> ParseCSVTitles (List<List<string>> csvArray)
    {
        Dictionary <string, int> ret = new Dictionary <string, int> ();
        List<string> columns = csvArray[0];
        int col = 0;
        foreach (string column in columns) {
           if (column != null && column.Length > 0) ret.Add (column, col);
           col++;
        }
        return ret;
    }

		/// <summary>
		/// Appends one sheet's worlds to levelSet.worlds without clearing it. In each data row, the
		/// first cell matching World, Level Pack, Level, Special Level or Word (any case) creates
		/// that node under the latest node one depth up; other non-empty cells before it are passed
		/// over. Name, Letters, Word and Bonus are looked up by header, so a row needing a missing
		/// one throws KeyNotFoundException.
		/// </summary>
		public void ParseSettings (string data, int skipWorlds = 0)
		{
    		List<List<string>> csvArray = ParseCSV (data);
    		Dictionary <string, int> columnsNames = ParseCSVTitles (csvArray);
    		
    		// The first header cell doubles as the gid of the next sheet; an empty cell ends the
    		// chain.
    		nextSheet = csvArray[0][0];
    		if (nextSheet != null && nextSheet.Length <= 0) nextSheet = null;
    		
    		LevelWorld gameWorld = null;
        LevelPack gamePack = null;
        Level gameLevel = null;
        SingleWord word = null;
        int worldsCount = 0;
        for (int i = 1; i < csvArray.Count; i++) {
            List <string> columns = csvArray[i];
            foreach (string column in columns) {
                if (column == null || column.Length <= 0) continue;
                if (string.Equals(column,"World",System.StringComparison.OrdinalIgnoreCase)) {
                    gameWorld = new LevelWorld ();
                    gameWorld.name = columns [columnsNames["Name"]];
                    gameWorld.levelPacks = new List<LevelPack> ();
                    gameWorld.currentLevelPack = 0;
                    gameWorld.completed = false;
                    // Worlds are counted across the sheet; only those at or past skipWorlds are
                    // added, and the rows of a skipped world stay with it.
                    if (worldsCount >= skipWorlds) levelSet.worlds.Add (gameWorld);
                    worldsCount++;
                    break;
                }
                if (string.Equals (column, "Level Pack", System.StringComparison.OrdinalIgnoreCase)) {
                    gamePack = new LevelPack ();
                  	gamePack.name = columns [columnsNames["Name"]];
                  	gamePack.levels = new List<Level> ();
                  	gamePack.currentLevel = 0;
                    gamePack.completed = false;
                  	gameWorld.levelPacks.Add (gamePack);
                    break;
                }
                if (string.Equals (column, "Level", System.StringComparison.OrdinalIgnoreCase)) {
                    gameLevel = new Level ();
                    gameLevel.name = columns [columnsNames["Name"]];
                    gameLevel.letters = columns [columnsNames["Letters"]];
                    gameLevel.words = new List<SingleWord> ();
                    gameLevel.type = LevelType.Normal;
                    gameLevel.completed = false;
                    int levelTime = 0;
                    // Time is optional: with no such column, or text that does not parse, the time
                    // stays 0.
                    if (columnsNames.ContainsKey ("Time")) int.TryParse (columns [columnsNames["Time"]], out levelTime);
                    gameLevel.time = levelTime;
                    gamePack.levels.Add (gameLevel);
                    break;
                }
                if (string.Equals (column, "Special Level", System.StringComparison.OrdinalIgnoreCase)) {
                    gameLevel = new Level ();
                    gameLevel.name = columns [columnsNames["Name"]];
                    gameLevel.letters = null;
                    gameLevel.words = new List<SingleWord> ();
                    gameLevel.type = LevelType.Special;
                    int levelTime = 0;
                    if (columnsNames.ContainsKey ("Time")) int.TryParse (columns [columnsNames["Time"]], out levelTime);
                    gameLevel.time = levelTime;
                  	gamePack.levels.Add (gameLevel);
                    break;
                }
                if (string.Equals (column, "Word", System.StringComparison.OrdinalIgnoreCase)) {
                    word = new SingleWord ();
                  	word.letters = gameLevel.type == LevelType.Special ? columns [columnsNames["Letters"]] : null;
                  	// Spaces are removed and commas separate alternatives. "CAT, ACT" becomes name
                  	// CAT,ACT with words CAT and ACT, and each alternative gets an all-'0' reveal
                  	// string of its own length, here 000 and 000.
                  	word.name = columns [columnsNames["Word"]].Replace (" ", string.Empty);
                  	word.words = word.name.Split (new char[] { ',' });
                  	word.wordsUnlockedLetters = new string [word.words.Length];
                  	for (int j = 0; j < word.words.Length; j++) word.wordsUnlockedLetters [j] = new string ('0', word.words [j].Length);
                    word.bonus = columns [columnsNames["Bonus"]];
                    gameLevel.words.Add(word);
                    break;
                }
                
            }
        }
		    Debug.Log (levelSet);
	}

	/// <summary>
	/// Marks the current level completed and advances, closing the pack and the world when their
	/// last entries finish. worldsCount counts only the leading run of worlds whose live config is
	/// visible, so the current world wraps to 0 once past them. In a world of two packs of three
	/// levels, finishing pack 1 level 2 completes both and moves to the next such world.
	/// </summary>
	public void CompleteCurrentLevel ()
	{
    	int worldsCount = 0;
    	for (int i = 0; i < levelSet.worlds.Count; i++) {
        	if (!ApplicationLiveXmlSettings.Instance.levelConfigs [i].visible) break;
        	worldsCount++;
    	}

		int worldIndex = levelSet.currentWorld;
		int levelPackIndex = levelSet.worlds [worldIndex].currentLevelPack;
		int levelPackCount = levelSet.worlds [worldIndex].levelPacks.Count;
		int levelCount = levelSet.worlds [worldIndex].levelPacks [levelPackIndex].levels.Count;
		int levelIndex = levelSet.worlds [worldIndex].levelPacks [levelPackIndex].currentLevel;
		
		replayWorld = worldIndex;
		replayPack = levelPackIndex;
		replayLevel = levelIndex;
		
		levelSet.worlds [worldIndex].levelPacks [levelPackIndex].levels [levelIndex].RefreshCoinsValue ();
		levelSet.worlds [worldIndex].levelPacks [levelPackIndex].levels [levelIndex].completed = true;
		levelSet.worlds [worldIndex].levelPacks [levelPackIndex].currentLevel++;
		if (levelSet.worlds [worldIndex].levelPacks [levelPackIndex].currentLevel >= levelCount) {
			levelSet.worlds [worldIndex].levelPacks [levelPackIndex].completed = true;
			levelSet.worlds [worldIndex].levelPacks [levelPackIndex].currentLevel = 0;
			levelSet.worlds [worldIndex].currentLevelPack++;
      if (levelSet.worlds [worldIndex].currentLevelPack >= levelPackCount) {
				  levelSet.worlds [worldIndex].currentLevelPack = 0;
          levelSet.worlds [worldIndex].completed = true;
          levelSet.currentWorld++;
          if (levelSet.currentWorld >= worldsCount) {
				    levelSet.currentWorld = 0;
            // do not reset completed worlds
          }
          // The new world's first pack and that pack's first level become current. Completed flags
          // on earlier worlds are kept.
          levelSet.worlds [levelSet.currentWorld].currentLevelPack = 0;
				  levelSet.worlds [levelSet.currentWorld].levelPacks [0].currentLevel = 0;
      } else {
        	// set first level in level pack
        	levelSet.worlds [worldIndex].levelPacks [levelPackIndex + 1].currentLevel = 0;
      }
    }
		// The finished level's reveal strings are reset after the move. Only the world holding
		// that level is saved, even when the position moved into another world.
		UnlockLetters (worldIndex, levelPackIndex, levelIndex);
		levelSet.Save (worldIndex);
	}
	
	/// <summary>
	/// Returns to the position recorded by the last CompleteCurrentLevel without clearing any
	/// completed flag. Before any completion the replay fields are 0, the first level of world 0.
	/// </summary>
	public void ReplayCurrentLevel ()
	{
		levelSet.currentWorld = replayWorld;
		levelSet.worlds [replayWorld].currentLevelPack = replayPack;
		levelSet.worlds [replayWorld].levelPacks [replayPack].currentLevel = replayLevel;
		UnlockLetters (replayWorld, replayPack, replayLevel);
		levelSet.Save (replayWorld);
	}
	
	/// <summary>
	/// Rebuilds each word's reveal strings as runs of '0', one per alternative and of its length,
	/// the same state ParseSettings gives a fresh level.
	/// </summary>
	public void UnlockLetters (int aWorld, int aPack, int aLevel)
	{
    	for (int i=0; i<levelSet.worlds[aWorld].levelPacks[aPack].levels[aLevel].words.Count; i++)
    	{
        SingleWord word = levelSet.worlds[aWorld].levelPacks[aPack].levels[aLevel].words[i];
        word.wordsUnlockedLetters = new string [word.words.Length];
        for (int j = 0; j < word.words.Length; j++) word.wordsUnlockedLetters [j] = new string ('0', word.words [j].Length);
    	}
	}
}
