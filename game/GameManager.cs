/*
 * Runs a turn-based word game with tiles, a board and a rack for each player. Start waits for the
 * dictionary to load, builds the tile bag and the players, restores a saved game if asked, then
 * starts the turn cycle. Each frame, Update acts on one of three flags: placing a word, exchanging
 * tiles, or choosing letters for wildcards. OnGUI draws buttons that call the same actions as the
 * keys. A word goes through ConfirmWildCards, which may pause for letter choices, then
 * CheckPlacedTiles. EndTurn commits the tiles, refills the rack, checks for game end and hands
 * over to BeginNewTurn, which saves the state and either moves the bot or lets the human place
 * tiles.
 */
using System;
using System.Collections;
using UnityEngine;

public class GameManager : MonoBehaviour
{
	/// <summary>
	/// Seconds the game waits after a whole rack has been exchanged before the turn ends on its
	/// own; copied into exchangeTimeLeft when an exchange starts.
	/// </summary>
	public float exchangeWaitTime = 3.0f;
	private float exchangeTimeLeft;
	/// <summary>
	/// Delay in seconds before a turn starts, used by BeginNewTurn and before LoadGameState reads
	/// the saved data.
	/// </summary>
	public float beginTurnWaitTime = 0.5f;
	public WordManager wordManager;
	private bool bGameStarted = false;
	private bool bGameEnded = false;
	public GameObject gameBag = null;
	private CTileBag tileBag = null;
	public GameObject gameBoard = null;
	private CBoard board = null;
	/// <summary>
	/// Set back to zero at every EndTurn.
	/// </summary>
	public static int iBusquedasEnDiccionario;
	public CPlayer[] players;
	/// <summary>
	/// The three flags below choose which branch of Update runs; ConfirmWildCards,
	/// CheckPlacedTiles, RestartPlacingWord, ExchangePlayerState and EndTurn switch between them.
	/// </summary>
	private bool isCntPlayerPlacingWord;
	private bool isCntPlayerExchanging;
	private bool isConfirmingWildCards;
	private int cntPlayerIndex;
	/// <summary>
	/// Tiles the current player has put on the board this turn, packed from index 0 up to
	/// TilesPlacedCount. It is sized one slot larger than a rack so that the shift in
	/// ReturnTileToRack can read placedTiles[j + 1] for the last placed tile.
	/// </summary>
	private CTile[] placedTiles;
	public int turnCount;
	private Ray ray;
	private RaycastHit hit;
	public bool suppressPlayerLogs = true;
	public bool assistedGameMove = true;
	/// <summary>
	/// Passed to the tile bag in CreateGameSet.
	/// </summary>
	public float tileTranslationCoefficient = 5.0f;
	/// <summary>
	/// Distance passed to MoveRackTo when racks are placed or hidden.
	/// </summary>
	public float rackDistanceFromCenter = 12.0f;
	public Color tileColor = Color.green;
	public GUIStyle styleLeftScore;
	public GUIStyle styleRightScore;
	public GUIStyle styleLeftScoreGrey;
	public GUIStyle styleRightScoreGrey;
	public GUISkin skinRest;
	public GUISkin skinTop;
	public GUISkin skinMiddle;
	public GUISkin skinBottom;
	public AudioClip newGameClip; 
	public AudioClip placedTileClip;
	public AudioClip returnTileToRackClip;
	public AudioClip returnAllTilesToRackClip;
	public AudioClip skipTurnClip;
	public AudioClip exchangeTilesClip;
	public AudioClip verifiedWordClip;
	public AudioClip grabTileClip;
	/// <summary>
	/// Shown while a bot player computes its move.
	/// </summary>
	public static String pleasewait;
	private float maxwidth;
	private float maxheight;
	private bool isMobile;
    /// <summary>
    /// The GameOver textures.
    /// </summary>
	public Texture2D[] gameOverTex;
    /// <summary>
    /// The current winner.
    /// </summary>
    private int winner;
    /// <summary>
    /// The number of the current language.
    /// </summary>
    public static int langnumber;
    /// <summary>
    /// The Wildcards.
    /// </summary>
	public static CTile WildCard1 = null;
	public static CTile WildCard2 = null;
	public static CTile WildCardTemp = null;
    /// <summary>
    /// The number of wildcards placed on the board.
    /// </summary>
	public static int wildCardsToConvert = 0;
    /// <summary>
    /// The number of wildcards still to convert.
    /// </summary>
	public static int wcRemaining = 0; //WC REMAINING
	/// <summary>
	/// Letter taken from LetterSelector for the wildcard being converted; empty means no choice has
	/// been made yet.
	/// </summary>
	public static String wildcardChar = String.Empty;

	private IEnumerator Start()
	{
		if (Application.platform == RuntimePlatform.Android ||
		    Application.platform == RuntimePlatform.IPhonePlayer)
			isMobile = true;

		// The flag is cleared before loading starts, so the waits below block until ReadDictionary
		// sets it again.
		WordManager.dictdone = false;

		if (newGameClip)
			AudioSource.PlayClipAtPoint(newGameClip, Camera.main.transform.position, GameConfig.soundsVolume);

		wordManager = new WordManager();
		tileBag = gameBag.GetComponent<CTileBag>();
		board = gameBoard.GetComponent<CBoard>();
		// One extra slot beyond the rack size; see placedTiles.
		placedTiles = new CTile[GameConfig.maxTilesInRack + 1];

		isCntPlayerPlacingWord = false;
		isCntPlayerExchanging = false;
		isConfirmingWildCards = false;
		cntPlayerIndex = 0;
		turnCount = 0;

		// Tiles cannot be created until the alphabet comes from the dictionary, so players are
		// created only after the wait loop ends.
		StartCoroutine(CreateGameSet(GameConfig.lang));
		while (!WordManager.dictdone)
			yield return null;

		CreatePlayers(GameConfig.iPlayers, GameConfig.isBotPlayer, GameConfig.maxTilesInRack);

		// A saved game's racks and board are filled in by LoadGameState. CreatePlayers skips the
		// draw from the bag in that case. The turn begins once the saved player is known.
		if (GameConfig.loadGame == true)
			yield return StartCoroutine(LoadGameState(GameConfig.CurrentGameState));

		// LoadGameState has already set cntPlayerIndex when a game is resumed, so the saved player
		// moves first.
		StartCoroutine(BeginNewTurn(players[cntPlayerIndex]));
		players[cntPlayerIndex].DraggedTileObj = null;
	}

	private void Update()
	{
		// Placing mode: a left click picks up any tile hit within 10 units, and a right click
		// sends a tile placed this turn straight back to the rack.
		if (isCntPlayerPlacingWord)
		{
			if (Input.GetMouseButtonDown(0) ||
				Input.GetMouseButtonDown(1))
			{
				ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				if (Physics.Raycast(ray, out hit, 10.0f))
				{
					GameObject hitTileObj = hit.collider.gameObject;
					CTile hitTile = hitTileObj.GetComponent<CTile>();
					if (Input.GetMouseButtonDown(0))
					{
						players[cntPlayerIndex].DraggedTileObj = hitTileObj;
						board.RemoveTempTile(hitTile);
                        if (grabTileClip)
                        {
							GetComponent<AudioSource>().clip = grabTileClip;
                            GetComponent<AudioSource>().volume = GameConfig.soundsVolume;
							GetComponent<AudioSource>().pitch = UnityEngine.Random.Range(0.8f, 1.2f);
							GetComponent<AudioSource>().Play();
                        }
					}
					if (Input.GetMouseButtonDown(1) &&
						hitTile.IsActiveToMove)
					{
						board.RemoveTempTile(hitTile);
						players[cntPlayerIndex].DraggedTileObj = hitTileObj;
						ReturnTileToRack(players[cntPlayerIndex],
							null,
							true);
					}
				}
			}
			// While a tile is dragged, the rack rearranges around it, and releasing the button
			// decides where the tile ends up.
			if (players[cntPlayerIndex].DraggedTileObj != null)
			{
				GameObject draggedTileObj = players[cntPlayerIndex].DraggedTileObj;
				if (Input.GetMouseButton(0) &&
					Helpers.Coordinates.IsTileInRack(draggedTileObj.transform.position))
					players[cntPlayerIndex].ArrangeRack();
				if (Input.GetMouseButtonUp(0))
				{
					// Released over the rack: the tile goes back without a sound. Released off the
					// board: it goes back with a sound. Released on an occupied square: it goes
					// back with a message. Otherwise it is placed.
					if (Helpers.Coordinates.IsTileInRack(draggedTileObj.transform.position))
					{
						ReturnTileToRack(players[cntPlayerIndex],
							null,
							false);
					}
					else
					{
						if (!Helpers.Coordinates.IsTileInBoard(draggedTileObj.transform.position))
						{
							ReturnTileToRack(players[cntPlayerIndex],
								null,
								true);
						}
						else
						{
							if (board.ContainsTileAt(draggedTileObj.GetComponent<CTile>().BoardCoordinates))
							{
								ReturnTileToRack(players[cntPlayerIndex],
									GameConfig.PlaceAlreadyFilledMsg,
									true);
							}
							else
							{
								if (placedTileClip)
								{
									GetComponent<AudioSource>().clip = placedTileClip;
									GetComponent<AudioSource>().volume = GameConfig.soundsVolume;
									GetComponent<AudioSource>().pitch = UnityEngine.Random.Range(0.8f, 1.2f);
									GetComponent<AudioSource>().Play();
								}
								board.SetTileOnBoard(draggedTileObj,
									draggedTileObj.GetComponent<CTile>().BoardCoordinates,
									placedTiles,
									players[cntPlayerIndex]);

								players[cntPlayerIndex].DraggedTileObj = null;
							}
						}
					}
				}
			}
			// Keys mirror the OnGUI buttons: Return confirms the word, X exchanges tiles, P
			// passes, Escape or R recalls the tiles, and S shuffles, but only when no tile is
			// placed.
			if (Input.GetKeyUp(KeyCode.Return))
				if (players[cntPlayerIndex].TilesPlacedCount > 0)
					ConfirmWildCards (players[cntPlayerIndex], wordManager);
			if (Input.GetKeyUp(KeyCode.X))
				ExchangePlayerState(players[cntPlayerIndex]);
			if (Input.GetKeyUp(KeyCode.P))
				SkipPlayerTurn(players[cntPlayerIndex]);
			if (Input.GetKeyUp(KeyCode.Escape))
				RestartPlacingWord(players[cntPlayerIndex],
					null);
			if (Input.GetKeyUp(KeyCode.R))
			{
				RestartPlacingWord(players[cntPlayerIndex],
					null);
				players[cntPlayerIndex].ReturnAllTilesToRack(true);
			}
			if (Input.GetKeyUp(KeyCode.S))
				if (players[cntPlayerIndex].TilesPlacedCount == 0)
					players[cntPlayerIndex].ShuffleTilesOnRack();
		}

		// Exchange mode: each frame handles clicks on rack tiles, and Return ends the turn at any
		// point.
		if (isCntPlayerExchanging)
		{
			ExchangePlayerTiles(players[cntPlayerIndex]);
			if (Input.GetKeyUp(KeyCode.Return))
				EndTurn(players[cntPlayerIndex]);
		}

		// Wildcard mode: the letter selector stays open until one letter has been chosen for each
		// wildcard counted in wcRemaining.
		if (isConfirmingWildCards) {
			LetterSelector.showSelector = true;
		
			wildcardChar = LetterSelector.letterSelected;

			if (wildcardChar != String.Empty && wcRemaining > 0) {
				// With two wildcards, the first gets the letter and white text. The references are
				// then swapped, so WildCard1 points at the second tile and is highlighted, while
				// WildCard2 keeps the first. For placed blanks A and B, choosing E makes A an E;
				// afterwards WildCard1 is B and WildCard2 is A. Keeping both references lets
				// initWildCardConversion turn both back to blanks if the word is rejected.
				if (wcRemaining == 2) {
					GameObject objLetter = WildCard1.transform.FindChild("letter").gameObject;
					objLetter.GetComponent<Renderer> ().material.color = tileBag.whiteTileTextColor;
					WildCard1.ChangeLetter (wildcardChar [0]);
		
					WildCardTemp = WildCard1;
					WildCard1 = WildCard2;
					WildCard2 = WildCardTemp;
					WildCardTemp = null;

					objLetter = WildCard1.transform.FindChild("letter").gameObject;
					objLetter.GetComponent<Renderer> ().material.color = tileBag.confirmWildCardColor;
		
					wcRemaining --;
					wildcardChar = String.Empty;
					LetterSelector.letterSelected = String.Empty;
				} else if (wcRemaining == 1) {
					WildCard1.ChangeLetter (wildcardChar [0]);
					GameObject objLetter = WildCard1.transform.FindChild("letter").gameObject;
					objLetter.GetComponent<Renderer> ().material.color = tileBag.whiteTileTextColor;
		
					wcRemaining --;
					wildcardChar = String.Empty;
					LetterSelector.letterSelected = String.Empty;
				}
				LetterSelector.showSelector = false;
			}

			// With every wildcard lettered, placing mode comes back and the word is judged with
			// its chosen letters.
			if (wcRemaining == 0) {
				LetterSelector.showSelector = false;
				isConfirmingWildCards = false;
				isCntPlayerPlacingWord = true;
				CheckPlacedTiles (players[cntPlayerIndex]);
			}
		}
	}

	/// <summary>
	/// Finds placed tiles whose letter equals the first letter of the dictionary alphabet, which
	/// this game treats as a blank. The first one found is highlighted as WildCard1 and any later
	/// one becomes WildCard2. If any are found, Update switches to wildcard mode and the check
	/// waits there; otherwise the word is judged at once.
	/// </summary>
	private void ConfirmWildCards(CPlayer player, WordManager wordManager) {
		//WC VERIFICATION
		for (int placedTilesCount = 0; placedTilesCount < players[cntPlayerIndex].TilesPlacedCount; placedTilesCount++) {
			if (placedTiles [placedTilesCount].Letter == wordManager.TrieDictionary.Alphabet [0]) {
				if (WildCard1 == null) {
					WildCard1 = placedTiles [placedTilesCount];
					wildCardsToConvert = 1;
					GameObject objLetter = WildCard1.transform.FindChild("letter").gameObject;
					objLetter.GetComponent<Renderer> ().material.color = tileBag.confirmWildCardColor;
				} else {
					WildCard2 = placedTiles [placedTilesCount];
					wildCardsToConvert = 2;
				}
			}
		}
		
		//WC CONVERSION
		if (wildCardsToConvert > 0) {
			wcRemaining = wildCardsToConvert;
			isConfirmingWildCards = true;
			isCntPlayerPlacingWord = false;
		} else {
			CheckPlacedTiles (players[cntPlayerIndex]);
		}
	}

	//WC VERIFICATION
	private void initWildCardConversion() {
		wildCardsToConvert = 0;
		if (WildCard1 != null) {
			WildCard1.ChangeLetter(GameConfig.cBlankTile);
			WildCard1 = null;
			if (WildCard2 != null) {
				WildCard2.ChangeLetter(GameConfig.cBlankTile);
				WildCard2 = null;
			}
		}
	}

	private void OnGUI()
	{
		// On narrow screens and on mobile, the GUI is scaled by Screen.width / widthLimit and laid
		// out in a virtual space widthLimit wide, with the height keeping the screen's aspect
		// ratio. For example, a limit of 1000 on a 500 by 800 screen gives a scale of 0.5 and a
		// layout area of 1000 by 1600.
		if (Screen.width < GUISettingss.widthLimit || isMobile == true)
		{
			GUI.matrix = Matrix4x4.TRS(Vector3.zero,
				Quaternion.AngleAxis(0, new Vector3(0, 1, 0)),
				new Vector3(1f * Screen.width / GUISettingss.widthLimit, 1f * Screen.width / GUISettingss.widthLimit, 1));
			maxwidth = GUISettingss.widthLimit;
			maxheight = (GUISettingss.widthLimit * Screen.height / Screen.width);
		}
		else
		{
			maxwidth = Screen.width;
			maxheight = Screen.height;
		}
		GUI.skin = skinRest;
		if (bGameStarted && GameConfig.showControls)
		{
			// Buttons stack from the vertical centre at 60-pixel steps. The bottom slot offers
			// Recall when tiles are placed and Shuffle when none are.
			if (isCntPlayerPlacingWord)
			{
				GUI.skin = skinTop;
				if (GUI.Button(new Rect(maxwidth - 210, maxheight / 2 - 150.0f, 200.0f, 60.0f), GameConfig.EnterWordStr))
				{
					if (players[cntPlayerIndex].TilesPlacedCount > 0)
						ConfirmWildCards (players[cntPlayerIndex], wordManager);
				}
				GUI.skin = skinMiddle;
				if (GUI.Button(new Rect(maxwidth - 210, maxheight / 2 - 90, 200.0f, 60.0f), GameConfig.ExchangeTilesStr))
				{
					MessageDisplayer.DisplayMessage(GameConfig.SelectTilesToChangeMsg);
					ExchangePlayerState(players[cntPlayerIndex]);
				}
				GUI.skin = skinMiddle;
				if (GUI.Button(new Rect(maxwidth - 210, maxheight / 2 - 30, 200.0f, 60.0f), GameConfig.SkipTurnStr))
				{
					MessageDisplayer.DisplayMessage(GameConfig.PlayerPassMsg);
					SkipPlayerTurn(players[cntPlayerIndex]);
				}
				GUI.skin = skinBottom;
				if (players[cntPlayerIndex].TilesPlacedCount > 0)
				{
					if (GUI.Button(new Rect(maxwidth - 210, maxheight / 2 + 30, 200.0f, 60.0f), GameConfig.RecallMsg))
					{
						RestartPlacingWord(players[cntPlayerIndex],
							null);
						players[cntPlayerIndex].ReturnAllTilesToRack(true);
					}
				}
				else
				{
					GUI.skin = skinBottom;
					if (GUI.Button(new Rect(maxwidth - 210, maxheight / 2 + 30, 200.0f, 60.0f), GameConfig.ShuffleMsg))
						players[cntPlayerIndex].ShuffleTilesOnRack();
				}
			}
			if (isCntPlayerExchanging && GUI.Button(new Rect(maxwidth - 170, maxheight / 2 - 30, 160.0f, 60.0f), GameConfig.EndTurnStr))
			{
				MessageDisplayer.DisplayMessage(GameConfig.TilesChangedMsg);
				EndTurn(players[cntPlayerIndex]);
			}
		}
		if (bGameEnded)
		{
			GUI.skin = skinMiddle;
            // gameOverTex is indexed by langnumber, and winner is 1-based, so the name comes from
            // tnames[winner - 1].
            GUI.Box(new Rect(maxwidth / 2 - 256, maxheight / 2 - 256, 512.0f, 512.0f), gameOverTex[langnumber], string.Empty);
            GUI.Label(new Rect(maxwidth * 0.5f - 200, maxheight * 0.5f, 400.0f, 200.0f), GameConfig.tnames [winner - 1] + GameConfig.WinsMsg);
		}
		if (bGameStarted || bGameEnded)
		{
			// Scores are drawn in pairs: even-indexed players on the left and odd-indexed ones on
			// the right of the same row, since i is advanced inside the loop. With four players,
			// players 0 and 1 sit at maxheight - 35 and players 2 and 3 sit 30 pixels higher. The
			// current player uses the coloured style and the others use the grey one.
			for (int i = 0; i < GameConfig.iPlayers; i++)
			{
				String strPlayer = GameConfig.tnames [i] + ": " + players[i].Score;
				if (i == cntPlayerIndex)
					GUI.Label(new Rect(20.0f, maxheight - 35.0f - 15 * i, 180.0f, 40.0f), strPlayer, styleLeftScore);
				else
					GUI.Label(new Rect(20.0f, maxheight - 35.0f - 15 * i, 180.0f, 40.0f), strPlayer, styleLeftScoreGrey);
				if (i + 1 < GameConfig.iPlayers)
				{
					i++;
					strPlayer = GameConfig.tnames [i] + ": " + players[i].Score;
					if (i == cntPlayerIndex)
						GUI.Label(new Rect(maxwidth - 200, maxheight - 35.0f - 15 * (i-1), 180.0f, 40.0f), strPlayer, styleRightScore);
					else
						GUI.Label(new Rect(maxwidth - 200, maxheight - 35.0f - 15 * (i-1), 180.0f, 40.0f), strPlayer, styleRightScoreGrey);
				}
			}
		}
	}

	/// <summary>
	/// Starts reading the dictionary for the given language and polls the static dictdone flag.
	/// Only then does it build the tiles from the dictionary's alphabet and shuffle the bag.
	/// </summary>
	public IEnumerator CreateGameSet(String language_set)
	{
		wordManager = new WordManager();
		StartCoroutine(wordManager.ReadDictionary(language_set));
		while (!WordManager.dictdone)
			yield return null;
		tileBag.CreateSet(wordManager.TrieDictionary.Alphabet);
		tileBag.SetTilesTranslationCoefficient(tileTranslationCoefficient);
		tileBag.RandomizeTiles();
	}

	/// <summary>
	/// Creates one child object per player under the scene root object named Players, each with a
	/// rack of maxTilesInRack slots. When a saved game is loaded, racks stay empty here and
	/// LoadGameState fills them. Only the second player (index 1) can be made a bot.
	/// </summary>
	public void CreatePlayers(int playerCount, bool setBotPlayer, int maxTilesInRack)
	{
		bGameStarted = true;
		players = new CPlayer[playerCount];
		for (int i = 0; i < playerCount; i++)
		{
			GameObject newObj = new GameObject("Player" + (i + 1));
			newObj.AddComponent<CPlayer>();
			newObj.transform.parent = transform.Find("/Players");
			players[i] = newObj.GetComponent<CPlayer>();
			players[i].CreatePlayerRack(maxTilesInRack);
			// Each drawn tile records its rack position and slot index so it can later be returned
			// to that slot.
			if (!GameConfig.loadGame)
				for (int j = 0; j < maxTilesInRack; j++)
				{
					players[i].Rack[j] = gameBag.GetComponent<CTileBag>().GetTileFromBag();
					players[i].Rack[j].transform.position = Helpers.Coordinates.GetPosOnRack(j);
					players[i].Rack[j].GetComponent<CTile>().PosOnRack = players[i].Rack[j].transform.position;
					players[i].Rack[j].GetComponent<CTile>().RackIndex = j;
				}
			players[i].MoveRackTo(rackDistanceFromCenter, false);
			if (i == 1 && setBotPlayer)
				players[i].IsBotPlayer = true;

			players[i].LogSuppressor = suppressPlayerLogs;
		}
	}
	
	/// <summary>
	/// Leaves placing and exchanging mode, then lets the board judge placedTiles. Result 0 accepts
	/// the word and ends the turn. Results 1 to 6 recall every tile with a matching message. Any
	/// other value does nothing further.
	/// </summary>
	private void CheckPlacedTiles(CPlayer player)
	{
		isCntPlayerExchanging = false;
		isCntPlayerPlacingWord = false;
		int result = board.PlacedTilesCase(placedTiles, player, wordManager);
		switch (result)
		{
			case 0:
			{
				if (verifiedWordClip)
					AudioSource.PlayClipAtPoint(verifiedWordClip, Camera.main.transform.position, GameConfig.soundsVolume);
				EndTurn(player);
				break;
			}
			case 1:
			{
				RestartPlacingWord(player, GameConfig.TilesNotAlignedMsg);
				break;
			}
			case 2:
			{
				RestartPlacingWord(player, GameConfig.MissTileMsg);
				break;
			}
			case 3:
			{
				RestartPlacingWord(player, GameConfig.WordUnderStarMsg);
				break;
			}
			case 4:
			{
				RestartPlacingWord(player, GameConfig.WordBuildingMsg);
				// For a bot, result 4 sends it back to search for another move, which can re-enter
				// CheckPlacedTiles through MoveBotPlayer.
				if (player.IsBotPlayer)
				{
					MessageDisplayer.DisplayMessage(pleasewait);
					MoveBotPlayer(player);
				}
				break;
			}
			case 5:
			{
				RestartPlacingWord(player, GameConfig.MultipleWordsMsg);
				break;
			}
			case 6:
			{
				RestartPlacingWord(player, GameConfig.WordNotFoundMsg);
				break;
			}
			default:
				break;
		}
	}

	/// <summary>
	/// The bot fills placedTiles through NewMoveBotPlayer. If it found a move, the move is judged
	/// like a human's; otherwise its turn ends without placing tiles.
	/// </summary>
	private void MoveBotPlayer(CPlayer player)
	{
		player.NewMoveBotPlayer(wordManager, board, tileBag, placedTiles, player);
		if (player.BotPlayerMoved)
			CheckPlacedTiles(player);
		else
			EndTurn(player);
	}
    
	/// <summary>
	/// Requires player.DraggedTileObj to be set. If the tile was placed this turn, it is taken out
	/// of placedTiles and the later entries shift left. For example, returning B from [A, B, C]
	/// with a count of 3 gives [A, C, null, null] and a count of 2. The tile can then be dragged
	/// again but no longer counts as moved.
	/// </summary>
	public void ReturnTileToRack(CPlayer player, String message, bool playAudioClip)
	{
		if (returnTileToRackClip && playAudioClip)
			AudioSource.PlayClipAtPoint(returnTileToRackClip, Camera.main.transform.position, GameConfig.soundsVolume);
		if (message != null)
			MessageDisplayer.DisplayMessage(message);
		CTile draggedTile = player.DraggedTileObj.GetComponent<CTile>();
		player.DraggedTileObj.GetComponent<CTile>().ReturnToRack();
		player.DraggedTileObj = null;
		int i = 0;
		if (draggedTile.IsActiveToMove)
		{
			for (int j = 0; j < player.TilesPlacedCount; j++)
				if (placedTiles[j] == draggedTile)
				{
					placedTiles[j] = null;
					i = j;
				}
			for (int j = i; j < player.TilesPlacedCount; j++)
				placedTiles[j] = placedTiles[j + 1];
			placedTiles[player.TilesPlacedCount] = null;
			player.TilesPlacedCount--;
			draggedTile.IsActiveToDrag = true;
			draggedTile.IsActiveToMove = false;
		}
	}
	
	/// <summary>
	/// Undoes the whole attempt: wildcards become blanks again, every tile returns to the rack,
	/// temporary board tiles are cleared, and placing mode resumes. Exchange, pass and each
	/// rejected word all go through here.
	/// </summary>
	private void RestartPlacingWord(CPlayer player, String message)
	{
		initWildCardConversion();
		if (returnAllTilesToRackClip)
			AudioSource.PlayClipAtPoint(returnAllTilesToRackClip, Camera.main.transform.position, GameConfig.soundsVolume);
		if (message != null)
			MessageDisplayer.DisplayMessage(message);
		player.ReturnAllTilesToRack(true);
		// This runs before TilesPlacedCount is reset below, because it uses the count to know how
		// many slots to clear.
		for (int i = 0; i < player.TilesPlacedCount; i++)
			placedTiles[i] = null;
		board.ClearTempTiles();
		player.TilesPlacedCount = 0;
		player.SetTilesToDrag(true);
		// Every tile is back on the rack, so none of them counts as placed this turn.
		player.SetTilesToMove(false);
		isCntPlayerPlacingWord = true;
	}
	
	/// <summary>
	/// Each left-button release on an exchangeable rack tile swaps it for a tile drawn from the bag
	/// at the same rack index. Once maxTilesInRack tiles have been swapped, clicks are ignored.
	/// </summary>
	private void ExchangePlayerTiles(CPlayer player)
	{
		if (Input.GetMouseButtonUp(0) &&
			players[cntPlayerIndex].TilesExchangedCount < GameConfig.maxTilesInRack)
		{
			ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			if (Physics.Raycast(ray, out hit, 10.0f))
			{
				GameObject hitTileObj = hit.collider.gameObject;
				// The click does nothing unless the hit tile can be exchanged.
				if (hitTileObj.GetComponent<CTile>().IsActiveToExchange)
				{
					player.ExchangeTile(tileBag.GetTileFromBag(),
						hitTileObj.GetComponent<CTile>().RackIndex);
					players[cntPlayerIndex].TilesExchangedCount++;
				}
				if (player.TilesExchangedCount == GameConfig.maxTilesInRack)
					MessageDisplayer.DisplayMessage(GameConfig.AllTilesExchangedMsg);
			}
		}
		// Once the whole rack is exchanged, the exchangeWaitTime this exchange began with counts
		// down by frame time and the turn ends when it reaches zero.
		if (players[cntPlayerIndex].TilesExchangedCount == GameConfig.maxTilesInRack)
		{
			exchangeTimeLeft -= Time.deltaTime;
			if (exchangeTimeLeft <= 0.0f)
				EndTurn(player);
		}
	}
	
	/// <summary>
	/// Adds up TurnsSkipped over all players and returns true when the total is at least the number
	/// of players. With two players who each passed (1 + 1 &gt;= 2), it returns true.
	/// </summary>
	private bool PlayersSkippedTwice()
	{
		int counter = 0, players_counter = 0;
		foreach (CPlayer player in players)
		{
			counter += player.TurnsSkipped;
			players_counter++;
		}
		if (counter >= players_counter)
			return true;
		return false;
	}
	
	private void HidePlayersRack(float distance)
	{
		foreach (CPlayer player in players)
			player.MoveRackTo(distance, true);
	}
	
	/// <summary>
	/// Reads a saved game split on GameConfig.splitChar. The fields are the turn count and current
	/// player index, then for each player the score, the turns skipped, the tile count and one
	/// letter per tile, then the board tile count followed by four fields per tile. Fields must be
	/// in this exact order, and Convert throws on a field that is not a number.
	/// </summary>
	private IEnumerator LoadGameState(String loadState)
	{
		yield return new WaitForSeconds(beginTurnWaitTime);
		String[] data = loadState.Split(GameConfig.splitChar);
		int m_i = 0;
		turnCount = Convert.ToInt16(data[m_i]);
		m_i++;
		cntPlayerIndex = Convert.ToInt16(data[m_i]);
		m_i++;
		int tilesCount = 0;
		foreach (CPlayer pl in players)
		{
			pl.Score = Convert.ToInt16(data[m_i]);
			m_i++;
			pl.TurnsSkipped = Convert.ToInt16(data[m_i]);
			m_i++;
			tilesCount = Convert.ToInt16(data[m_i]);
			m_i++;
			// The rack is emptied first so slots beyond the saved tile count stay null.
			for (int i = 0; i < GameConfig.maxTilesInRack; i++)
				pl.Rack[i] = null;
			for (int i = 0; i < tilesCount; i++)
			{
				pl.Rack[i] = tileBag.GetTileOfLetter(Convert.ToChar(data[m_i]));
				m_i++;
				pl.Rack[i].transform.position = Helpers.Coordinates.GetPosOnRack(i);
				pl.Rack[i].GetComponent<CTile>().PosOnRack = pl.Rack[i].transform.position;
				pl.Rack[i].GetComponent<CTile>().RackIndex = i;
			}
		}
		HidePlayersRack(rackDistanceFromCenter);
		tilesCount = Convert.ToInt16(data[m_i]);
		m_i++;
		// Each board tile has a letter, a flag, and x and y. A flag of 0 marks a blank played as
		// that letter, so a blank tile is taken and relabelled; other flags take a tile of the
		// letter itself.
		for (int i = 0; i < tilesCount; i++)
		{
			char letter = Convert.ToChar(data[m_i]);
			GameObject tileObj;
			//WC VERIFICATION
			if (Convert.ToInt16(data[m_i + 1]) == 0)
			{
				tileObj = tileBag.GetTileOfLetter(GameConfig.cBlankTile);
				tileObj.GetComponent<CTile>().ChangeLetter(letter);
			}
			else
				tileObj = tileBag.GetTileOfLetter(letter);
			Vector2 boardCoord = new Vector2(Convert.ToInt16(data[m_i + 2]),
				Convert.ToInt16(data[m_i + 3]));
			tileObj.transform.position = Helpers.Coordinates.BoardCoordToPos(boardCoord);
			tileObj.GetComponent<CTile>().BoardCoordinates = boardCoord;
			board.AddTile(tileObj.GetComponent<CTile>());
			m_i += 4;
		}
		// A tile at the board origin means a word has already been played, so the first-turn rule
		// no longer applies.
		if (board.IsFirstTurn && board.ContainsTileAt(Vector2.zero))
			board.IsFirstTurn = false;
	}
	
	private void PlacePlayerState(CPlayer player)
	{
		isCntPlayerPlacingWord = true;
		player.SetTilesToDrag(true);
	}
	
	/// <summary>
	/// Does nothing but show a message when the bag is empty. Otherwise it recalls any placed
	/// tiles, makes rack tiles exchangeable instead of draggable, and restarts the exchange
	/// countdown.
	/// </summary>
	private void ExchangePlayerState(CPlayer player)
	{
		if (exchangeTilesClip)
			AudioSource.PlayClipAtPoint(exchangeTilesClip, Camera.main.transform.position, GameConfig.soundsVolume);
		if (tileBag.IsBagEmpty)
			MessageDisplayer.DisplayMessage(GameConfig.EmptyBagMsg);
		else
		{
			RestartPlacingWord(player, null);
			player.SetTilesToExchange(true);
			player.SetTilesToDrag(false);
			player.SetTilesToMove(false);
			tileBag.RandomizeTiles();
			exchangeTimeLeft = exchangeWaitTime;
			isCntPlayerExchanging = true;
			isCntPlayerPlacingWord = false;
		}
	}
	
	/// <summary>
	/// Recalls the player's tiles, records the pass in TurnsSkipped, then ends the turn, which may
	/// end the game through PlayersSkippedTwice.
	/// </summary>
	public void SkipPlayerTurn(CPlayer player)
	{
		if (skipTurnClip)
			AudioSource.PlayClipAtPoint(skipTurnClip, Camera.main.transform.position, GameConfig.soundsVolume);
		RestartPlacingWord(player, null);
		player.ReturnAllTilesToRack(false);
        player.TurnsSkipped = 1;
		EndTurn(player);
	}
	
	/// <summary>
	/// The order matters. Tiles placed this turn are committed to the board before placedTiles is
	/// cleared and the rack is refilled.
	/// </summary>
	public void EndTurn(CPlayer player)
	{
		iBusquedasEnDiccionario = 0;
		turnCount++;
		GameConfig.turns = turnCount;
		isCntPlayerPlacingWord = false;
		isCntPlayerExchanging = false;
		player.RemoveTiles();
		if (board.IsFirstTurn && board.ContainsTileAt(Vector2.zero))
			board.IsFirstTurn = false;
		board.AddTilesToBoard();
		// This loop uses TilesPlacedCount while it still holds this turn's count, so it runs
		// before ResetStats.
		for (int i = 0; i < player.TilesPlacedCount; i++)
			placedTiles[i] = null;
		player.ResetStats();
		tileBag.RandomizeTiles();
		player.DrawTilesFromBag(tileBag, cntPlayerIndex);

		// Forgetting the wildcards keeps initWildCardConversion from turning blanks already on the
		// board back into blanks on a later turn.
		WildCard1 = null;
		WildCard2 = null;
		wildCardsToConvert = 0;

		// The game ends when the bag and this player's rack are both empty, or when
		// PlayersSkippedTwice is true. Otherwise the turn passes to the next index, wrapping from
		// the last player to 0.
		if ((tileBag.IsBagEmpty && player.IsRackEmpty) ||
			PlayersSkippedTwice())
			EndGame(player);
		else
		{
			if (cntPlayerIndex < GameConfig.iPlayers - 1)
				cntPlayerIndex++;
			else
				cntPlayerIndex = 0;
			StartCoroutine(BeginNewTurn(players[cntPlayerIndex]));
		}
	}

	/// <summary>
	/// Announces the player, hides all racks, waits, and saves the state, so a saved game always
	/// resumes at the start of a turn. A bot then moves at once; a human gets the rack back and
	/// enters placing mode.
	/// </summary>
	public IEnumerator BeginNewTurn(CPlayer player)
	{
		MessageDisplayer.DisplayMessage(GameConfig.YourTurnMesg + " " + GameConfig.tnames[cntPlayerIndex]);
		if (player.IsBotPlayer)
		{
			MessageDisplayer.DisplayMessage(pleasewait);
		}
		HidePlayersRack(rackDistanceFromCenter);
		yield return new WaitForSeconds(beginTurnWaitTime);
		GameConfig.SaveGameState(turnCount, cntPlayerIndex, players, board.Tiles);
		if (player.IsBotPlayer)
		{
			player.SetTilesToDrag(true);
			MoveBotPlayer(player);
		}
		else
		{
			player.ReturnAllTilesToRack(true);
			PlacePlayerState(player);
		}
		
	}

	/// <summary>
	/// Each player's remaining rack values are summed. They are taken from that player's score,
	/// floored at 0, except for the player who ended the game, unless the game ended through
	/// passes. If that player emptied the rack, the total of every rack is added to their score.
	/// For example, if opponents hold 3 and 5 points, they lose 3 and 5 and the ender gains 8.
	/// </summary>
	private void EndGame(CPlayer player)
	{
		bGameStarted = false;
		bGameEnded = true;
		GameConfig.ClearGameState();
		int score = 0, remaining = 0;
		foreach (CPlayer pl in players)
		{
			for (int i = 0; i < GameConfig.maxTilesInRack; i++)
				if (pl.Rack[i] != null)
					remaining += pl.Rack[i].GetComponent<CTile>().Value;
			// Si xq se saltaron el turno, descuenta los tiles al score del jugador
			if ((pl != player) ||
				(pl == player && PlayersSkippedTwice()))
			{
				pl.Score -= remaining;
				if (pl.Score < 0)
					pl.Score = 0;
			}
			score = score + remaining;
			remaining = 0;
		}
		// si el ultimo jugador vacio el rack, suma los tiles al score del jugador
		if (player.IsRackEmpty)
			player.Score += score;

		// Because the comparison uses <=, a tie goes to the later player, and winner stays 1 only
		// when the first player strictly leads or is alone.
		int max = 0;
		winner = 1;
		for (int i = 0; i < GameConfig.iPlayers; i++)
		{
			if (max <= players[i].Score)
			{
				max = players[i].Score;
				winner = i+1;
			}
		}
		MessageDisplayer.DisplayMessage(GameConfig.tnames [winner - 1] + GameConfig.WinsMsg);
	}
}
