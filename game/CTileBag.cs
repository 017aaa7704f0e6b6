using UnityEngine;
using System;
using System.IO;
using System.Xml;

/// <summary>
/// Owns every tile created for a game. Drawn tiles stay in the array, and only the IsTakenFromBag
/// flag on each CTile tells whether a tile is still in the bag.
/// </summary>
public class CTileBag : MonoBehaviour {

	public GameObject tilePrefab;
  public Color whiteTileTextColor = Color.blue;
  public Color confirmWildCardColor = Color.red;
	private GameObject[] tiles;
	private int maxTiles;

	/// <summary>
	/// Gets a value indicating whether this instance is bag empty.
	/// </summary>
	/// <value><c>true</c> if this instance is bag empty; otherwise, <c>false</c>.</value>
	public bool IsBagEmpty {
		get {
			//Loop through all tiles, if Tile.IsTakenFromBag property is false, the bag isn't empty, return false
			for (int i = 0; i < maxTiles; i++) {
				// Every slot up to maxTiles must hold a tile, so CreateSet has to run and fill all
				// maxTiles entries before this is read.
				if (tiles [i].GetComponent<CTile> ().IsTakenFromBag == false)
					return false;
			}
			return true;
		}
	}

	/// <summary>
	/// Gets the tiles remaining in bag.
	/// </summary>
	/// <value>The tiles remaining in bag.</value>
	public int TilesRemainingInBag {
		get {
			int result = 0;
			for (int i = 0; i < maxTiles; i++) {
				if (tiles [i].GetComponent<CTile> ().IsTakenFromBag == false)
					result = result + 1;
			}
			return result;
		}
	}

	/// <summary>
	/// Gets the tiles.
	/// </summary>
	/// <value>The tiles.</value>
	public GameObject[] Tiles {
		get {
			return tiles;
		}
	}

	/// <summary>
	/// Creates the set of tiles.
	/// </summary>
	/// <param name="alphabet">Array of characters representing the alphabet.</param>
	public void CreateSet(char[] alphabet) {
    // The alphabet file must list exactly maxTiles tiles in total. More tiles run past the array
    // at p, and fewer leave null slots that the bag scans dereference.
    maxTiles = GameConfig.maxTiles;
    tiles = new GameObject[maxTiles];

    int posX = 0, posZ = 0, qty = 0, iValue = 0, p = 0;
    Vector3 wPos = tilePrefab.transform.position;
    char cLetter = GameConfig.cBlankTile;
    // English is the fallback, so a language code not matched below keeps this reader.
    XmlTextReader reader = new XmlTextReader(new StringReader(TextAssets.alfen.text));
    if (GameConfig.lang == "de")
      reader = Helpers.Texts.GetReader(TextAssets.alfde);
    if (GameConfig.lang == "en")
      reader = Helpers.Texts.GetReader(TextAssets.alfen);
    if (GameConfig.lang == "es")
      reader = Helpers.Texts.GetReader(TextAssets.alfes);
    if (GameConfig.lang == "fr")
      reader = Helpers.Texts.GetReader(TextAssets.alffr);
    if (GameConfig.lang == "it")
      reader = Helpers.Texts.GetReader(TextAssets.alfit);
    if (GameConfig.lang == "jp")
      reader = Helpers.Texts.GetReader(TextAssets.alfjp);
    if (GameConfig.lang == "pt")
      reader = Helpers.Texts.GetReader(TextAssets.alfpt);

    while (reader.Read()) {
      // Each tile element becomes one row: count copies laid out along X, with the next element
      // starting one row further along Z.
      if (reader.IsStartElement("tile")) {
        // A missing count attribute converts to 0 and adds no tiles.
        qty = Convert.ToInt16(reader.GetAttribute("count"));
        posX = 0;
        for (int i = 0; i < qty; i++) {
          // The letter attribute must be exactly one character, or the conversion throws.
          cLetter = Convert.ToChar(reader.GetAttribute("letter"));
          iValue = Convert.ToInt16(reader.GetAttribute("value"));

          tiles[p] = CreateBagTile(posX, posZ, wPos, cLetter, iValue);
          p = p + 1;
          posX = posX + 1;
        }
        posZ = posZ + 1;
      }
    }
  }

	/// <summary>
	/// Creates a tile and adds it to the tile bag.
	/// </summary>
	/// <returns>A Tile object.</returns>
	/// <param name="posX">X position of the tile.</param>
	/// <param name="posZ">Z position of the tile.</param>
	/// <param name="wPos">Position vector of the tile prefab.</param>
	/// <param name="cLetter">the letter of the tile.</param>
	/// <param name="iValue">the value of the tile.</param>
	private GameObject CreateBagTile(int posX, int posZ, Vector3 wPos, char cLetter, int iValue) {
		
		//Create a empty tile
		Vector3 newpos = new Vector3(-15f + posX*GameConfig.tileSize, wPos.y, -posZ*GameConfig.tileSize);
		// With tileSize 0.4, posX 3 and posZ 2 give x = -15 + 1.2 = -13.8 and z = -0.8. The y
		// value comes from the prefab.
		GameObject cTile = Instantiate(tilePrefab, newpos, Quaternion.identity) as GameObject;

		//Add a CTile component 
		cTile.AddComponent<CTile>();

		//Make the tile bag the parent of the tile.
		cTile.transform.parent = transform;

    //Set the values
    cTile.GetComponent<CTile>().SetValues(cLetter, iValue);

    //Initialize the tile
    cTile.transform.Find("letter").GetComponent<TextMesh>().text = cTile.GetComponent<CTile>().Letter.ToString().ToUpper();
		cTile.transform.Find("value").GetComponent<TextMesh>().text = cTile.GetComponent<CTile>().Value.ToString();
    // Blank tiles get their own letter colour so they stand apart from lettered tiles.
    if(cLetter == GameConfig.cBlankTile)
      cTile.transform.Find("letter").GetComponent<MeshRenderer>().material.color = whiteTileTextColor;

    return cTile;
	}

	/// <summary>
	/// Gets a tile from bag.
	/// </summary>
	/// <returns>A tile from bag.</returns>
	public GameObject GetTileFromBag() {
		//Loop through all tiles to find the first one that isn't taken from bag
		for (int i = 0; i < maxTiles; i++) {
			// Tiles are drawn in array order, so any randomness comes only from RandomizeTiles
			// having reordered the array. Returns null once every tile is taken.
			CTile t = tiles [i].GetComponent<CTile> ();
			if (t.IsTakenFromBag == false) {
				t.IsTakenFromBag = true;
				return tiles[i];
			}
		}
		return null;
	}

  /// <summary>
	/// Gets a tile from bag.
	/// </summary>
	/// <param name="letter">Requsted tile's letter.</param>
	public GameObject GetTileOfLetter(char letter) {
    //Loop through all tiles to find the requested tile and mark it as taken from bag
    for (int i = 0; i < maxTiles; i++) {
      CTile t = tiles[i].GetComponent<CTile>();
      // Takes the first undrawn tile whose char matches exactly, so case matters. Returns null if
      // none remains.
      if (t.Letter == letter && t.IsTakenFromBag == false) {
        t.IsTakenFromBag = true;
        return tiles[i];
      }
    }
    return null;
  }

  /// <summary>
  /// Randomizes the tiles in bag by shuffling.
  /// </summary>
  public void RandomizeTiles() {
    // Fisher–Yates shuffle over the whole array, drawn tiles included. Drawing checks the flag
    // rather than the position, so moving drawn tiles changes nothing.
    if (IsBagEmpty == false) {
      for (var i = 0; i < tiles.Length; i++) {
          // Random.Range with int bounds excludes the upper bound, so the partner index runs from
          // i to Length - 1. Picking i itself leaves the tile in place.
          this.swap(tiles, i, UnityEngine.Random.Range(i, tiles.Length));
      }
    }
  }

  /// <summary>
  /// Swap helper for the shuffle function.
  /// </summary>
  /// <param name="arr">Tiles array.</param>
  /// <param name="id1">Id of a tile.</param>
  /// <param name="id2">Id of another tile.</param>
  private void swap(GameObject[] arr, int id1, int id2) {
    GameObject temp = arr[id1];
    arr[id1] = arr[id2];
    arr[id2] = temp;
  }

  /// <summary>
  /// Sets the translation coefficient of the tiles.
  /// </summary>
  /// <param name="Kt"> Translation coefficient.</param>
  public void SetTilesTranslationCoefficient(float Kt) {
    foreach (GameObject tile in tiles) {
      // Applies to drawn tiles as well as those still in the bag.
      tile.GetComponent<CTile>().TranslationCoefficient = Kt;
    }
  }
}
