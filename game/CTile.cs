using UnityEngine;

/// <summary>
/// One letter tile. It can sit on the rack, move by animation, or follow the mouse. PosOnRack is
/// its home slot and BoardCoordinates its last snapped cell.
/// </summary>
public class CTile : MonoBehaviour {
	private int iTileValue;
	private char cTileLetter;
	
	private bool bTakenFromBag = false;
	private bool bActiveToDrag = false;
	private bool bActiveToMove = false;
	private bool bActiveToExchange = false;
	
	private bool bAnimateTile = false;
	
	private GameObject gameBoard;
	private CBoard board;
	
	//Variables para Arranjo do Rack
	private int iRackIndex = -1;
	/// <summary>
	/// Lerp speed: each frame moves deltaTime*fKt of the remaining distance, so about 8% per frame
	/// at 60 fps.
	/// </summary>
	private float fKt  = 5.0f;
	private Vector3 posOnRack = Vector3.zero;
	private Vector3 posToTranslate = Vector3.zero;
	
	//Variaveis para posicao no tabuleiro
	private Vector2 boardCoordinates = Vector2.zero;
	
	/// <summary>
	/// Needs an object named "Board" carrying CBoard; the drag handlers use it.
	/// </summary>
	void Start(){
		gameBoard = GameObject.Find("Board");
		board = gameBoard.GetComponent<CBoard>();
	}
	
	public int Value {
		get { return iTileValue; }
		set { iTileValue = value; }
	}
	
	public char Letter {
		get { return cTileLetter; }
		set { cTileLetter = value; }
	}
	
	public int RackIndex {
		get { return iRackIndex; }
		set { iRackIndex = value; }
	}
	
	public float TranslationCoefficient {
		get { return fKt; }
		set { fKt = value; }
	}
	
	public bool IsTakenFromBag {
		get { return bTakenFromBag; }
		set { bTakenFromBag = value; }
	}
	
	public bool IsActiveToDrag {
		get { return bActiveToDrag; }
		set { bActiveToDrag = value; }
	}
	
	public bool IsActiveToMove {
		get { return bActiveToMove; }
		set { bActiveToMove = value; }
	}
	
	public bool IsActiveToExchange {
		get { 
			// Exchangeable only while resting exactly at its rack slot, so a tile mid-animation or
			// on the board cannot be exchanged.
			if (bActiveToExchange && transform.position == posOnRack) {
				return true;
			}
			return false;
		}
		set { bActiveToExchange = value; }
	}
	
	public bool IsAnimated {
		get { return bAnimateTile; }
	}
	
	public Vector3 PosOnRack {
		get { return posOnRack; }
		set { posOnRack = value; }
	}
	
	public Vector2 BoardCoordinates {
		get { return boardCoordinates; }
		set { boardCoordinates = value; }
	}

	/// <summary>
	/// Returns the tile to rack.
	/// </summary>
	public void ReturnToRack() {
		bAnimateTile = true;
		posToTranslate = posOnRack;
	}
	
	/// <summary>
	/// Sets the values.
	/// </summary>
	/// <param name="letter">
	/// A <see cref="System.Char"/>
	/// </param>
	/// <param name="points">
	/// A <see cref="System.Int32"/>
	/// </param>
	public void SetValues(char letter, int points) {
		iTileValue = points;
		cTileLetter = letter;
	}

	/// <summary>
	/// Translates to.
	/// </summary>
	/// <param name="newPos">
	/// A <see cref="Vector3"/>
	/// </param>
	public void TranslateTo(Vector3 newPos) {
		bAnimateTile = true;
		posToTranslate = newPos;
	}

	/// <summary>
	/// Changes the letter.
	/// </summary>
	/// <param name="c">
	/// A <see cref="System.Char"/>
	/// </param>
	public void ChangeLetter(char c) {
		cTileLetter = c;
		transform.Find("letter").GetComponent<TextMesh>().text = c.ToString().ToUpper();
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update() {
		if(bAnimateTile) {
			transform.position = Vector3.Lerp(transform.position, posToTranslate, (Time.deltaTime * fKt));
			
			// Ends on exact equality. Vector3 == in Unity allows a tiny tolerance, which the Lerp
			// reaches in the end.
			if (transform.position == posToTranslate) {
				bAnimateTile = false;
			}
		}
	}

	/// <summary>
	/// Mouses the drag.
	/// </summary>
	void OnMouseDrag() {
		// Starting a drag cancels any running animation by jumping to its target, so Update does
		// not fight the mouse.
		if(bAnimateTile) {
			transform.position = posToTranslate;
			bAnimateTile = false;
		}
		if (bActiveToDrag || bActiveToMove) {// verificar se tile esta ativo para o drag
			Vector3 screenCoordinates = Camera.main.WorldToScreenPoint(transform.position);
			// Keeps the tile's own screen depth so the mouse point maps back onto its plane.
			Vector3 mousePosition = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenCoordinates.z);
			Vector3 pos = Camera.main.ScreenToWorldPoint(mousePosition);
			
			if (Helpers.Coordinates.IsTileInBoard(pos)) {
				// On the board the tile snaps only to a free cell; over an occupied cell it stays
				// where it was.
				if(!board.ContainsTileAt(Helpers.Coordinates.PosToBoardCoord(pos))) {
					transform.position = Helpers.Coordinates.WorldToBlockPosition(pos);
					boardCoordinates = Helpers.Coordinates.PosToBoardCoord(transform.position);
				}
			} else {
				transform.position = pos;
			}											
		}
	}

	/// <summary>
	/// Mouses the up.
	/// </summary>
	void OnMouseUp() {
		if (bActiveToDrag || bActiveToMove) {
			// A drop anywhere off the board sends the tile back to its rack slot.
			if (!Helpers.Coordinates.IsTileInBoard(transform.position)) {
				ReturnToRack();
			}
		}
 	}
}
