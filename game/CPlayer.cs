using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// Holds one player's rack of tile objects and, for a bot player, the search, fit check, scoring
/// and placement of a word. Rack slots may be null; every loop over the rack skips empty slots.
/// </summary>
public class CPlayer : MonoBehaviour {
	
	#region GlobalVars
	/// <summary>
	/// Pairs a candidate word with the board letter it was built around, so the word can later be
	/// matched to each board tile that carries that letter.
	/// </summary>
	public struct LetterToWordPair {public string Word; public char Letter; }
	/// <summary>
	/// Candidate bot move. Tile is the board tile the word crosses; it is left unset on the first
	/// turn. CoordStart and CoordEnd are filled only once a fit is found, and Score only after
	/// CalculateBotScore.
	/// </summary>
	public struct PossibleWord {public string Word; public CTile Tile; public Vector2 CoordStart; public Vector2 CoordEnd; public int Score; public bool CanBePlaced; }
	#endregion GlobalVars
	
	#region InternalVars
	public int score = 0;
	
	GameObject[] rackTiles;
	/// <summary>
	/// Reset to zero whenever this player exchanges tiles or the bot places a word.
	/// </summary>
	int iTurnsSkipped = 0;
	/// <summary>
	/// Stays zero until CreatePlayerRack runs, so the rack loops do nothing before then.
	/// </summary>
	int maxTilesInRack = 0;
	
	int iTilesExchanged = 0;
	int iTilesPlaced = 0;
	
	GameObject draggedTileObj = null;
	
	bool endedGame = false;
	bool isBotPlayer = false;
	
	bool botMoved = false;
	
	bool logSuppressor = false;
	
	PossibleWord possibleWordStruct;
	LetterToWordPair wordLetter;
	#endregion InternalVars
	
	#region Accessors
	public int Score {
		get { return score; }
		set { score = value; }
	}
	
	public GameObject[] Rack {
		get { return rackTiles; }
	}
	
	public int TurnsSkipped {
		get { return iTurnsSkipped; }
		set { iTurnsSkipped = value; }
	}
	
	public int MaxTilesInRack {
		get {return maxTilesInRack; }
	}
	
	public GameObject DraggedTileObj {
		get { return draggedTileObj; }
		set { draggedTileObj = value; }
	}
	
	public bool HasEndedGame {
		get { return endedGame; }
		set { endedGame = value; }
	}
	
	public bool IsBotPlayer {
		get { return isBotPlayer; }
		set { isBotPlayer = value; }
	}
	
	public bool BotPlayerMoved {
		get { return botMoved; }
	}
	
	public bool LogSuppressor {
		get { return logSuppressor; }
		set { logSuppressor = value; }
	}
	
	/// <summary>
	/// Counts only the first maxTilesInRack slots, which matches the array length CreatePlayerRack
	/// allocates.
	/// </summary>
	public bool IsRackEmpty {
		get { 
			for(int i = 0;i < maxTilesInRack; i++)
				if(rackTiles[i] != null) return false;
			return true;
		}
	}
	
	public int TilesExchangedCount {
		get { return iTilesExchanged; }
		set { iTilesExchanged = value; }
	}

	public int TilesPlacedCount {
		get { return iTilesPlaced; }
		set { iTilesPlaced = value; }
	}
	
	public int TilesCount {
		get {
			int n = 0;
			for(int i=0; i<maxTilesInRack; i++)
				if(rackTiles[i] != null) n+= 1;
			return n; 
		}
	}
	
	#endregion Accessors

	/// <summary>
	/// Gets a value indicating whether this <see cref="CPlayer"/> contains the tile
	/// </summary>
	/// <param name="tile">
	/// <see cref="GameObject"/>
	/// </param>
	/// <returns>
	/// <see cref="System.Boolean"/>
	/// </returns>
	public bool ContainsTile(GameObject tile) 
	{
		for(int i = 0; i < maxTilesInRack; ++i)
		{
			if(tile == Rack[i]) return true;
		}
		return false;
	}
	
	/// <summary>
	/// Creates the player rack.
	/// </summary>
	/// <param name="maxTilesInRack">
	/// A <see cref="System.Int32"/>
	/// </param>
	public void CreatePlayerRack(int maxTilesInRack)
	{
		this.maxTilesInRack = maxTilesInRack;
		rackTiles = new GameObject[maxTilesInRack];	
	}
	
	/// <summary>
	/// Changes the tiles color.
	/// </summary>
	/// <param name="color">
	/// A <see cref="Color"/>
	/// </param>
	public void ChangeTilesColor(Color color) {
		for(int i=0; i<maxTilesInRack; i++)
            if(rackTiles[i] != null) rackTiles[i].GetComponent<Renderer>().material.SetColor("_Color", color);
	}
	
	/// <summary>
	/// Resets the stats.
	/// </summary>
	public void ResetStats() {
		// Colour goes back to white before the flags are cleared; SetTilesToExchange also whitens
		// the tiles.
		ChangeTilesColor(Color.white);
		SetTilesToDrag(false);
		SetTilesToExchange(false);
		SetTilesToMove(false);
		draggedTileObj = null;
		iTilesExchanged = 0;
		iTilesPlaced = 0;
		
	}
	
	/// <summary>
	/// Sets the tiles to drag.
	/// </summary>
	/// <param name="flag">
	/// A <see cref="System.Boolean"/>
	/// </param>
	public void SetTilesToDrag(bool flag) {
	   	for(int i=0; i<maxTilesInRack; i++)
            if(rackTiles[i] != null) rackTiles[i].GetComponent<CTile>().IsActiveToDrag = flag;
	}
	
	/// <summary>
	/// Sets the tiles to move.
	/// </summary>
	/// <param name="flag">
	/// A <see cref="System.Boolean"/>
	/// </param>
	public void SetTilesToMove(bool flag) {
	   	for(int i=0; i<maxTilesInRack; i++)
            if(rackTiles[i] != null) rackTiles[i].GetComponent<CTile>().IsActiveToMove = flag;
	}
	
	/// <summary>
	/// Sets the tiles to exchange.
	/// </summary>
	/// <param name="flag">
	/// A <see cref="System.Boolean"/>
	/// </param>
	public void SetTilesToExchange(bool flag) {
	   	for(int i=0; i<maxTilesInRack; i++)
            if(rackTiles[i] != null) rackTiles[i].GetComponent<CTile>().IsActiveToExchange = flag;
		// Tiles marked for exchange are tinted elsewhere, so any change of exchange mode resets
		// the tint.
		ChangeTilesColor(Color.white);
	}
	
	/// <summary>
	/// Returns all tiles to rack.
	/// </summary>
	/// <param name="animatedTranslation">
	/// A <see cref="System.Boolean"/>
	/// </param>
	public void ReturnAllTilesToRack(bool animatedTranslation) {
		// Moving is turned off before the tile goes back, so a tile already on its way to the rack
		// cannot be picked up again as a board move.
		for(int i=0; i<maxTilesInRack; i++)
            if(rackTiles[i] != null) {
				rackTiles[i].GetComponent<CTile>().IsActiveToMove = false;
				if (animatedTranslation)
					rackTiles[i].GetComponent<CTile>().ReturnToRack();
				else 
					rackTiles[i].transform.position = rackTiles[i].GetComponent<CTile>().PosOnRack;
			}
	}
	
	/// <summary>
	/// Shuffles the tiles on rack.
	/// </summary>
	public void ShuffleTilesOnRack() {
		// Swaps each slot with a random slot, which may be the same slot. Pairs with an empty slot
		// are skipped, and a pair moves only when both tiles can still be dragged, so tiles
		// already laid on the board keep their slots.
		for(int i=0; i < Rack.Length; i++) {
			int rndIndex = UnityEngine.Random.Range(0, Rack.Length);
			
			if (Rack[i] == null || Rack[rndIndex] == null) continue;
			
			CTile firstActiveTile = Rack[i].GetComponent<CTile>();
			CTile secondActiveTile = Rack[rndIndex].GetComponent<CTile>();
			
			if (firstActiveTile.IsActiveToDrag && secondActiveTile.IsActiveToDrag) {
				// The first tile's index and position are saved before it takes the second's
				// values; the second tile then takes the saved ones.
				int firstActiveTileIndexOnRack = firstActiveTile.RackIndex;
				Vector3 firstActiveTilePosition = firstActiveTile.PosOnRack;
				Vector3 secondActiveTilePosition = secondActiveTile.PosOnRack;
				
				firstActiveTile.PosOnRack = secondActiveTilePosition;
				firstActiveTile.RackIndex = secondActiveTile.RackIndex;
				firstActiveTile.TranslateTo(secondActiveTilePosition);
				
				secondActiveTile.PosOnRack = firstActiveTilePosition;
				secondActiveTile.RackIndex = firstActiveTileIndexOnRack;
				secondActiveTile.TranslateTo(firstActiveTilePosition);
				
				// The array is swapped as well as the tiles' own RackIndex fields, so
				// Rack[i].RackIndex stays equal to i.
				GameObject rndObj = Rack[i];
				Rack[i] = Rack[rndIndex];
				Rack[rndIndex] = rndObj;
			}
		}	
	}
	
	/// <summary>
	/// Moves the rack to.
	/// </summary>
	/// <param name="xPos">
	/// A <see cref="System.Single"/>
	/// </param>
	/// <param name="softMove">
	/// A <see cref="System.Boolean"/>
	/// </param>
	public void MoveRackTo(float xPos, bool softMove) {
		for(int i = 0; i<maxTilesInRack; i++)
			if (rackTiles[i] != null) {
				Vector3 rackPosition = rackTiles[i].GetComponent<CTile>().PosOnRack;
				// The bot's rack, and any hard move, jumps at once. Otherwise the rack animates
				// there. The offset is added to PosOnRack, which stays unchanged, so calling again
				// with a different xPos does not add up.
				if (isBotPlayer || !softMove) {
					rackTiles[i].transform.position = new Vector3(rackPosition.x + xPos,
                 				   rackPosition.y,
			             		   rackPosition.z);
				} else {
					rackTiles[i].GetComponent<CTile>().TranslateTo(new Vector3(rackPosition.x + xPos,
                   				   rackPosition.y,
			               		   rackPosition.z));
				}
			}		
	}
	
	/// <summary>
	/// Gets the tile of letter.
	/// </summary>
	/// <param name="letter">
	/// A <see cref="System.Char"/>
	/// </param>
	/// <returns>
	/// A <see cref="GameObject"/>
	/// </returns>
	public GameObject GetTileOfLetter(char letter) {
        // Returns the first draggable tile with this letter. Tiles already placed this turn are no
        // longer draggable, so the same tile cannot be taken twice.
        for(int i = 0; i<maxTilesInRack; i++)
			if(rackTiles[i] != null) {
				CTile tile = rackTiles[i].GetComponent<CTile>();
				if(tile.Letter == letter && tile.IsActiveToDrag) {
					return rackTiles[i];
				}
			}
		// Falls back to a blank tile. If no blank is left either, there is no tile: null.
		return letter == GameConfig.cBlankTile ? null : GetTileOfLetter(GameConfig.cBlankTile);
	}
	
	/// <summary>
	/// Places the bot player tiles.
	/// </summary>
	public void PlaceBotPlayerTiles() {
		Vector3 tilePosition = Vector3.zero;
		foreach(GameObject botTile in rackTiles) {
			// A bot tile that is no longer draggable has been set on the board this turn; it is
			// snapped to the world position of its board cell.
			if((botTile != null) && !botTile.GetComponent<CTile>().IsActiveToDrag) {
				tilePosition = botTile.GetComponent<CTile>().BoardCoordinates;
				botTile.transform.position = Helpers.Coordinates.BoardCoordToPos(tilePosition);
			}
		}
	}
	
	/// <summary>
	/// Removes the tiles.
	/// </summary>
	public void RemoveTiles()
	{
		// Drops from the rack every tile now sitting on the board, so DrawTilesFromBag can refill
		// those slots.
		for(int i=0; i<maxTilesInRack; i++)
			if(rackTiles[i] != null && 
			Helpers.Coordinates.IsTileInBoard(rackTiles[i].transform.position)) 
			{
				rackTiles[i].GetComponent<Renderer>().material.SetColor("_Color", Color.white);
				rackTiles[i] = null;
			}
    }
	
	/// <summary>
	/// Draws the tiles from bag.
	/// </summary>
	/// <param name="gameBag">
	/// A <see cref="CTileBag"/>
	/// </param>
	/// <param name="playerIndex">
	/// A <see cref="System.Int32"/>
	/// </param>
	public void DrawTilesFromBag(CTileBag gameBag, int playerIndex) {
		// Fills only empty slots, in order, until the bag runs dry. A short bag leaves the later
		// slots null.
		for(int i=0;i<maxTilesInRack;i++) {
            if(rackTiles[i] == null && !gameBag.IsBagEmpty) {
                rackTiles[i] = gameBag.GetTileFromBag();
                rackTiles[i].transform.position = Helpers.Coordinates.GetPosOnRack(i);
				rackTiles[i].GetComponent<CTile>().PosOnRack = rackTiles[i].transform.position;
				rackTiles[i].GetComponent<CTile>().RackIndex = i;
			}
		}
	}
	
	/// <summary>
	/// Exchanges the tile.
	/// </summary>
	/// <param name="tileFromBag">
	/// A <see cref="GameObject"/>
	/// </param>
	/// <param name="indexOnRack">
	/// A <see cref="System.Int32"/>
	/// </param>
	public void ExchangeTile(GameObject tileFromBag, int indexOnRack) {
		// The old tile is cleared of every rack flag and its RackIndex is set to -1 before it is
		// swapped out, so it no longer counts as a rack tile.
		rackTiles[indexOnRack].GetComponent<CTile>().IsTakenFromBag = false;
		rackTiles[indexOnRack].GetComponent<CTile>().IsActiveToExchange = false;
		rackTiles[indexOnRack].GetComponent<CTile>().IsActiveToDrag = false;
		rackTiles[indexOnRack].GetComponent<CTile>().IsActiveToMove = false;
		rackTiles[indexOnRack].GetComponent<CTile>().RackIndex = -1;

		// The two tiles trade world positions: the bag tile takes the rack slot and the old tile
		// takes the bag tile's place.
		Vector3 temp = tileFromBag.transform.position;
		Vector3 temp1 = rackTiles[indexOnRack].transform.position;
		
		tileFromBag.transform.position = temp1;
		tileFromBag.GetComponent<CTile>().PosOnRack = temp1;
		
		rackTiles[indexOnRack].transform.position = temp;
		rackTiles[indexOnRack].GetComponent<CTile>().PosOnRack = Vector3.zero;
		
		rackTiles[indexOnRack] = tileFromBag; 
		rackTiles[indexOnRack].GetComponent<CTile>().IsTakenFromBag = true;
		rackTiles[indexOnRack].GetComponent<CTile>().RackIndex = indexOnRack;
		// An exchange counts as a move, so the skipped-turn count restarts.
		iTurnsSkipped = 0;
	}
	
	/// <summary>
	/// Arranges the rack.
	/// </summary>
	public void ArrangeRack() {
		// Looks for the rack tile in the same board column as the dragged tile. The dragged tile
		// itself is left out, otherwise it would always match itself.
		int targetIndex = -1;
		if (draggedTileObj != null) {
			int x = Helpers.Coordinates.GetTileCoordinateX(draggedTileObj.transform.position.x);
			for(int i=0;i < maxTilesInRack;i++) {
				if (Rack[i] != null && Rack[i] != draggedTileObj) {
					if (Helpers.Coordinates.GetTileCoordinateX(Rack[i].transform.position.x)==x) {
						targetIndex = i;
						break;
					}
				}
			}
		}
		
		if (targetIndex != -1) {
			CTile _active = draggedTileObj.GetComponent<CTile>();
			CTile target = Rack[targetIndex].GetComponent<CTile>();
			// Only a draggable target swaps places; a tile already placed on the board is left
			// alone. Only the target is animated, since the dragged tile is still under the mouse.
			if(target.IsActiveToDrag) {
				int activeIndex = _active.RackIndex;
				
				Vector3 activePosition = _active.PosOnRack;
				Vector3 targetPosition = target.PosOnRack;
				
				_active.PosOnRack = targetPosition;
				_active.RackIndex = target.RackIndex;
				
				target.PosOnRack = activePosition;
				target.RackIndex = activeIndex;
				target.TranslateTo(activePosition);
				
				// Assumes the dragged tile's RackIndex equals its array slot, which
				// ShuffleTilesOnRack and DrawTilesFromBag keep true.
				Rack[activeIndex] = Rack[targetIndex];
				Rack[targetIndex] = draggedTileObj;
			}
		}
	}
	
	/// <summary>
	/// Exchanges the bot player tiles.
	/// </summary>
	/// <param name="tileBag">
	/// A <see cref="CTileBag"/>
	/// </param>
	/// <param name="n">
	/// A <see cref="System.Int32"/>
	/// </param>
	/// <param name="player">
	/// A <see cref="CPlayer"/>
	/// </param>
	public void ExchangeBotPlayerTiles(CTileBag tileBag, int n, CPlayer player) {
		if (!tileBag.IsBagEmpty){
			SetTilesToExchange(true);
			int i = 0;
			for (i = 0; i<n && !tileBag.IsBagEmpty; i++) {
				ExchangeTile(tileBag.GetTileFromBag(), i);
			}
			MessageDisplayer.DisplayMessage(
						GameConfig.PlayerChangeMsg + Convert.ToString(i)+ GameConfig.TilesMsg);
		}else {
			player.TurnsSkipped = 1;
			MessageDisplayer.DisplayMessage(GameConfig.PlayerPassMsg);
		}
	}
	
	/// <summary>
	/// Determines whether this instance is able to build words the specified wordManager and board.
	/// </summary>
	/// <param name="wordManager">
	/// A <see cref="WordManager"/>
	/// </param>
	/// <param name="board">
	/// A <see cref="CBoard"/>
	/// </param>
	/// <returns>
	/// A <see cref="System.Boolean"/>
	/// </returns>
	public bool IsAbleToBuildWords(WordManager wordManager, CBoard board) {
		ArrayList wordCollection = new ArrayList();
		ArrayList activeTileCollection = new ArrayList();
		ArrayList charCollection = new ArrayList();
		string subsWordBegin = String.Empty;
		CTrieNode lastNode = wordManager.TrieDictionary.Root;
		
		//Criar a tabela de Strings
		for(int i=0; i<maxTilesInRack; i++)
			if(rackTiles[i] != null) charCollection.Add(Rack[i].GetComponent<CTile>().Letter);

		// oldCount holds the size of the previous batch of words. Every word that one tile adds is
		// tagged with that tile, so activeTileCollection[i] lines up with wordCollection[i].
		int oldCount = 0;
		foreach(CTile tile in board.Tiles.Keys) {
			charCollection.Add(tile.Letter);
			wordManager.AnagramSolver(wordCollection, charCollection, 0, subsWordBegin, lastNode);
			charCollection.RemoveAt(charCollection.Count-1);
			oldCount = wordCollection.Count - oldCount;
			for(int i=0; i<oldCount; i++) 
				activeTileCollection.Add(tile);
			oldCount = wordCollection.Count;
			subsWordBegin = String.Empty;
		}

		Vector2 coordinates = Vector2.zero;
		
		//Loop em todas palavas e checagem se sao validas (se cabem no tabuleiro posicao onde esta o BlockGhost)
		for(int i=0; i<wordCollection.Count; i++) {
			string word = (string)wordCollection[i];
			CTile activeTile = (CTile) activeTileCollection[i];
			coordinates = activeTile.BoardCoordinates;
			char letter = activeTile.Letter;
			
			int index = 0;
			Vector2 startBlock = Vector2.zero;
			Vector2 endBlock = Vector2.zero;
			// index is where the crossing letter first appears in the word. If the letter is
			// absent, index becomes the word length.
			foreach(char _char in word) {
				if (_char == letter) break;
				index++;
			}

			//Checagem da posicao horizontal
			startBlock = new Vector2(coordinates.x - index, coordinates.y);
			endBlock = new Vector2(startBlock.x + (word.Length-1), coordinates.y);
			if(board.CheckWordPlacement(startBlock, endBlock, coordinates)) {
				return true;
			}
			
			//Checagem da posicao vertical
			startBlock = new Vector2(coordinates.x, coordinates.y + index);
			endBlock = new Vector2(coordinates.x, startBlock.y - (word.Length - 1));
			if(board.CheckWordPlacement(startBlock, endBlock, coordinates)) {
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Builds the word list.
	/// </summary>
	/// <param name="wordManager">
	/// A <see cref="WordManager"/>
	/// </param>
	/// <param name="board">
	/// A <see cref="CBoard"/>
	/// </param>
	/// <param name="possibleWordList">
	/// A <see cref="ArrayList"/>
	/// </param>
	public void BuildWordList(WordManager wordManager, CBoard board, ArrayList possibleWordList) {
		ArrayList wordCollection = new ArrayList();
		ArrayList charCollection = new ArrayList();
		ArrayList letterCollection = new ArrayList();
		CTrieNode lastNode = wordManager.TrieDictionary.Root;
		Vector2 coordinates = Vector2.zero;
		int score = 0;
		bool canBePlaced = false;
		string subsWordBegin = String.Empty;
		
		//Queremos criar a nossa tabela de strings para calcularmos o anagram solver
		for(int i=0; i<maxTilesInRack; i++)
			if(rackTiles[i] != null) charCollection.Add(Rack[i].GetComponent<CTile>().Letter);
		
		//EM PRIMEIRA JOGADA NENHUMA OUTRA PECA ESTA EM CENA
		//ENTAO ENCONTRAR ANAGRAMAS NO RACK E PEGA
		if (board.IsFirstTurn) {
			//Checar se existe blank tile no rack
			if(charCollection.Contains(wordManager.TrieDictionary.Alphabet[0])) {
				// Each blank is removed, then letters 1 onward are tried in its place one at a
				// time. wordCollection is not cleared between letters, so earlier words are added
				// again on each pass.
				while(charCollection.Contains(wordManager.TrieDictionary.Alphabet[0])) /*remove all blank tiles from list*/
					charCollection.Remove(wordManager.TrieDictionary.Alphabet[0]);
				//For cada letra do alphabeto (o symbol de blank tile eh a posicao 0)
				for(int i=1; i<wordManager.TrieDictionary.Alphabet.Length; i++) {
					//add letter to the list
					charCollection.Add(wordManager.TrieDictionary.Alphabet[i]);
					//calc solutions
					wordManager.AnagramSolver(wordCollection, charCollection, 1, subsWordBegin, lastNode);
					//remove the letter
					charCollection.Remove(wordManager.TrieDictionary.Alphabet[i]);
					
					//Cria-se possibleWord struct com a word e coordenadas 0, 0 e score 0 e canBePlaced tambem, pois apenas blankTile eh utilizado
					//Portanto nao mexemos com score
					foreach(string word in wordCollection) {
						possibleWordStruct.Word = word;
						possibleWordStruct.CoordStart = coordinates;
						possibleWordStruct.CoordEnd = coordinates;
						possibleWordStruct.Score = score;
						possibleWordStruct.CanBePlaced = canBePlaced;
						possibleWordList.Add(possibleWordStruct);
					}
				}
			} else {
				wordManager.AnagramSolver(wordCollection, charCollection, 1, subsWordBegin, lastNode);
				foreach(string word in wordCollection) {
					possibleWordStruct.Word = word;
					possibleWordStruct.CoordStart = coordinates;
					possibleWordStruct.CoordEnd = coordinates;
					possibleWordStruct.Score = score;
					possibleWordStruct.CanBePlaced = canBePlaced;
					possibleWordList.Add(possibleWordStruct);
				}
			}
		}else { //SE NAO FOR A PRIMEIRA JOGADA
			bool hasBlankTile = false;
			// With no blank, loop=2 runs the outer loop once. With a blank, every alphabet letter
			// stands in for it.
			int loop = 2; //O char do blank tile corresponde a 0 da lista
			subsWordBegin = String.Empty; 
			ArrayList existingTiles = new ArrayList();
			
			//Pega na lista do board as letras no tabuleiro
			foreach(CTile boardTile in board.Tiles.Keys) {
				// Distinct board letters only, so each letter is solved once; every tile that
				// carries it is matched later.
				if(!existingTiles.Contains(boardTile.Letter))
					existingTiles.Add(boardTile.Letter);
			}
			
			//Trata o blank tile e muda o valor de loop para a quantidade de letras no alphabeto
			//Assim todas as palavadas. Obviamente, garantimos que nao eh repetido no primeiro if
			if(charCollection.Contains(wordManager.TrieDictionary.Alphabet[0])) {
				while(charCollection.Contains(wordManager.TrieDictionary.Alphabet[0]))
					charCollection.Remove(wordManager.TrieDictionary.Alphabet[0]);
				hasBlankTile = true;
				loop = wordManager.TrieDictionary.Alphabet.Length;
			}
			
			//Se loop = 2, entao eh apenas adiciona as letras do tabuleiro
			//Se loop = 32, por exemplo, eh add todas as letras, mas como a gente nao mexe no 0, nao repete o de cima
			for(int i=1; i<loop; i++) {
				if(hasBlankTile)
					charCollection.Add(wordManager.TrieDictionary.Alphabet[i]);
				
				foreach(char tileLetter in existingTiles) {
					charCollection.Add(tileLetter);
					wordCollection = new ArrayList();
					wordManager.AnagramSolver(wordCollection, charCollection, 1, subsWordBegin, lastNode);
					charCollection.Remove(tileLetter);
					string soughtLetter = String.Empty + tileLetter;
					//Cria-se uma structure LetterToWordPair, que associa cada palavra com a letra que sera necessaria para cria-lo
					foreach(string word in wordCollection) {
						// Keeps only words that really use the board letter, since the solver may
						// build words from rack letters alone.
						if(word.Contains(soughtLetter)) {
							wordLetter.Word = word;
							wordLetter.Letter = tileLetter;
							letterCollection.Add(wordLetter);
						}
					}
					subsWordBegin = String.Empty;
				}
				//Aqui eh para remover a letra se ela foi add
				if(hasBlankTile)
					charCollection.Remove(wordManager.TrieDictionary.Alphabet[i]);
			}
			//Pegou a palavra, seu ultimo valor na lita letterCollection cria-se possibleWord Struct para essa palavra
			//associando CTile ja que agora conhecemos a letra
			foreach(LetterToWordPair ltp in letterCollection) {
				// One candidate for every board tile whose letter matches, giving each placement
				// its own crossing point.
				foreach(CTile boardTile in board.Tiles.Keys) {
					if(boardTile.Letter == ltp.Letter) {
						possibleWordStruct.Word = ltp.Word;
						possibleWordStruct.Tile = boardTile;
						possibleWordStruct.CoordStart = coordinates;
						possibleWordStruct.CoordEnd = coordinates;
						possibleWordStruct.Score = score;
						possibleWordStruct.CanBePlaced = canBePlaced;
						possibleWordList.Add(possibleWordStruct);
					}
				}
			}
			letterCollection.Clear();
		}
	}
	
	/// <summary>
	/// New verifies the bot move.
	/// </summary>
	/// <param name="possibleWordStruct">
	/// A <see cref="PossibleWord"/>
	/// </param>
	/// <param name="board">
	/// A <see cref="CBoard"/>
	/// </param>
	/// <returns>
	/// A <see cref="PossibleWord"/>
	/// </returns>
	public PossibleWord NewVerifyBotMove(PossibleWord possibleWordStruct, CBoard board) {
		string word = possibleWordStruct.Word;
		char tileLetter;
		Vector2 coordinates;
		
		//IF first turn -> set coordenadas start, end e ret
		if (board.IsFirstTurn) {
			coordinates.x = 0; coordinates.y = 0;
			Vector2 startBlock = Vector2.zero;
			Vector2 endBlock = Vector2.zero;
			
			startBlock = new Vector2(coordinates.x, coordinates.y);
			endBlock = new Vector2(startBlock.x + (word.Length-1), coordinates.y);
			
			possibleWordStruct.CoordStart = startBlock;
			possibleWordStruct.CoordEnd = endBlock;
			possibleWordStruct.CanBePlaced = true;
			return possibleWordStruct;
		}
		
		//Dada a struct possibleWord eh pego a letra que sera jogada
		tileLetter = possibleWordStruct.Tile.Letter;
		coordinates = possibleWordStruct.Tile.BoardCoordinates;
		
		//Index eh a posicao da tabela de char (string) tal que charArray[index] == letter
		int index = 0;
		Vector2 startBlock_ = Vector2.zero;
		Vector2 endBlock_ = Vector2.zero;
		foreach(char _char in word) {
			if (_char == tileLetter) break;
			index++;
		}

		//Checagem para horizontalidade da palavra
		startBlock_ = new Vector2(coordinates.x - index, coordinates.y);
		endBlock_ = new Vector2(startBlock_.x + (word.Length-1), coordinates.y);
		if(board.CheckWordPlacement(startBlock_, endBlock_, coordinates)) {
			possibleWordStruct.CoordStart = startBlock_;
			possibleWordStruct.CoordEnd = endBlock_;
			possibleWordStruct.CanBePlaced = true;
			return possibleWordStruct;
		}
		
		//Checagem para verticalidade da palavra
		startBlock_ = new Vector2(coordinates.x, coordinates.y + index);
		endBlock_ = new Vector2(coordinates.x, startBlock_.y - (word.Length - 1));
		if(board.CheckWordPlacement(startBlock_, endBlock_, coordinates)) {
			possibleWordStruct.CoordStart = startBlock_;
			possibleWordStruct.CoordEnd = endBlock_;
			possibleWordStruct.CanBePlaced = true;
			return possibleWordStruct;
		}
		
		//Neither worked:
		possibleWordStruct.CanBePlaced = false;
		return possibleWordStruct;
	}
	
	/// <summary>
	/// Gets the value of tile.
	/// </summary>
	/// <param name="letter">
	/// A <see cref="System.Char"/>
	/// </param>
	/// <returns>
	/// A <see cref="System.Int32"/>
	/// </returns>
	public int GetValueOfTileOnRack(char letter) {
		for(int i = 0; i<maxTilesInRack; i++)
			if(rackTiles[i] != null) {
				CTile tile = rackTiles[i].GetComponent<CTile>();
				if(tile.Letter == letter) {
					return tile.Value;
				}
			}		
		
		return 0;
	}
	
	/// <summary>
	/// Calculates the bot score.
	/// </summary>
	/// <param name="a">
	/// A <see cref="PossibleWord"/>
	/// </param>
	/// <param name="board">
	/// A <see cref="CBoard"/>
	/// </param>
	/// <returns>
	/// A <see cref="PossibleWord"/>
	/// </returns>
	public PossibleWord CalculateBotScore(PossibleWord a, CBoard board) {
		string _word = a.Word; 
		float coord_x = a.CoordStart.x;
		float coord_y = a.CoordStart.y;
		int levelMultiplier = 1;
		int wordMult = 1;
		int score = 0;
		int _tileVal = 0;
		Vector2 tempCoord = Vector2.zero;
		
		// Equal x means the word runs vertically, with y falling by one per letter, matching the
		// vertical span NewVerifyBotMove produces.
		if(a.CoordStart.x == a.CoordEnd.x) {/*FIXED HORIZONTAL*/
				tempCoord.x = coord_x;
				foreach(char _char in _word) {
					tempCoord.y = coord_y;
					if(board.ContainsPlacedTileAt(tempCoord)) {
						_tileVal = board.GetTileAt(tempCoord).Value;
						levelMultiplier = 1;
					} else {
						_tileVal = GetValueOfTileOnRack(_char);
						levelMultiplier = board.GetLetterMult(tempCoord);
						wordMult *= board.NewGetWordMult(tempCoord);
					}
					// For example, tiles worth 1, 3 and 2 on a double-letter cell give 1+3+4=8;
					// with one triple-word cell among the new tiles the score becomes 24.
					score += (_tileVal * levelMultiplier);
					coord_y -= 1;
				}
		}else {/*FIXED VERTICAL*/
			tempCoord.y = coord_y;
			foreach(char _char in _word) {
				tempCoord.x = coord_x;
				
				if (board.ContainsPlacedTileAt(tempCoord)) {
					_tileVal = board.GetTileAt(tempCoord).Value;
					levelMultiplier = 1;
				} else {
					_tileVal = GetValueOfTileOnRack(_char);
					levelMultiplier = board.GetLetterMult(tempCoord);
					wordMult *= board.NewGetWordMult(tempCoord);
				}
				
				score += (_tileVal * levelMultiplier);
				coord_x += 1;
			}
		}
		score *= wordMult;
		a.Score = score;
		
		return a;
	}
	
	/// <summary>
	/// Sets the bot player tiles on board.
	/// </summary>
	/// <param name="selectedWord">
	/// A <see cref="PossibleWord"/>
	/// </param>
	/// <param name="board">
	/// A <see cref="CBoard"/>
	/// </param>
	/// <param name="placedTiles">
	/// A <see cref="CTile[]"/>
	/// </param>
	/// <returns>
	/// A <see cref="System.Boolean"/>
	/// </returns>
	public bool BotSetTilesOnBoard(PossibleWord selectedWord, CBoard board, CTile[] placedTiles) {
		string word = selectedWord.Word;
		Vector2 coordinates = selectedWord.CoordStart;
		float coord_x = selectedWord.CoordStart.x;
		float coord_y = selectedWord.CoordStart.y;
		
		if(selectedWord.CoordStart.x == selectedWord.CoordEnd.x) {
			foreach(char _char in word) {
				// The check is made on coordinates before they advance, so the first cell is the
				// start cell.
				if(!board.ContainsPlacedTileAt(coordinates)) {
					board.SetTileOnBoard(GetTileOfLetter(_char), coordinates, placedTiles, this);
				}
				coord_y -= 1;
				coordinates.y = coord_y;
			}
		} else {
			foreach(char _char in word) {
				if(!board.ContainsPlacedTileAt(coordinates)) {
					board.SetTileOnBoard(GetTileOfLetter(_char), coordinates, placedTiles, this);
				}
				coord_x += 1;
				coordinates.x = coord_x;
			}
		}
		return true;
	}
	
	/// <summary>
	/// News the move bot player.
	/// </summary>
	/// <param name="wordManager">
	/// A <see cref="WordManager"/>
	/// </param>
	/// <param name="board">
	/// A <see cref="CBoard"/>
	/// </param>
	/// <param name="bag">
	/// A <see cref="CTileBag"/>
	/// </param>
	/// <param name="placedTiles">
	/// A <see cref="CTile[]"/>
	/// </param>
	/// <param name="player">
	/// A <see cref="CPlayer"/>
	/// </param>
	public void NewMoveBotPlayer(WordManager wordManager, CBoard board, CTileBag bag, CTile[] placedTiles, CPlayer player) {
		ArrayList allPossibleWordList = new ArrayList();
		ArrayList validWordList = new ArrayList();
		ArrayList priorityWordList = new ArrayList();
		ArrayList bestCategoryWordList = new ArrayList();
		
		BuildWordList(wordManager, board, allPossibleWordList);

		//Faz o blocking das palavras invalidas
		foreach (PossibleWord word in allPossibleWordList) {
			PossibleWord tempWord = NewVerifyBotMove(word, board);
			if(tempWord.CanBePlaced)
				validWordList.Add(tempWord);
		}
		
		allPossibleWordList.Clear();
		
		//Calcula o score de todas validas
		foreach(PossibleWord word in validWordList) {
			PossibleWord tempWord = CalculateBotScore(word, board);
			priorityWordList.Add(tempWord);
		}
		
		validWordList.Clear();
		
		int maxValue = 0;
		// Seeds the minimum above any expected score. maxValue stays 0 when no word fits.
		int minValue = 10000;
		
		//Determina o max de todos scores e o menor
		foreach(PossibleWord test in priorityWordList) {
			if(maxValue < test.Score)
				maxValue = test.Score;
			if(minValue > test.Score)
				minValue = test.Score;
		}

		if(GameConfig.botLevel == 2) {
			foreach(PossibleWord test in priorityWordList) {
				if(test.Score == maxValue) {
					bestCategoryWordList.Add(test);
					break;
				}
					
			}
		}else if(GameConfig.botLevel == 1) {
			foreach(PossibleWord test in priorityWordList) {
				if(test.Score < 20 && test.Score > 10) {
					bestCategoryWordList.Add(test);        
					break;
				}
			}
		} else {
			foreach(PossibleWord test in priorityWordList) {
				if(test.Score <= 10) {
					bestCategoryWordList.Add(test);
					break;
				}
			}
		}
		priorityWordList.Clear();
		botMoved = false;
		//Checar se o bot esta preso. Se estiver, faz as trocas de pecas.
		if(bestCategoryWordList.Count == 0) {
			// With no word to play, up to a full rack is exchanged, or the turn is passed if the
			// bag is empty.
			ExchangeBotPlayerTiles(bag, maxTilesInRack, player);
		}else {
			PossibleWord selectedWord = (PossibleWord)bestCategoryWordList[0];
	
			botMoved = BotSetTilesOnBoard(selectedWord, board, placedTiles);
	
			if(botMoved) {
				iTurnsSkipped = 0; /*RESETA A QUANTIDADE DE PASSADAS*/
				// Tiles set through the board are moved to their board cells at once, since the
				// bot never drags them.
				PlaceBotPlayerTiles();
				botMoved = true;
			}
		}
	}

	/// <summary>
	/// The sort table.
	/// </summary>
	public SortTile[] sortTable;
	
	public struct SortTile {
	    public int Key;
	    public Vector3 Coordenadas;
	    public int RackIndex;
	};
}
