/*
 * Copies the alphabet and dictionary assets set in the Inspector into static fields on Start, so
 * WordManager can read them by language without a scene reference. Setting the static kill flag
 * destroys this component on its next Update; WordManager sets it once it has read the texts, and
 * the static fields keep their references.
 */
using UnityEngine;

public class TextAssets : MonoBehaviour {
	public TextAsset germanAlphabet;
	public TextAsset englishAlphabet;
	public static TextAsset alfen;
	public TextAsset spanishAlphabet;
	public static TextAsset alfes;
	public TextAsset frenchAlphabet;
	public static TextAsset alffr;
	public TextAsset italianAlphabet;
	public static TextAsset alfit;
	public TextAsset japaneseAlphabet;
	public static TextAsset alfjp;
	public TextAsset portugueseAlphabet;
	public static TextAsset alfpt;
	public static TextAsset alfde = null;
	public TextAsset englishDictionary;
	public static TextAsset dicen;
	public TextAsset frenchDictionary;
	public static TextAsset dicfr;
	public TextAsset germanDictionary;
	public static TextAsset dicde;
	public TextAsset italianDictionary;
	public static TextAsset dicit;
	public TextAsset japaneseDictionary;
	public static TextAsset dicjp;
	public TextAsset portugueseDictionary;
	public static TextAsset dicpt;
	public TextAsset spanishDictionary;
	public static TextAsset dices;
	public static bool kill = false;
	


	void Update () {
		// kill is never reset here, so any later instance destroys itself on its first Update.
		// Only the component is destroyed, not its GameObject.
		if(kill){
			Destroy(this);
		}
	}

	void Start () {
		alfde = germanAlphabet;
		alfen = englishAlphabet;
		alfes = spanishAlphabet;
		alffr = frenchAlphabet;
		alfit = italianAlphabet;
		alfjp = japaneseAlphabet;
		alfpt = portugueseAlphabet;

		dicde = germanDictionary;
		dicen = englishDictionary;
		dices = spanishDictionary;
		dicfr = frenchDictionary;
		dicit = italianDictionary;
		dicjp = japaneseDictionary;
		dicpt = portugueseDictionary;
	}


}
