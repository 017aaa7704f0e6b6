using System.IO;
using System.Xml;
using UnityEngine;

namespace Helpers {
/// <summary>
/// Writes values into the saved game string, each followed by GameConfig.splitChar, and opens the
/// XML of an alphabet asset.
/// </summary>
public static class Texts{

	public static string ToSaveFormat(int value){
		return value.ToString() + GameConfig.splitChar;
	}

	public static string ToSaveFormat(char value){
		return value.ToString() + GameConfig.splitChar;
	}

	/// <summary>
	/// Board coordinates are whole numbers, written as x then y.
	/// </summary>
	public static string ToSaveFormat(Vector2 value){
		return ToSaveFormat(Mathf.RoundToInt(value.x)) + ToSaveFormat(Mathf.RoundToInt(value.y));
	}

	public static XmlTextReader GetReader(TextAsset asset){
		return new XmlTextReader(new StringReader(asset.text));
	}
}
}
