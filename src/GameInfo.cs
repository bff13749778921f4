/*
 * Holds one game's settings, progress and statistics in a single serializable object, with field
 * groups for arcade, survival and crush. loadLevel picks the JSON file for the current gameMode
 * from Resources, finds the entry whose key matches the requested level, and applies its values
 * through the string setters. Each setter parses one string with int.Parse or float.Parse, so a
 * malformed value throws. After loading, targetScore and startScore are derived from score, so
 * score must already hold the carried-over total when loadLevel runs.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class GameInfo
{
	public int level;
	public bool canUndo = false;
	public int[] prevStepBoards;
	public int[] boards;
	
	public int colLength = 4;
	public int rowLength = 4;
	/// <summary>
	/// Starts equal to colLength times rowLength for the default 4x4 board, but loadLevel reads it
	/// from level data separately from the row and column counts.
	/// </summary>
	public int boardLength = 4 * 4;
	public int numColor = 3;
	public float buildIntensity = 1.5f;

	public GameManager.GameMode gameMode;
	public int itemUndo =  3;
	public int itemSwap =  3;
	public bool isAbleMergeFour = true;
	public bool isAbleMergeFive = true;
	public bool isAbleMergeCross = true;
	public bool isDisplayScore = true;
	
	public int highScore;
	public int score;
	public float time;
	public int shapeDestroyed;
	public int blockDestoryed;
	public int highestCombo;
	public int bestMove;
	public int matchAllShapes;
	public int bombShapes;
	public int hurricanShapes;
	public bool isNewHighScore;
	
	//** for arcade
	public int startScore = 0;
	public int[] backgroundTiles;
	public int[] prevBackgroundTiles;
	public int prevScore = -1;
	public int prevCombo = -1;
	public int combo = 1;
	public int targetScore = 500;
	public int levelScore = 500;
	
	//** for survival
	public int itemBomb =  3;
	public float currentProgress = .5f;
	public float minusSpeedRate = 0.0001f;
	public float plusSpeedRate = 0.05f;
	
	//** for crush
	public int blockNumbers = 4;
	public int blockCrushedNumber = 0;
	public int[] possibleBlocks;
	public void loadLevel(int levels)
	{
		// Arcade is the fallback, so any mode other than survival or crush reads the arcade file.
		string url = "levels/arcade";
		switch (gameMode) {
			case GameManager.GameMode.SURVIVAL :
				url = "levels/survival";
				break;
			case GameManager.GameMode.CRUSH :
				url = "levels/crush";
				break;
		}
		TextAsset jsonData = (TextAsset)Resources.Load(url);
		string textData	   = jsonData.text;
		Hashtable table = NGUIJson.jsonDecode(textData) as Hashtable;
		if (table == null) {
			Debug.LogWarning("Unable to parse Json file: " + jsonData.name);
			return;
		}
		// Each key is converted to a string and parsed as an integer, so key "3" matches levels 3;
		// if no key matches, the settings keep their current values.
		Hashtable levelsTable = (Hashtable)table["levels"];
		foreach (DictionaryEntry item in levelsTable) {
			if (int.Parse(item.Key.ToString()) != levels) {
				continue;
			}

			Hashtable settings = (Hashtable)item.Value;
			// Item counts are read only for level 1, so later levels keep whatever counts play has
			// left.
			if (levels == 1) {
				setItemBomb(settings["itemBomb"].ToString());
				setItemUndo(settings["itemUndo"].ToString());
				setItemSwap(settings["itemSwap"].ToString());
			}
			setBoardLength(settings["boardLength"].ToString());
			setRowLength(settings["rowLength"].ToString());
			setColLength(settings["colLength"].ToString());
			setNumColor(settings["numColor"].ToString());
			setBuildIntensity(settings["buildIntensity"].ToString());
			
			switch (gameMode) {
			case GameManager.GameMode.ARCADE :
				setLevelScore(settings["levelScore"].ToString());
				break;
			case GameManager.GameMode.SURVIVAL :
				// Survival restarts its progress at the midpoint of 0.5 on every level load.
				currentProgress = 0.5f;
				setMinusSpeedRate(settings["minusSpeedRate"].ToString());
				setPlusSpeedRate(settings["plusSpeedRate"].ToString());
				break;
			case GameManager.GameMode.CRUSH :
				// Crush clears its crushed count so each level counts from zero.
				blockCrushedNumber = 0;
				setBlockNumbers(settings["tileNumbers"].ToString());
				setPossibleBlocks(settings["possibleTiles"].ToString());
				break;
			}
		}
		// Example: score 1200 and levelScore 500 give targetScore 1700 and startScore 1200;
		// levelScore is only read in arcade, so other modes reuse its current value.
		targetScore	= score + levelScore;
		startScore	= score;
		level		= levels;
	}
	
	public void setColLength(string value) {
		colLength = int.Parse(value);
	}
	
	public void setRowLength(string value) {
		rowLength = int.Parse(value);
	}
	
	public void setBoardLength(string value) {
		boardLength = int.Parse(value);
	}
	
	public void setNumColor(string value) {
		numColor = int.Parse(value);
	}
	
	public void setTargetScore(string value) {
		targetScore = int.Parse(value);
	}
	
	public void setBuildIntensity(string value) {
		buildIntensity = float.Parse(value);
	}
	
	public void setItemUndo(string value) {
		itemUndo = int.Parse(value);
	}
	
	public void setItemSwap(string value) {
		itemSwap = int.Parse(value);
	}
	
	public void setItemBomb(string value) {
		itemBomb = int.Parse(value);
	}
	
	public void setLevelScore(string value) {
		levelScore = int.Parse(value);
	}
	
	public void setMinusSpeedRate(string value) {
		minusSpeedRate = float.Parse(value);
	}
	
	public void setPlusSpeedRate(string value) {
		plusSpeedRate = float.Parse(value);
	}
	
	public void setBlockNumbers(string value) {
		blockNumbers = int.Parse(value);
	}
	
	public void setPossibleBlocks(string value) {
		// Empty pieces are dropped, so "1,3,,4" becomes {1, 3, 4}; int.Parse accepts surrounding
		// spaces such as " 3".
		string[] arr = value.Split(new string[]{","}, System.StringSplitOptions.RemoveEmptyEntries);
		possibleBlocks = new int[arr.Length];
		int index = 0;
		foreach (string item in arr) {
			possibleBlocks[index] = int.Parse(item);
			index++;
		}
	}
}
