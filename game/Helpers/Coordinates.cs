/*
 * Converts between world positions on the XZ plane, integer cell coordinates and rack slots, all
 * scaled by GameConfig.tileSize. The board spans cells -7 to 7 on both axes around the origin, and
 * the rack takes rows -8 and -9 below it.
 */
using UnityEngine;

namespace Helpers {
public static class Coordinates{
	
  public static Vector3 WorldToBlockPosition(Vector3 position){
		// Snaps to the nearest cell centre and drops the height. With tileSize 2, x = 4.9 gives
		// 4.9/2 = 2.45, which rounds to 2, so x becomes 4.
		float x = Mathf.RoundToInt(position.x/GameConfig.tileSize)*GameConfig.tileSize;
		float z = Mathf.RoundToInt(position.z/GameConfig.tileSize)*GameConfig.tileSize;
		return new Vector3(x,0,z);
	}

  /// <summary>
  /// World z becomes the second board coordinate.
  /// </summary>
  public static Vector2 PosToBoardCoord(Vector3 position){
		int x = Mathf.RoundToInt(position.x/GameConfig.tileSize);
		int y = Mathf.RoundToInt(position.z/GameConfig.tileSize);
		return new Vector2(x,y);
	}

  public static Vector3 BoardCoordToPos(Vector2 boardCoordinates){
		float xPos = boardCoordinates.x * GameConfig.tileSize;
		float yPos = boardCoordinates.y * GameConfig.tileSize;
		return new Vector3(xPos, 0, yPos);
	}

	public static bool IsTileInBoard(Vector2 boardCoordinates){
		return ((Mathf.Abs(boardCoordinates.x) <= 7) && (Mathf.Abs(boardCoordinates.y) <= 7));
	}

	public static bool IsTileInBoard(Vector3 position){
		int x = Mathf.RoundToInt(position.x/GameConfig.tileSize);
		int y = Mathf.RoundToInt(position.z/GameConfig.tileSize);
		return ((Mathf.Abs(x) <= 7) && (Mathf.Abs(y) <= 7));
	}

	public static Vector3 GetPosOnRack(int tileIndex){

		float xPos = GameConfig.rackAnchor.x + tileIndex * GameConfig.tileDist;
		return new Vector3(xPos, 0, GameConfig.rackAnchor.y);
	}
			
  public static int GetTileCoordinateX(float xPos){
		return Mathf.RoundToInt(xPos/GameConfig.tileSize);
	}
	
	public static bool IsTileInRack(Vector2 boardCoordinates){
		// Compares the raw floats, so a non-integer y such as -8.5 also counts as the rack.
		return ((Mathf.Abs(boardCoordinates.x) <= 7) && (boardCoordinates.y <= -8)&& (boardCoordinates.y >= -9));
	}

	public static bool IsTileInRack(Vector3 position){
	   Vector2 boardCoordinates = PosToBoardCoord(position);
	   return IsTileInRack(boardCoordinates);
	}    
}
}
