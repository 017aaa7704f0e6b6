/*
 * Copies translations for the current language into GameConfig's interface and message strings,
 * the display player names, the message panel title and the wait text. It runs once, when the
 * object starts. The values are copied, not looked up later, so a language loaded afterwards takes
 * effect only when this Start runs again, for example after the scene reloads.
 */
using UnityEngine;
using System;

[Serializable]
public class InitPhrases : MonoBehaviour
{
    public virtual void Start()
    {
        GameConfig.startGame = LanguageManager.GetText("Start Game");
        GameConfig.placeWord = LanguageManager.GetText("Place Word");
        GameConfig.exchangeTiles = LanguageManager.GetText("Exchange Tiles");
        GameConfig.endTurn = LanguageManager.GetText("End Turn");
        GameConfig.skipTurn = LanguageManager.GetText("Pass Turn");
        GameConfig.enterWord = LanguageManager.GetText("Enter Word");
        GameConfig.assistedMove = LanguageManager.GetText("Assisted Move");
        GameConfig.finishGame = LanguageManager.GetText("Finish Game");
        GameConfig.restartGame = LanguageManager.GetText("Restart Game");
        GameConfig.emptyWord = LanguageManager.GetText("Empty word");
        // firstWordAtCenter and wordUnderStar are filled from the same key, so they always show
        // the same text.
        GameConfig.firstWordAtCenter = LanguageManager.GetText("Place first word over the K-cell");
        GameConfig.placeTileNear = LanguageManager.GetText("Place tiles close to each other");
        GameConfig.placeAlreadyFilled = LanguageManager.GetText("Cell not empty");
        GameConfig.tileOutOfBoard = LanguageManager.GetText("Place tiles inside the board");
        GameConfig.multipleWords = LanguageManager.GetText("One or more words were not found");
        GameConfig.tilesNotAligned = LanguageManager.GetText("Tiles are not aligned");
        GameConfig.allTilesExchanged = LanguageManager.GetText("All tiles were exchanged");
        GameConfig.wordUnderStar = LanguageManager.GetText("Place first word over the K-cell");
        GameConfig.missTile = LanguageManager.GetText("Some tiles are missing");
        GameConfig.wordNotFound = LanguageManager.GetText("Word not found");
        GameConfig.wordBuilding = LanguageManager.GetText("Word must use a tile on the board");
        GameConfig.emptyBag = LanguageManager.GetText("The tiles bag is empty");
        GameConfig.playerChangeMsg = LanguageManager.GetText("Player Change:");
        GameConfig.playerPassMsg = LanguageManager.GetText("Player Pass");
        GameConfig.tilesMsg = LanguageManager.GetText("Tiles");
        GameConfig.selectTilesToChangeMsg = LanguageManager.GetText("Select Tiles to Change");
        GameConfig.tilesChangedMsg = LanguageManager.GetText("Tiles Changed");
        GameConfig.yourTurnMesg = LanguageManager.GetText("Your turn");
        GameConfig.wordMsg = LanguageManager.GetText("Word:");
        GameConfig.notFoundInDictionaryMsg = LanguageManager.GetText("not found in dictionary");
        GameConfig.playerNumberMsg = LanguageManager.GetText("Player");
        GameConfig.winsMsg = LanguageManager.GetText("wins!");
        GameConfig.shuffleMsg = LanguageManager.GetText("Shuffle");
        GameConfig.recallMsg = LanguageManager.GetText("Recall Tiles");
        GameConfig.loadingMsg = LanguageManager.GetText("Loading...");
        // names keeps the untranslated keys that GUISettingss stores, such as "Player 2" or
        // "Computer". tnames receives their display form for the current language, and both arrays
        // need at least four entries.
        GameConfig.tnames[0] = LanguageManager.GetText(GameConfig.names[0]);
        GameConfig.tnames[1] = LanguageManager.GetText(GameConfig.names[1]);
        GameConfig.tnames[2] = LanguageManager.GetText(GameConfig.names[2]);
        GameConfig.tnames[3] = LanguageManager.GetText(GameConfig.names[3]);
        MessageDisplayer.msgtitle = LanguageManager.GetText("Messages");
        GameManager.pleasewait = LanguageManager.GetText("Please Wait...");
        // GameManager receives the settings' language index, which also selects the entry in
        // GUISettingss' langs, languages and dictionaries arrays.
        GameManager.langnumber = GUISettingss.selectionLanguage;
    }
}
