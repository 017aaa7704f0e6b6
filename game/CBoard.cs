/*
 * Keeps the state of a 15-by-15 word-game board whose squares are Vector2 coordinates from -7 to
 * 7, with (0,0) at the centre, and judges each turn's placement. Tiles dropped during a turn go
 * into a temporary table through SetTileOnBoard, and the caller's placedTiles array collects them.
 * PlacedTilesCase checks that array against the committed tiles, resolves blank tiles through a
 * WordManager, validates and scores the main and crossing words, and returns a status code.
 * AddTilesToBoard then locks the temporary tiles and moves them into the committed table. Premium
 * squares are fixed tables filled in Start and read by the multiplier methods, while
 * CheckWordPlacement tests a candidate span against the current board.
 */
using UnityEngine;
using System.Collections;
using System;




public class CBoard : MonoBehaviour {
	/// <summary>
	/// Variables
	/// </summary>

	private Hashtable tilesPlacedHT;
	/// <summary>
	/// Like tilesPlacedHT, maps each CTile to its board coordinate as the value, and square lookups
	/// go through ContainsValue, which scans every entry. Holds only this turn's uncommitted tiles
	/// until AddTilesToBoard or ClearTempTiles empties it.
	/// </summary>
	private Hashtable tempTiles;
	
	/// <summary>
	/// Premium-square tables whose keys alone are read; the string values are only labels. The four
	/// tables share no key, so the multiplier methods give the same result whatever order they test
	/// them in.
	/// </summary>
	private Hashtable doubleLetterHT;
	private Hashtable tripleLetterHT;
	
	private Hashtable doubleWordHT;
	private Hashtable tripleWordHT;
	
	public GameObject messageDisplayerObject;
	private MessageDisplayer messageDisplayer;
	
	/// <summary>
	/// Start sets this to true. While it is true, PlacedTilesCase requires a new tile on (0,0) and
	/// CheckWordPlacement accepts any span that lies on the board.
	/// </summary>
	private bool isFirstTurn;

	/// <summary>
	/// Properties
	/// </summary>
	
	public bool IsFirstTurn {
		get { return isFirstTurn; }
		set { isFirstTurn = value; }
	}
	
	public Hashtable Tiles {
		// Returns the committed table itself, a reference rather than a copy, so a caller that
		// changes it changes the board.
		get { return tilesPlacedHT; }
	}

	/// <summary>
	/// Methods
	/// </summary>
	
	void Start() {	
		isFirstTurn = true;
        // A capacity of 225 matches the 15-by-15 grid that the ±7 premium coordinates span.
        tilesPlacedHT = new Hashtable(225);
        tempTiles = new Hashtable();
		
		// Each premium coordinate is listed with its sign-flipped mirrors, so the layout is
		// symmetric about (0,0). Hashtable.Add throws on a repeated key, so a new entry must not
		// repeat an existing coordinate.
		doubleLetterHT = new Hashtable();
		doubleLetterHT.Add(new Vector2(1, 1), "2xLS");
		doubleLetterHT.Add(new Vector2(-1, -1), "2xLS");
		doubleLetterHT.Add(new Vector2(1, -1), "2xLS");
		doubleLetterHT.Add(new Vector2(-1, 1), "2xLS");
		doubleLetterHT.Add(new Vector2(0, 4), "2xLS");
		doubleLetterHT.Add(new Vector2(0, -4), "2xLS");
		doubleLetterHT.Add(new Vector2(4, 0), "2xLS");
		doubleLetterHT.Add(new Vector2(-4, 0), "2xLS");
		doubleLetterHT.Add(new Vector2(1, 5), "2xLS");
		doubleLetterHT.Add(new Vector2(-1, -5), "2xLS");
		doubleLetterHT.Add(new Vector2(1, -5), "2xLS");
		doubleLetterHT.Add(new Vector2(-1, 5), "2xLS");
		doubleLetterHT.Add(new Vector2(5, 1), "2xLS");
		doubleLetterHT.Add(new Vector2(-5, -1), "2xLS");
		doubleLetterHT.Add(new Vector2(5, -1), "2xLS");
		doubleLetterHT.Add(new Vector2(-5, 1), "2xLS");
		doubleLetterHT.Add(new Vector2(4, 7), "2xLS");
		doubleLetterHT.Add(new Vector2(-4, -7), "2xLS");
		doubleLetterHT.Add(new Vector2(4, -7), "2xLS");
		doubleLetterHT.Add(new Vector2(-4, 7), "2xLS");
		doubleLetterHT.Add(new Vector2(7, 4), "2xLS");
		doubleLetterHT.Add(new Vector2(-7, -4), "2xLS");
		doubleLetterHT.Add(new Vector2(7, -4), "2xLS");
		doubleLetterHT.Add(new Vector2(-7, 4), "2xLS");
		
		tripleLetterHT = new Hashtable();
		tripleLetterHT.Add(new Vector2(2, 2), "3xLS");
		tripleLetterHT.Add(new Vector2(-2, -2), "3xLS");
		tripleLetterHT.Add(new Vector2(2, -2), "3xLS");
		tripleLetterHT.Add(new Vector2(-2, 2), "3xLS");
		tripleLetterHT.Add(new Vector2(2, 6), "3xLS");
		tripleLetterHT.Add(new Vector2(-2, -6), "3xLS");
		tripleLetterHT.Add(new Vector2(2, -6), "3xLS");
		tripleLetterHT.Add(new Vector2(-2, 6), "3xLS");
		tripleLetterHT.Add(new Vector2(6, 2), "3xLS");
		tripleLetterHT.Add(new Vector2(-6, -2), "3xLS");
		tripleLetterHT.Add(new Vector2(6, -2), "3xLS");
		tripleLetterHT.Add(new Vector2(-6, 2), "3xLS");
		
		doubleWordHT = new Hashtable();
		doubleWordHT.Add(new Vector2(0, 0), "2xWS");
		doubleWordHT.Add(new Vector2(3, 3), "2xWS");
		doubleWordHT.Add(new Vector2(-3, -3), "2xWS");
		doubleWordHT.Add(new Vector2(3, -3), "2xWS");
		doubleWordHT.Add(new Vector2(-3, 3), "2xWS");
		doubleWordHT.Add(new Vector2(4, 4), "2xWS");
		doubleWordHT.Add(new Vector2(-4, -4), "2xWS");
		doubleWordHT.Add(new Vector2(4, -4), "2xWS");
		doubleWordHT.Add(new Vector2(-4, 4), "2xWS");
		doubleWordHT.Add(new Vector2(5, 5), "2xWS");
		doubleWordHT.Add(new Vector2(-5, -5), "2xWS");
		doubleWordHT.Add(new Vector2(5, -5), "2xWS");
		doubleWordHT.Add(new Vector2(-5, 5), "2xWS");
		doubleWordHT.Add(new Vector2(6, 6), "2xWS");
		doubleWordHT.Add(new Vector2(-6, -6), "2xWS");
		doubleWordHT.Add(new Vector2(6, -6), "2xWS");
		doubleWordHT.Add(new Vector2(-6, 6), "2xWS");
		
		tripleWordHT = new Hashtable();
		tripleWordHT.Add(new Vector2(0, 7), "3xWS");
		tripleWordHT.Add(new Vector2(0, -7), "3xWS");
		tripleWordHT.Add(new Vector2(7, 0), "3xWS");
		tripleWordHT.Add(new Vector2(-7, 0), "3xWS");
		tripleWordHT.Add(new Vector2(7, 7), "3xWS");
		tripleWordHT.Add(new Vector2(-7, -7), "3xWS");
		tripleWordHT.Add(new Vector2(7, -7), "3xWS");
		tripleWordHT.Add(new Vector2(-7, 7), "3xWS");
	}
	
	//Methods to find a tile on a board
	public bool ContainsTileAt(Vector2 boardCoordinates) {
		// Treats squares holding this turn's uncommitted tiles as occupied too.
		return ContainsPlacedTileAt(boardCoordinates) || ContainsTempTileAt(boardCoordinates);
    }

    public bool ContainsPlacedTileAt(Vector2 boardCoordinates) {
        // Searches the stored coordinate values, not the keys, so this is a linear scan. It sees
        // the Vector2 copied when the tile was added, not any later change to BoardCoordinates.
        return tilesPlacedHT.ContainsValue(boardCoordinates);
    }

    public bool ContainsTempTileAt(Vector2 boardCoordinates) {
        return tempTiles.ContainsValue(boardCoordinates);
    }

	//Methods to return a tile from a given position on the board
	public CTile GetTileAt(Vector2 boardCoordinates) {
        // Matches on each tile's current BoardCoordinates rather than on the stored values. A
        // committed tile wins if both tables hold one at the square, and null means the square is
        // empty.
        foreach (CTile tile in tilesPlacedHT.Keys)
            if (tile.BoardCoordinates == boardCoordinates)
                return tile;
        foreach (CTile tile in tempTiles.Keys)
            if (tile.BoardCoordinates == boardCoordinates)
                return tile;
        return null;
    }
	
	//Method to check whether a tile is in the board
	public bool Contains(CTile tile) {
		// Looks only at committed tiles, so a tile placed this turn gives false until
		// AddTilesToBoard runs.
		return tilesPlacedHT.ContainsKey(tile);
	}
	
	//Method that adds the temporarily placed tiles to the main hashtable before the next turn
	public void AddTilesToBoard() {
		// Clearing the disabled drag and move flags fixes the tiles in place. The table is cleared
		// only after the loop, which keeps the enumeration valid.
		foreach (CTile tile in tempTiles.Keys) {
			tile.IsActiveToDrag = false;
			tile.IsActiveToMove = false;
			AddTile(tile);
		}
		ClearTempTiles();
	}
	
	//Method that adds a tile to the board
    public void AddTile(CTile tile) {
        // Removes the tile's BoxCollider, so collider-based picking no longer finds it; Destroy
        // takes effect at the end of the frame. Hashtable.Add throws if the tile is already
        // committed.
        Destroy(tile.GetComponent<BoxCollider>());
        tilesPlacedHT.Add(tile, tile.BoardCoordinates);
    }
	
	//Method to remove temporarily place tiles that are taken off the board
	public void RemoveTempTile(CTile tile) {
		// Unity's bool conversion also rejects a destroyed tile. A tile that is not in tempTiles
		// is ignored.
		if (tile && tile != null) {
			if (tempTiles.ContainsKey(tile)) {
				tempTiles.Remove(tile);
			}
		}
	}

    /// <summary>
    /// Only drops the temporary entries. The tiles' GameObjects and the caller's placedTiles array
    /// are left as they are.
    /// </summary>
    public void ClearTempTiles() {
        tempTiles.Clear();
    }
	
	//Returns the letter multiplier of a tile if it is on a special tile
	public int GetLetterMult(Vector2 tilesCoord) {
        // A coordinate gets 1 only when it is in neither letter table. The word tables play no
        // part here.
        if (doubleLetterHT.ContainsKey(tilesCoord))
            return 2;

        if (tripleLetterHT.ContainsKey(tilesCoord))
            return 3;

        return 1;
	}
	
	//Returns the word multiplier of the placed tiles that are on special tiles
	public int GetWordMult(CTile[] placedTiles) {
		// Word multipliers compound: one tile on a triple-word square and one on a double-word
		// square give 3 × 2 = 6. Every array slot is visited and null slots are skipped. Because
		// triple is tested before double, a tile's square counts once at most.
		int wordMult = 1;
		for (int i = 0; i < placedTiles.Length; i++) {
			if (placedTiles[i] != null) {
				if (tripleWordHT.ContainsKey(placedTiles[i].BoardCoordinates))
					wordMult *= 3;
				else if (doubleWordHT.ContainsKey(placedTiles[i].BoardCoordinates))
					wordMult *= 2;
			}
		}
		return wordMult;
	}
	
	//Returns the word multiplier of a tile if it is on a special tile
	public int NewGetWordMult(Vector2 tilesCoord) {
        // Per-square counterpart of GetWordMult for a single coordinate. Returns 1 for plain
        // squares and letter squares.
        if (doubleWordHT.ContainsKey(tilesCoord))
            return 2;

        if (tripleWordHT.ContainsKey(tilesCoord))
            return 3;

        return 1;
	}
	
	//Checks both directions for adjacent tiles
	public bool CheckForAdjacentTiles(Vector2 tileCoordinates) {
		// True only when the square has a neighbour on the x axis and also one on the y axis. A
		// square touched from one axis only gives false.
		return CheckForAdjacentLR(tileCoordinates) && CheckForAdjacentUD(tileCoordinates);
    }
	
	//Checks left and right for adjacent tiles
	public bool CheckForAdjacentLR(Vector2 tileCoordinates) {
		// The cast truncates toward zero before the offset by one, so fractional input is treated
		// as that integer square.
		int x = (int) tileCoordinates.x;
		int y = (int) tileCoordinates.y;
		return ContainsTileAt(new Vector2(x - 1, y)) || ContainsTileAt(new Vector2(x + 1, y));
	}
	
	//Checks up and down for adjacent tiles
	public bool CheckForAdjacentUD(Vector2 tileCoordinates) {
		// Uses the same truncation as CheckForAdjacentLR and looks at y + 1 and y − 1 in the same
		// column.
		int x = (int) tileCoordinates.x;
		int y = (int) tileCoordinates.y;
		return ContainsTileAt(new Vector2(x, y + 1)) || ContainsTileAt(new Vector2(x, y - 1));
    }
	
	//Method for setting a tile on the board
	public void SetTileOnBoard(GameObject gameTile, Vector2 coord, CTile[] placedTiles, CPlayer player) {
		// A tile that is still draggable is new from the rack. It takes the next placedTiles slot
		// at player.TilesPlacedCount, the count is then incremented, and the tile becomes movable
		// instead, so moving it again does not append it twice.
		CTile tile = gameTile.GetComponent<CTile>();
		tile.BoardCoordinates = coord;
		if (tile.IsActiveToDrag) {
			tile.IsActiveToDrag = false;
			tile.IsActiveToMove = true;
			placedTiles[player.TilesPlacedCount] = tile;
			player.TilesPlacedCount++;
		}
        // The coordinate is updated first, so this tests the target square. Hashtable.Add throws
        // if the tile is already a key, so a tile moved within the board needs RemoveTempTile
        // before it is set again.
        if (!ContainsTempTileAt(tile.BoardCoordinates))
            tempTiles.Add(tile, tile.BoardCoordinates);
	}

    /// <summary>
    /// Only records the coordinate on the CTile. Unlike SetTileOnBoard, it leaves placedTiles, the
    /// player's count and tempTiles untouched.
    /// </summary>
    public void NewSetTileOnBoard(GameObject gameTile, Vector2 coord, CTile[] placedTiles, CPlayer player) {
        CTile tile = gameTile.GetComponent<CTile>();
        tile.BoardCoordinates = coord;
    }
	
	//Method to find if a word is found when a word is placed on the board
	public int PlacedTilesCase(CTile[] placedTiles, CPlayer player, WordManager wordManager) {
		// Validates and scores placedTiles[0 .. TilesPlacedCount − 1] and returns a status: 0
		// scored, 1 not on one line, 2 gap in the main word, 3 first turn misses (0,0), 4 not
		// connected, 5 a crossing word not found, 6 main word not found. With isWordHorz true the
		// tiles share x and the word reads from high y down to low y; otherwise they share y and
		// it reads from low x to high x.
		int placedWordStartX;
		int placedWordEndX;
		int placedWordStartY;
		int placedWordEndY;
		string loc_word = String.Empty;
		bool isWordHorz = false;
		// Picks one placed tile to seed all four bounds, so placedTiles must hold at least one
		// tile.
		int randomTile = UnityEngine.Random.Range(0, player.TilesPlacedCount - 1);
       
		//Sets the above variables based on whether the placed word was vertical or horizontal
        placedWordStartX = (int) placedTiles[randomTile].BoardCoordinates.x;
        placedWordEndX = (int) placedTiles[randomTile].BoardCoordinates.x;
        placedWordStartY = (int) placedTiles[randomTile].BoardCoordinates.y;
        placedWordEndY = (int) placedTiles[randomTile].BoardCoordinates.y;
		
		// A lone tile with a neighbour above or below is read along y. A lone tile without one, or
		// any move of several tiles, falls through to the pair loop; for a single tile that loop
		// does nothing and the word stays along x.
		if (player.TilesPlacedCount == 1 && CheckForAdjacentUD(new Vector2(placedWordStartX, placedWordStartY)))
            isWordHorz = true;
		else {
			// Each consecutive pair must share x or share y, or the method returns status 1, and
			// the last pair sets the orientation. A pair sharing x raises startY when the next
			// tile is higher and otherwise sets endY to it. A pair sharing y lowers startX when
			// the next tile lies further left and otherwise sets endX to it.
			for (int i = 0; i < player.TilesPlacedCount - 1; i++) {
                if (placedTiles[i].BoardCoordinates.x == placedTiles[i + 1].BoardCoordinates.x) {
                    if (placedWordStartY < placedTiles[i + 1].BoardCoordinates.y)
                        placedWordStartY = (int) placedTiles[i + 1].BoardCoordinates.y;
                    else
                        placedWordEndY = (int) placedTiles[i + 1].BoardCoordinates.y;
                    isWordHorz = true;
                }
                else if (placedTiles[i].BoardCoordinates.y == placedTiles[i + 1].BoardCoordinates.y) {
                    if (placedWordStartX > placedTiles[i + 1].BoardCoordinates.x)
                        placedWordStartX = (int) placedTiles[i + 1].BoardCoordinates.x;
                    else
                        placedWordEndX = (int) placedTiles[i + 1].BoardCoordinates.x;
                    isWordHorz = false;
                }
                else
                    return 1;
            }
		}
		
		//Determines the range of the word placed plus any tiles that run into it from the left/right or up/down
		bool placedAgainstLeft = false;
		bool placedAgainstRight = false;
		bool placedAgainstUp = false;
		bool extendStart = true;
		bool extendEnd = true;
		
		// Widens the span over contiguous tiles, committed or temporary, past both ends, and stops
		// once neither end can grow. Example: new tiles at (0,0) and (1,0) with a committed tile
		// at (2,0) give startX 0 and endX 2.
		while (extendStart || extendEnd) {
			if (isWordHorz) {
                if (ContainsTileAt(new Vector2(placedWordStartX, placedWordStartY + 1)))
                    placedWordStartY++;
                else
                    extendStart = false;
                if (ContainsTileAt(new Vector2(placedWordStartX, placedWordEndY - 1)))
                    placedWordEndY--;
                else
                    extendEnd = false;
            } else {
                if (ContainsTileAt(new Vector2(placedWordStartX - 1, placedWordStartY)))
                    placedWordStartX--;
                else
                    extendStart = false;
                if (ContainsTileAt(new Vector2(placedWordEndX + 1, placedWordStartY)))
                    placedWordEndX++;
                else
                    extendEnd = false;
            }
		}

		//Takes the letters from the main hashtable and from the placed tiles and puts them in the word to search for
		bool placementLiesInMiddle = true;
		int tempX = placedWordStartX;
		int tempY = placedWordStartY;
		int score_letterScore = 0;
		int score_wordScore = 0;
		int loc_totalWordLength = 0;
		Vector2 tileCoordinates = Vector2.zero;
		
		// Both ends are counted, so startX 0 and endX 2 give 3 cells.
		if (isWordHorz)
            loc_totalWordLength = Mathf.Abs(placedWordStartY - placedWordEndY) + 1;
        else
            loc_totalWordLength = Mathf.Abs(placedWordStartX - placedWordEndX) + 1;

        // Walks the span in reading order. A new tile adds only its letter, because
        // GetScoreOfPlacedTiles scores it. A committed tile adds its letter and its plain value to
        // score_letterScore and records whether it sits at the start, the end or inside the span.
        // An empty cell means a gap, status 2. In the example, (2,0) is the last cell, so
        // placedAgainstRight is set.
        for (int i = 0; i < loc_totalWordLength; i++) {
			placementLiesInMiddle = true;
            if (isWordHorz)
                tempY = placedWordStartY - i;
            else
                tempX = placedWordStartX + i;
			
			for (int j = 0; j < player.TilesPlacedCount; j++) {
				tileCoordinates = new Vector2(tempX, tempY);
                if (placedTiles[j].BoardCoordinates == tileCoordinates) {
                    placementLiesInMiddle = false;
                    loc_word += placedTiles[j].Letter;
                }
            }
			
			if (placementLiesInMiddle) {
				foreach (CTile tileOnBoard in this.Tiles.Keys)
					if (tileOnBoard.BoardCoordinates == new Vector2(tempX, tempY)) {
						loc_word += tileOnBoard.Letter;
						score_letterScore += tileOnBoard.Value;
						placementLiesInMiddle = false;
						if (i == 0 && ContainsPlacedTileAt(tileCoordinates))
							placedAgainstLeft = true;
						else if (i == loc_totalWordLength - 1 && ContainsPlacedTileAt(tileCoordinates))
							placedAgainstRight = true;
						else
							placedAgainstUp = true;
					}
				if (placementLiesInMiddle)
					return 2;
			}
		}
		
		// On the first turn one new tile must cover the centre square (0,0), or the method returns
		// status 3.
		if (IsFirstTurn) {
			bool placedOnCenter = false;
			for (int k = 0; k < player.TilesPlacedCount; k++)
				if (placedTiles[k].BoardCoordinates == Vector2.zero)
					placedOnCenter = true;
			if (!placedOnCenter)
				return 3;
		}
		
		string newWord = string.Empty;
		int blankTiles = wordManager.CountChar(loc_word, GameConfig.cBlankTile);
		
		// Letters for placed blanks are chosen here, before any crossing word is checked, so the
		// crossing loop below reads the chosen letters.
		if(loc_word.Contains(GameConfig.cBlankTile.ToString()) == true)
		{
			int temporaries = 0;
			string tempWord = loc_word;
			string letterArray_1 = string.Empty;
			string letterArray_2 = string.Empty;
			
			// Each placed blank is counted in order as first or second, and the crossing run
			// through it goes into letterArray_1 or letterArray_2. A third or later blank is
			// counted but collects nothing. Only the crossing axis's bounds are rewritten, so the
			// main span on its own axis stays intact for the rewrite below.
			for(int i = 0; i < player.TilesPlacedCount; i++)
			{
				newWord = string.Empty;
				if(isWordHorz)
				{
					if(placedTiles[i].Letter == GameConfig.cBlankTile)
					{
						temporaries++;
						if(CheckForAdjacentLR(placedTiles[i].BoardCoordinates))
						{
							placedWordStartX = (int) placedTiles[i].BoardCoordinates.x;
							placedWordEndX = (int) placedTiles[i].BoardCoordinates.x;
							// Both scans start on the blank itself and stop at the first empty
							// square. The loop from start + 1 to end − 1 therefore covers exactly
							// the run that contains the blank.
							while(ContainsTileAt(new Vector2(placedWordStartX, placedTiles[i].BoardCoordinates.y)))
								placedWordStartX--;
							while(ContainsTileAt(new Vector2(placedWordEndX, placedTiles[i].BoardCoordinates.y)))
								placedWordEndX++;
							
							for(int j = placedWordStartX + 1; j <= placedWordEndX - 1; j++)
							{
								CTile temporary = GetTileAt(new Vector2(j, placedTiles[i].BoardCoordinates.y));
								if(temporaries == 1)
									letterArray_1 += temporary.Letter;
								else if(temporaries == 2)
									letterArray_2 += temporary.Letter;
							}
						}
					}
				}
				else
				{
					if(placedTiles[i].Letter == GameConfig.cBlankTile)
					{
						temporaries++;
						if(CheckForAdjacentLR(placedTiles[i].BoardCoordinates))
						{
							placedWordStartY = (int) placedTiles[i].BoardCoordinates.y;
							placedWordEndY = (int) placedTiles[i].BoardCoordinates.y;
							// Same run scan as above, along y from high to low.
							while(ContainsTileAt(new Vector2(placedTiles[i].BoardCoordinates.x,placedWordStartY)))
								placedWordStartY++;
							while(ContainsTileAt(new Vector2(placedTiles[i].BoardCoordinates.x,placedWordEndY)))
								placedWordEndY--;
							
							for(int j = placedWordStartY - 1; j >= placedWordEndY + 1; j--)
							{
								CTile temporary = GetTileAt(new Vector2(placedTiles[i].BoardCoordinates.x, j));
								if(temporaries == 1)
									letterArray_1 += temporary.Letter;
								else if(temporaries == 2)
									letterArray_2 += temporary.Letter;
							}
						}
					}
				}
			}
			
			ArrayList searchWords_1 = new ArrayList();
			ArrayList searchWords_2 = new ArrayList();
			ArrayList searchWords_3 = new ArrayList();
			ArrayList masterArrayList = new ArrayList();
			int tempPos_11 = -1;
			int tempPos_12 = 0;
			int tempPos_2 = 0;
			int tempPos_3 = 0;
			
			// tempPos_2 and tempPos_3 hold the last blank index in each crossing string. When the
			// main word has more than two blanks, tempPos_12 ends on the last of them.
			for(int i = 0; i < tempWord.Length; i++)
			{
				if(tempWord[i] == GameConfig.cBlankTile)
				{
					// Records the index of the first and second blank in the main word.
					if(tempPos_11 == -1)
						tempPos_11 = i;
					else
						tempPos_12 = i;
				}
			}
			for(int i = 0; i < letterArray_1.Length; i++)
			{
				if(letterArray_1[i] == GameConfig.cBlankTile)
					tempPos_2 = i;
			}
			for(int i = 0; i < letterArray_2.Length; i++)
			{
				if(letterArray_2[i] == GameConfig.cBlankTile)
					tempPos_3 = i;
			}
		
			// Each pattern goes to FindWords with its own list, and the loops below read those
			// lists as strings. A crossing string of one letter is never searched.
			wordManager.FindWords(tempWord, searchWords_1);
			if(letterArray_1.Length > 1)
				wordManager.FindWords(letterArray_1, searchWords_2);
			if(letterArray_2.Length > 1)
				wordManager.FindWords(letterArray_2, searchWords_3);
			
			// Keeps main-word candidates whose letter at a blank equals the crossing candidate's
			// letter at that blank, and with two crossings both must agree. A candidate is added
			// once for each matching crossing pair, so masterArrayList can repeat words. With no
			// crossing string longer than one letter, every main candidate is kept.
			if(letterArray_1.Length > 1 && letterArray_2.Length > 1)
			{
				foreach(string third_word in searchWords_3)
				{			
					foreach(string second_word in searchWords_2)
					{						
						foreach(string first_word in searchWords_1)
						{
							if(first_word[tempPos_11] == second_word[tempPos_2])
							{
								if(first_word[tempPos_12] == third_word[tempPos_3])
								{
									masterArrayList.Add(first_word);
								}
							}
						}
					}
				}
			}
			else
			{
				if(letterArray_1.Length > 1)
				{

					foreach(string second_word in searchWords_2)
					{						
						foreach(string first_word in searchWords_1)
						{
							if(first_word[tempPos_11] == second_word[tempPos_2])
							{
								masterArrayList.Add(first_word);
							}
						}
					}
				}
				if(letterArray_2.Length > 1)
				{
					foreach(string third_word in searchWords_3)
					{
						foreach(string first_word in searchWords_1)
						{
							if(first_word[tempPos_12] == third_word[tempPos_3])
							{
								masterArrayList.Add(first_word);
							}
						}
					}
				}
				else if(letterArray_1.Length <= 1)
					masterArrayList = searchWords_1;
			}
			
			string randomWord = string.Empty;
			// With no candidate, loc_word becomes empty and ends as status 6, unless a crossing
			// word fails first with status 5.
			if(masterArrayList.Count > 0)
			{
				int randomIndex = UnityEngine.Random.Range(0, masterArrayList.Count -1);
				randomWord = (string) masterArrayList[randomIndex];
			}
			loc_word = randomWord;
			
			if(loc_word != string.Empty)
			{
				// Rewrites every new tile in the main span, blank or not, with the candidate's
				// letter at its offset. m_pos advances once per span cell, committed cells
				// included, so the offsets match the word built earlier. The line itself comes
				// from placedTiles[0]: its x when reading along y, its y when reading along x.
				int y0 = (int) placedTiles[0].BoardCoordinates.y;
				int y1 = (int) placedTiles[0].BoardCoordinates.y;
				int x0 = (int) placedTiles[0].BoardCoordinates.x;
				int x1 = (int) placedTiles[0].BoardCoordinates.x;
				
				if(isWordHorz)
				{
					for(int i = 0; i < player.TilesPlacedCount; i++)
					{
						if((int) placedTiles[i].BoardCoordinates.y < y0)
							y0 = (int) placedTiles[i].BoardCoordinates.y;
						if((int) placedTiles[i].BoardCoordinates.y > y1)
							y1 = (int) placedTiles[i].BoardCoordinates.y;
					}
					
					int m_pos = 0;
					for(int i = placedWordStartY; i >= placedWordEndY; i--)
					{
						for(int j = 0; j < player.TilesPlacedCount; j++)
						{
							if(placedTiles[j].BoardCoordinates == new Vector2(x0, i))
							{
								placedTiles[j].ChangeLetter(randomWord[m_pos]);
							}
						}
						m_pos++;
					}
				}
				else
				{
					for(int i = 0; i < player.TilesPlacedCount; i++)
					{							
						if((int) placedTiles[i].BoardCoordinates.x < x0)
							x0 = (int) placedTiles[i].BoardCoordinates.x;
						if((int) placedTiles[i].BoardCoordinates.x > x1)
							x1 = (int) placedTiles[i].BoardCoordinates.x;

					}
						
					int m_pos = 0;
					for(int i = placedWordStartX; i <= placedWordEndX; i++)
					{
						for(int j = 0; j < player.TilesPlacedCount; j++)
						{
							if(placedTiles[j].BoardCoordinates == new Vector2(i, y0))
							{
								placedTiles[j].ChangeLetter(randomWord[m_pos]);
							}
						}
						m_pos++;
					}
				}	

			}
		}
		
		bool foundWordToAdjWord = false;
		// Checks the word that crosses the main line through each new tile. Every tile in it
		// counts its plain value, the new tile's letter premium applies only on its own square,
		// and the word premium comes from that square. Example: a value-4 tile on a triple-letter
		// square between two tiles worth 1 scores 1 + 12 + 1 = 14.
		for (int i = 0; i < player.TilesPlacedCount; i++) {
			newWord = string.Empty;
			string mdisplayString = string.Empty;
			if (isWordHorz) {
                if (CheckForAdjacentLR(placedTiles[i].BoardCoordinates)) {
                    placedWordStartX = (int) placedTiles[i].BoardCoordinates.x;
                    placedWordEndX = (int) placedTiles[i].BoardCoordinates.x;
					while (ContainsTileAt(new Vector2(placedWordStartX, placedTiles[i].BoardCoordinates.y)))
                        placedWordStartX--;
					while (ContainsTileAt(new Vector2(placedWordEndX, placedTiles[i].BoardCoordinates.y)))
                        placedWordEndX++;							
						
					int tempScorer = 0;
					int letterMult = 0;
					int wordMult = 0;
					
					for (int j = placedWordStartX + 1; j <= placedWordEndX - 1; j++) {
						CTile tile = GetTileAt(new Vector2(j, placedTiles[i].BoardCoordinates.y));
                        if (tile != null) {
							newWord += tile.Letter.ToString();
                            if (placedTiles[i].BoardCoordinates == new Vector2 (j, placedTiles[i].BoardCoordinates.y))
								letterMult = GetLetterMult(tile.BoardCoordinates);
							else
								letterMult = 1;
							tempScorer += tile.Value * letterMult;
                        }
                    }
					if (tripleWordHT.ContainsKey(placedTiles[i].BoardCoordinates))
						wordMult = 3;
					else if (doubleWordHT.ContainsKey(placedTiles[i].BoardCoordinates))
						wordMult = 2;
					else
						wordMult = 1;
					score_wordScore += tempScorer * wordMult;
					mdisplayString += newWord.ToUpper() + ": " + (tempScorer * wordMult);
					// If a crossing word is not found, GameManager.WildCard1 and WildCard2 are
					// turned back to blanks and the method returns status 5, so a rejected move
					// leaves no chosen letters on them.
					if (wordManager.SearchWord(newWord) && newWord != string.Empty)
						foundWordToAdjWord = true;
					else {
						for (int g = 0; g < placedTiles.Length; g++)
							if (placedTiles[g] == GameManager.WildCard1 || placedTiles[g] == GameManager.WildCard2)  {
								if(placedTiles[g] != null)
									placedTiles[g].ChangeLetter(GameConfig.cBlankTile);
							}
						return 5;
					}
				}
            } else {
                if (CheckForAdjacentUD(placedTiles[i].BoardCoordinates)) {
                    placedWordStartY = (int) placedTiles[i].BoardCoordinates.y;
                    placedWordEndY = (int) placedTiles[i].BoardCoordinates.y;
					while (ContainsTileAt(new Vector2(placedTiles[i].BoardCoordinates.x, placedWordStartY)))
                        placedWordStartY++;
					while (ContainsTileAt(new Vector2(placedTiles[i].BoardCoordinates.x, placedWordEndY)))
                        placedWordEndY--;	
						
					int tempScorer = 0;
					int letterMult = 0;
					int wordMult = 0;
					
					// Reads the column from high y to low y, the same order the main word uses
					// along y.
					for (int j = placedWordStartY - 1; j >= placedWordEndY + 1; j--) {
						CTile tile = GetTileAt(new Vector2(placedTiles[i].BoardCoordinates.x, j));
                        if (tile != null) {
							newWord += tile.Letter.ToString();
							if (placedTiles[i].BoardCoordinates == new Vector2 (placedTiles[i].BoardCoordinates.x, j))
								letterMult = GetLetterMult(tile.BoardCoordinates);
							else
								letterMult = 1;
							
							tempScorer += tile.Value * letterMult;
						}
                    }
					if (tripleWordHT.ContainsKey(placedTiles[i].BoardCoordinates))
						wordMult = 3;
					else if (doubleWordHT.ContainsKey(placedTiles[i].BoardCoordinates))
						wordMult = 2;
					else
						wordMult = 1;
					score_wordScore += tempScorer * wordMult;
					mdisplayString += newWord.ToUpper() + ": " + (tempScorer * wordMult);

					if (wordManager.SearchWord(newWord) && newWord != string.Empty)
						foundWordToAdjWord = true;
					else {
						for (int g = 0; g < placedTiles.Length; g++)
							if (placedTiles[g] == GameManager.WildCard1 || placedTiles[g] == GameManager.WildCard2)  {
								if(placedTiles[g] != null)
									placedTiles[g].ChangeLetter(GameConfig.cBlankTile);
							}
						return 5;
					}
                }
            }
			// Each crossing word's message is shown as soon as it is scored, before the main word
			// is validated.
			if (mdisplayString != string.Empty) {
				MessageDisplayer.DisplayMessage(mdisplayString);
				mdisplayString = string.Empty;
			}
		}
		// After the first turn, a move must form a valid crossing word or include a committed tile
		// in its main span. Otherwise it touches nothing and the method returns status 4.
		if (!this.IsFirstTurn && !foundWordToAdjWord && (!placedAgainstLeft && !placedAgainstRight && !placedAgainstUp))
		{
			return 4;
		}
		
		// The player gains points only here. The main word's total from GetScoreOfPlacedTiles goes
		// to player.score and the crossing totals go to player.Score. A word equal to
		// GameConfig.secretWord adds 20 more, and TurnsSkipped is reset.
		if (wordManager.SearchWord(loc_word) && loc_word != string.Empty)
		{
			int totalScore = GetScoreOfPlacedTiles(score_letterScore, player.TilesPlacedCount, player.MaxTilesInRack, placedTiles);
			player.score += totalScore;
			MessageDisplayer.DisplayMessage(loc_word.ToUpper() + ": " + totalScore);
			player.Score += score_wordScore;
			if(loc_word == GameConfig.secretWord)
				player.Score += 20;
			player.TurnsSkipped = 0;
		}
		else
			return 6;
		return 0;
    }
	
	//Checks the word placement based on a seed coordinate provided by selecting it from the A.I. word list.
	public bool CheckWordPlacement(Vector2 startCoord, Vector2 endCoord, Vector2 seedCoord) {
		// Both ends must be on the board, and on the first turn that alone passes. Along x, the
		// seed needs no left or right neighbour, the squares just past each end must be empty, and
		// every cell except seedCoord must be empty with nothing above or below. Along y the same
		// rules hold with the axes swapped, running from startCoord.y down to endCoord.y. A span
		// on neither axis returns false.
		if (Helpers.Coordinates.IsTileInBoard(startCoord) && Helpers.Coordinates.IsTileInBoard(endCoord)) {
			Vector2 newCoord = Vector2.zero;
			float pos = 0;
			float posEnd = 0;
			if (this.IsFirstTurn)
				return true;
			// Example: start (−2,3), end (2,3) and seed (0,3) check (−3,3) and (3,3), then cells x
			// = −2, −1, 1, 2 in row 3. Each must be empty, with no tile at y 2 or y 4.
			if (startCoord.y == endCoord.y && !CheckForAdjacentLR(seedCoord)) {
				pos = startCoord.x;
				posEnd = endCoord.x;
				if (ContainsTileAt(new Vector2(pos - 1, seedCoord.y)) || ContainsTileAt(new Vector2(posEnd + 1, seedCoord.y)))
					return false;
				newCoord.y = seedCoord.y;
				for (; pos <= posEnd; pos++) {
					newCoord.x = pos;
					if (newCoord != seedCoord) {
						if (ContainsTileAt(newCoord) || CheckForAdjacentUD(newCoord))
							return false;
					}
				}
			} else if (startCoord.x == endCoord.x && !CheckForAdjacentUD(seedCoord)) {
				pos = startCoord.y;
				posEnd = endCoord.y;
				if (ContainsTileAt(new Vector2(seedCoord.x, pos + 1)) || ContainsTileAt(new Vector2(seedCoord.x, posEnd - 1)))
					return false;
				newCoord.x = seedCoord.x;
				for (; pos >= posEnd; pos--) {
					newCoord.y = pos;
					if (newCoord != seedCoord) {
						if (ContainsTileAt(newCoord) || CheckForAdjacentLR(newCoord))
							return false;
					}
				}
			} else
				return false;
			return true;
		}
		return false;
	}
	
	//Helper method to find the score of all word fragments created when a word is placed.
	private int GetScoreOfPlacedTiles(int iLetterScore, int iPlacedTiles, int maxTilesInRack, CTile[] placedTiles) {
		// Sums the new tiles' values with their letter premiums, adds the committed letters' plain
		// score, multiplies by GetWordMult's product of word premiums, and adds 50 when every rack
		// tile was placed. Example: new tiles worth 1 on a double-letter square and 3 on a
		// double-word square, plus committed letters worth 2, give (2 + 3 + 2) × 2 = 14.
		int letterMult = 1;
		int wordMult = 1;
		int intTotalScore = 0;
		int intBonusPoints = 0;
		for (int i = 0; i < iPlacedTiles; i++) {
			letterMult = GetLetterMult(placedTiles[i].BoardCoordinates);
			intTotalScore += placedTiles[i].Value * letterMult;
		}
		wordMult = GetWordMult(placedTiles);
		if (iPlacedTiles == maxTilesInRack)
			intBonusPoints += 50;
		return (intTotalScore + iLetterScore) * wordMult + intBonusPoints;
	}
}
