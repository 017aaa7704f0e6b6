using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// All settings, texts and the saved state live in static fields shared across scenes. An instance
/// only matters for its Start, which copies inspector values into those statics.
/// </summary>
[Serializable]
public class GameConfig : MonoBehaviour {

  // public properties
  // used with save and load game options
  public static string lang;

  // controls
  public static bool isBotPlayer = true, showControls = true, showMessages = true, scrollMessages = true;

  // texts
  public static string startGame, placeWord, exchangeTiles, endTurn, skipTurn, allTilesExchanged, enterWord, assistedMove, emptyWord, firstWordAtCenter, placeTileNear, placeAlreadyFilled,
                       tileOutOfBoard, tilesNotAligned, multipleWords, wordUnderStar, missTile, wordNotFound, wordBuilding, emptyBag, finishGame, restartGame, 
                       playerPassMsg, playerChangeMsg, tilesMsg, selectTilesToChangeMsg, tilesChangedMsg, yourTurnMesg, wordMsg, notFoundInDictionaryMsg, playerNumberMsg, 
                       winsMsg, shuffleMsg, recallMsg, loadingMsg;

  // constants
  public static float tileSize = 0.4f;
  /// <summary>
  /// Static initializers run in declaration order, so tileSize must stay above the values derived
  /// from it. With 0.4 the anchor is (-2.4, -3.4). Changing tileSize at runtime does not recompute
  /// these values.
  /// </summary>
  public static Vector2 rackAnchor = new Vector2(-tileSize * 6f, -tileSize * 8.5f);
  /// <summary>
  /// 0.4 * 2 = 0.8.
  /// </summary>
  public static float tileDist = tileSize * 2f;
  /// <summary>
  /// Must equal the total tile count in each alphabet file, since CTileBag sizes its array from
  /// this value and fills it from the file.
  /// </summary>
  public static int maxTiles = 100;

  /// <summary>
  /// 15 squares of 0.4 give a board side of 6 units.
  /// </summary>
  public static float squareSize = tileSize * 15;

  public static int squareTiles = 15;
  public static int maxTilesInRack = 7;
  /// <summary>
  /// The letter that marks a blank tile. Alphabet entries and CTileBag compare against it.
  /// </summary>
  public static char cBlankTile = '?';

  // variables to be set
  public static string secretWord = "bakno";
  /// <summary>
  /// Default player count until a settings instance sets 2 or 4.
  /// </summary>
  public static int iPlayers = 2;
  
  public static int botLevel = 0;
  public static int turns = 0;

  /// <summary>
  /// Four entries, one for each seat in the largest game mode.
  /// </summary>
  public static string[] names = new string[] { "Player 1", "Player 2", "Player 3", "Player 4" };
  public static string[] tnames = new string[] { "Player 1", "Player 2", "Player 3", "Player 4" };


  // current game state
  // used to save and load game state
  // used to check loaded game in the GameEngine singleton
  public static char splitChar = '|';
  /// <summary>
  /// A lone split character means there is no saved game. Start and ClearGameState depend on this
  /// exact value.
  /// </summary>
  public static string CurrentGameState = splitChar.ToString();
  public static bool loadGame = false;

  // sounds volume
  public static float soundsVolume = 1.0f;

  // properties
  public static string StartGameStr {
    get { return startGame; }
  }

  public static String PlaceWordStr {
    get { return placeWord; }
  }

  public static String ExchangeTilesStr {
    get { return exchangeTiles; }
  }

  public static String SkipTurnStr {
    get { return skipTurn; }
  }

  public static String EndTurnStr {
    get { return endTurn; }
  }

  public static String EnterWordStr {
    get { return enterWord; }
  }

  public static String AssistedMoveStr {
    get { return assistedMove; }
  }

  public static String FinishGameStr {
    get { return finishGame; }
  }

  public static String RestartGameStr {
    get { return restartGame; }
  }

  public static string AllTilesExchangedMsg {
    get { return allTilesExchanged; }
  }

  public static string EmptyWordMsg {
    get { return emptyWord; }
  }

  public static string FirstWordAtCenterMsg {
    get { return firstWordAtCenter; }
  }

  public static string PlaceTileNearMsg {
    get { return placeTileNear; }
  }

  public static string PlaceAlreadyFilledMsg {
    get { return placeAlreadyFilled; }
  }

  public static string TileOutOfBoardMsg {
    get { return tileOutOfBoard; }
  }

  public static string TilesNotAlignedMsg {
    get { return tilesNotAligned; }
  }

  public static string MultipleWordsMsg {
    get { return multipleWords; }
  }

  public static string WordUnderStarMsg {
    get { return wordUnderStar; }
  }

  public static string MissTileMsg {
    get { return missTile; }
  }

  public static string WordNotFoundMsg {
    get { return wordNotFound; }
  }

  public static string WordBuildingMsg {
    get { return wordBuilding; }
  }

  public static string EmptyBagMsg {
    get { return emptyBag; }
  }

  public static string PlayerPassMsg {
    get { return playerPassMsg; }
  }

  public static string PlayerChangeMsg {
    get { return playerChangeMsg; }
  }

  public static string TilesMsg {
    get { return tilesMsg; }
  }

  public static string SelectTilesToChangeMsg {
    get { return selectTilesToChangeMsg; }
  }

  public static string TilesChangedMsg {
    get { return tilesChangedMsg; }
  }

  public static string YourTurnMesg {
    get { return yourTurnMesg; }
  }

  public static string WordMsg {
    get { return wordMsg; }
  }

  public static string NotFoundInDictionaryMsg {
    get { return notFoundInDictionaryMsg; }
  }

  public static string PlayerNumberMsg {
    get { return playerNumberMsg; }
  }

  public static string WinsMsg {
    get { return winsMsg; }
  }

  public static string ShuffleMsg {
    get { return shuffleMsg; }
  }

  public static string RecallMsg {
    get { return recallMsg; }
  }

  public static string LoadingMsg {
    get { return loadingMsg; }
  }

  /// <summary>
  /// Setup method for GameConfig singleton instace
  /// </summary>
  void Start() {
    // set load game flag to true if there is a game state saved,
    // otherwise set it to false
    if (CurrentGameState != splitChar.ToString()) {
      // Any other content is treated as a saved game to resume.
      loadGame = true;
    } else {
      loadGame = false;
    }

    // check if this script is added in settings scene
    if (manageSettings) {
      // set the number of game players
      if (PlayersCount == GameMode.Two) {
        GameConfig.iPlayers = 2;
      } else if (PlayersCount == GameMode.Four) {
        GameConfig.iPlayers = 4;
      }

      // set the game language
      if (dictionaryLanguage == Languages.English) {
        // These codes must match the ones CTileBag.CreateSet tests for. Japanese uses "jp".
        GameConfig.lang = "en";
      } else if (dictionaryLanguage == Languages.French) {
        GameConfig.lang = "fr";
      } else if (dictionaryLanguage == Languages.German) {
        GameConfig.lang = "de";
      } else if (dictionaryLanguage == Languages.Italian) {
        GameConfig.lang = "it";
      } else if (dictionaryLanguage == Languages.Japanese) {
        GameConfig.lang = "jp";
      } else if (dictionaryLanguage == Languages.Portuguese) {
        GameConfig.lang = "pt";
      } else if (dictionaryLanguage == Languages.Spanish) {
        GameConfig.lang = "es";
      }

      // set bot player flag
      GameConfig.isBotPlayer = addBotPlayer;

      // set controls flag
      GameConfig.showControls = showRightControls;

      // set messages flag
      GameConfig.showMessages = showGameplayMessages;

      // set message scrolling enabled
      GameConfig.scrollMessages = enableScrollingMessages;
    }
  }

  /// <summary>
  /// Helper method for saving the current game state
  /// </summary>
  /// <param name="turns">Turns of the game</param>
  /// <param name="cntPlayerIndex">Current player</param>
  /// <param name="players">Players array</param>
  /// <param name="tiles">Tiles array</param>
  public static void SaveGameState(int turns, int cntPlayerIndex, CPlayer[] players, Hashtable tiles) {

    /*
     * Format of saving string is:
     * {TURNS|CURRENT_TURN|P1_SCORE|P1_TURNS_SKIPPED|P1_TILES_#P1_RACK|P2_SCORE|P2_TURNS_SKIPPED|P2_TILES_#P2_RACK|BOARD_TILES_#|TILE1_LETTER|TILE1_VALUE|TILE1_BOARD_COORDINATES|TILE2_LETTER|TILE2_VALUE|TILE2_BOARD_COORDINATES|...}
     * TILES: Only board tiles count is saved
     */

    // saving string
    string gs = Helpers.Texts.ToSaveFormat(turns) + Helpers.Texts.ToSaveFormat(cntPlayerIndex);

    // read players values
    foreach (CPlayer player in players) {
      // read values
      gs += Helpers.Texts.ToSaveFormat(player.Score) + Helpers.Texts.ToSaveFormat(player.TurnsSkipped) + Helpers.Texts.ToSaveFormat(player.TilesCount);

      // read rack characters
      for (int i = 0; i < maxTilesInRack; i++) {
        // Empty rack slots write nothing, so the letters after a player's tile count cover only
        // the occupied slots.
        if (player.Rack[i] != null) {
          gs += Helpers.Texts.ToSaveFormat(player.Rack[i].GetComponent<CTile>().Letter);
        }
      }
    }

    // read board tiles number
    gs += Helpers.Texts.ToSaveFormat(tiles.Count);

    // read tiles values
    foreach (CTile tile in tiles.Keys) {
      // Hashtable enumeration order is not fixed, so board tiles may be written in any order. Each
      // entry carries its own coordinates.
      gs += Helpers.Texts.ToSaveFormat(tile.Letter) + Helpers.Texts.ToSaveFormat(tile.Value) + Helpers.Texts.ToSaveFormat(tile.BoardCoordinates);
    }

    // save game state
    CurrentGameState = gs;
  }

  /// <summary>
  /// Helper method for clearing saved game state
  /// </summary>
  public static void ClearGameState() {
    // Restores the no-saved-game value and clears the load flag together, so a later Start finds
    // no game to resume.
    CurrentGameState = splitChar.ToString();
    loadGame = false;
  }

  // enums
  public enum GameMode {
    /// <summary>
    /// An unset PlayersCount defaults to the first member, Two.
    /// </summary>
    Two,
    Four
  }

  public enum Languages {
    /// <summary>
    /// An unset dictionaryLanguage defaults to the first member, English.
    /// </summary>
    English,
    French,
    German,
    Italian,
    Japanese,
    Portuguese,
    Spanish
  }

  // public attributes
  public bool manageSettings;
  /// <summary>
  /// These inspector values reach the statics only when manageSettings is true on this instance.
  /// </summary>
  public bool addBotPlayer = true;
  public bool showRightControls = true;
  public bool showGameplayMessages = true;
  public bool enableScrollingMessages = true;
  public Languages dictionaryLanguage;
  public GameMode PlayersCount;
}
