/*
 * Builds a trie of valid words for one language and answers word queries from it. The coroutine
 * ReadDictionary takes the bundled word list and fetches a removal list and an addition list once
 * per language, caching them in static strings. It strips removed lines, appends the added text,
 * reads the alphabet from the tile XML, fills LetterSelector.letters, inserts every line into a
 * CTrie and then sets dictdone. SearchWord, GetWord, FindWords and AnagramSolver read that trie,
 * so ReadDictionary must have finished first.
 */
using System;
using System.Collections;
using System.IO;
using System.Xml;
using UnityEngine;

/// <summary>
/// A trie node with its letter, an unsorted child array searched linearly, and whether a word ends
/// here. The root gets one slot per alphabet letter; other nodes start with no children and grow by
/// one slot per new letter.
/// </summary>
public class CTrieNode{
	public char letter;
	public CTrieNode[] children;
	public bool isWordEnd;
	
	public CTrieNode(int alphabetLength){
		children = new CTrieNode[alphabetLength];
		letter = '?';
	}
	
	public CTrieNode(char letter){
		children = new CTrieNode[0];
		this.letter = letter;
	}

	public bool Contains(char c){
		sbyte k;
		for(k = 0; k < (sbyte)children.Length; k++){
			if(c.Equals(children[k].letter)){
				return true;
			}
		}
		return false;
	}
	
	public bool Contains2(ref int m, ref char c){
		for(m = 0; m < children.Length; m++){
			if(c.Equals(children[m].letter)){
				return true;
			}
		}
		return false;
	}

	public CTrieNode GetChild2(ref int m, ref char c){
		for(m = 0; m < children.Length; m++){
			if(c.Equals(children[m].letter)){
				return children[m];
			}
		}
		return null;
	}
	
	public CTrieNode GetChild(char c){
		sbyte k;
		for(k = 0; k < (sbyte)children.Length; k++){
			if(c.Equals(children[k].letter)){
				return children[k];
			}
		}
		return null;
	}
}


/// <summary>
/// The root gets a child for every alphabet letter, so the first letter of any word always has a
/// node, but none is a word end until a one-letter word is inserted. Loop counters and the
/// insertion cursor are fields shared by all methods.
/// </summary>
public class CTrie{
	
	private CTrieNode root;
	CTrieNode cNode;
	public int nodeCount;
	private char[] alphabet;
	int i, j, n;

	public CTrie(char[] alphabet){
		this.alphabet = alphabet;
		root = new CTrieNode(this.alphabet.Length);
		for(i = 0; i < alphabet.Length; i++) { 
			root.children[i] = new CTrieNode(alphabet[i]);
		}
	}
	
	public CTrieNode Root {
		get { return root; }
	}
	
	public char[] Alphabet {
		get { return alphabet; }
	}

	public void InsertWord(string word){
		char[] letters = word.ToLower().ToCharArray();
		InsertWord(ref letters);
	}

	/// <summary>
	/// Letters outside the alphabet are skipped and the walk continues from the same node: with a
	/// lowercase a to z alphabet, "a-b" is stored as "ab". This overload does not lowercase, so
	/// case must match the alphabet exactly.
	/// </summary>
	public void InsertWord(ref char[] letters){
		cNode = root;
		for(i = 0; i < letters.Length; i++){
			InsertNode(ref letters[i]);
		}
		// An empty line, or one with no letter of the alphabet, leaves cNode at the root, which is
		// no word.
		if(cNode != root)
			cNode.isWordEnd = true;
	}
	
	/// <summary>
	/// Descends into an existing child, or appends a new one only for an alphabet letter. nodeCount
	/// counts these added nodes but not the root's initial children.
	/// </summary>
	private void InsertNode(ref char letter){
		if(cNode.Contains2(ref j, ref letter)){
			cNode = cNode.GetChild2(ref j, ref letter);
		}else{
			for(n = 0; n < alphabet.Length; n++){
				if(letter.Equals(alphabet[n]))
				{
					Array.Resize(ref cNode.children, cNode.children.Length + 1);
					cNode.children[cNode.children.Length-1] = new CTrieNode(letter);
					nodeCount++;
					cNode = cNode.children[cNode.children.Length-1];
					break;
				}
			}
		}

	}
	
	public bool Contains(string word){
		return Contains(word.ToLower().ToCharArray());
	}

	/// <summary>
	/// Unlike insertion, a letter that is not a child ends the search, so "a-b" is not found even
	/// after inserting "a-b". An empty array leaves node at the root, whose isWordEnd is never set,
	/// so it returns false.
	/// </summary>
	public bool Contains(char[] wordLetters){
		CTrieNode node = root;
		bool wordFound = true;

		for(i = 0; i < wordLetters.Length; i++){
			Contains(ref wordLetters[i], ref node);
			if(node==null)
			{
				wordFound = false;
				break;
			}
		}
		if(node == null || !node.isWordEnd){
			wordFound = false;
		}

		return wordFound;
	}

	public void Contains(ref char c, ref CTrieNode node){
		if(node.Contains2(ref j, ref c)){
			node = node.GetChild2(ref j, ref c);
		}else{
			node = null;
		}
	}


}

public class WordManager{

	private CTrie trieDictionary;
	public static bool dictdone = false;
	/// <summary>
	/// Removal and addition lists are cached per language for the life of the process. Each Ok flag
	/// is set only after a successful fetch, and while it is set ReadDictionary uses the cached
	/// text instead of downloading.
	/// </summary>
	public static string remDicEnMemory = "";
	public static string remDicDeMemory = "";
	public static string remDicEsMemory = "";
	public static string remDicFrMemory = "";
	public static string remDicItMemory = "";
	public static string remDicPtMemory = "";
	public static string addDicEnMemory = "";
	public static string addDicDeMemory = "";
	public static string addDicEsMemory = "";
	public static string addDicFrMemory = "";
	public static string addDicItMemory = "";
	public static string addDicPtMemory = "";
	public static bool remDicEnMemoryOk = false;
	public static bool remDicDeMemoryOk = false;
	public static bool remDicEsMemoryOk = false;
	public static bool remDicFrMemoryOk = false;
	public static bool remDicItMemoryOk = false;
	public static bool remDicPtMemoryOk = false;
	public static bool addDicEnMemoryOk = false;
	public static bool addDicDeMemoryOk = false;
	public static bool addDicEsMemoryOk = false;
	public static bool addDicFrMemoryOk = false;
	public static bool addDicItMemoryOk = false;
	public static bool addDicPtMemoryOk = false;
	
	public CTrie TrieDictionary {
		get { return trieDictionary; }
	}

	public IEnumerator ReadDictionary(string language){
		  string[] words = null;
		string[] deleteArray = null;
		string newWords = "";
		string addWordDicURL = "";
		string delWordDicURL = "";
		XmlTextReader reader = new XmlTextReader(new StringReader(TextAssets.alfen.text));
		
		// A language code outside these six leaves both URLs and the word list empty and touches
		// no cache, giving a trie with the English alphabet and no words.
		if(language == "en"){
			addWordDicURL = "http://www.wordgame.example/Skript/dictionary/english/in.txt";
			delWordDicURL = "http://www.wordgame.example/Skript/dictionary/english/out.txt";
			newWords = TextAssets.dicen.text;
			reader = Helpers.Texts.GetReader(TextAssets.alfen);
		}
		if(language == "de"){
			addWordDicURL = "http://www.wordgame.example/Skript/dictionary/german/in.txt";
			delWordDicURL = "http://www.wordgame.example/Skript/dictionary/german/out.txt";
			newWords = TextAssets.dicde.text;
			reader = Helpers.Texts.GetReader(TextAssets.alfde);
		}
		if(language == "es"){
			addWordDicURL = "http://www.wordgame.example/Skript/dictionary/spanish/in.txt";
			delWordDicURL = "http://www.wordgame.example/Skript/dictionary/spanish/out.txt";
			newWords = TextAssets.dices.text;
			reader = Helpers.Texts.GetReader(TextAssets.alfes);
		}
		if(language == "fr"){
			addWordDicURL = "http://www.wordgame.example/Skript/dictionary/french/in.txt";
			delWordDicURL = "http://www.wordgame.example/Skript/dictionary/french/out.txt";
			newWords = TextAssets.dicfr.text;
			reader = Helpers.Texts.GetReader(TextAssets.alffr);
		}
		if(language == "it"){
			addWordDicURL = "http://www.wordgame.example/Skript/dictionary/italian/in.txt";
			delWordDicURL = "http://www.wordgame.example/Skript/dictionary/italian/out.txt";
			newWords = TextAssets.dicit.text;
			reader = Helpers.Texts.GetReader(TextAssets.alfit);
		}
		if(language == "pt"){
			addWordDicURL = "http://www.wordgame.example/Skript/dictionary/portuguese/in.txt";
			delWordDicURL = "http://www.wordgame.example/Skript/dictionary/portuguese/out.txt";
			newWords = TextAssets.dicpt.text;
			reader = Helpers.Texts.GetReader(TextAssets.alfpt);
		}
		bool downloadDelError = false;
		bool downloadAddError = false;

		bool bajarRemDic = false;
		bool bajarAddDic = false;

		string remDic = "";
		string addDic = "";

		if( (language == "en" && !remDicEnMemoryOk) || (language == "de" && !remDicDeMemoryOk) || (language == "es" && !remDicEsMemoryOk) || (language == "fr" && !remDicFrMemoryOk) || (language == "it" && !remDicItMemoryOk) || (language == "pt" && !remDicPtMemoryOk)) {
			bajarRemDic = true;
		}

		if(bajarRemDic)
		{
			// On failure the error is logged and the text is not used: the flag skips caching and
			// the removal step, so the fetch is retried on the next call.
			WWW remDicWWW = new WWW(delWordDicURL);
		   	yield return remDicWWW;
		
		    if (!string.IsNullOrEmpty(remDicWWW.error)) {
				Debug.Log ("remDic.error " + remDicWWW.error);
				downloadDelError = true;
			}
			remDic = remDicWWW.text;
		}
		else
		{
			if(language == "en")
			{remDic = remDicEnMemory;}
			if(language == "de")
			{remDic = remDicDeMemory;}
			if(language == "es")
			{remDic = remDicEsMemory;}
			if(language == "fr")
			{remDic = remDicFrMemory;}
			if(language == "it")
			{remDic = remDicItMemory;}
			if(language == "pt")
			{remDic = remDicPtMemory;}
		}

		if(!downloadDelError){ //if descargado en memoria
			if(language == "en"){ remDicEnMemory = remDic; remDicEnMemoryOk = true;}
			if(language == "de"){ remDicDeMemory = remDic; remDicDeMemoryOk = true;}
			if(language == "es"){ remDicEsMemory = remDic; remDicEsMemoryOk = true;}
			if(language == "fr"){ remDicFrMemory = remDic; remDicFrMemoryOk = true;}
			if(language == "it"){ remDicItMemory = remDic; remDicItMemoryOk = true;}
			if(language == "pt"){ remDicPtMemory = remDic; remDicPtMemoryOk = true;}
		}

		if( (language == "en" && !addDicEnMemoryOk) || (language == "de" && !addDicDeMemoryOk) || (language == "es" && !addDicEsMemoryOk) || (language == "fr" && !addDicFrMemoryOk) || (language == "it" && !addDicItMemoryOk) || (language == "pt" && !addDicPtMemoryOk)) {
			bajarAddDic = true;
		}


		if(bajarAddDic)
		{
			// A failed fetch adds no words and is retried on the next call.
			WWW addDicWWW = new WWW(addWordDicURL);
		   	yield return addDicWWW;
		
		    if (!string.IsNullOrEmpty(addDicWWW.error)) {
				Debug.Log ("addDic.error " + addDicWWW.error);
				downloadAddError = true;
			}
			addDic = addDicWWW.text;
		}
		else
		{
			if(language == "en")
			{addDic = addDicEnMemory;}
			if(language == "de")
			{addDic = addDicDeMemory;}
			if(language == "es")
			{addDic = addDicEsMemory;}
			if(language == "fr")
			{addDic = addDicFrMemory;}
			if(language == "it")
			{addDic = addDicItMemory;}
			if(language == "pt")
			{addDic = addDicPtMemory;}
		}

		if(!downloadAddError){ //if descargado en memoria
			if(language == "en"){ addDicEnMemory = addDic; addDicEnMemoryOk = true;}
			if(language == "de"){ addDicDeMemory = addDic; addDicDeMemoryOk = true;}
			if(language == "es"){ addDicEsMemory = addDic; addDicEsMemoryOk = true;}
			if(language == "fr"){ addDicFrMemory = addDic; addDicFrMemoryOk = true;}
			if(language == "it"){ addDicItMemory = addDic; addDicItMemoryOk = true;}
			if(language == "pt"){ addDicPtMemory = addDic; addDicPtMemoryOk = true;}
		}

		if(!downloadDelError){
			// Worked case: "cat\r\ndog\nemu" with removal "dog" becomes "\ncat\ndog\nemu\n", then
			// "\ncat\nemu\n", then "cat\nemu" once the framing is cut. Replace does not overlap
			// matches, so two adjacent identical lines lose only one copy.
			deleteArray = remDic.Split('\n');	
			// A removal matches a whole line. The list is framed by newlines while it is searched,
			// so its first and last words match too; CR line ends are dropped.
			newWords = "\n" + newWords.Replace("\r", "") + "\n";
			foreach(string deleteWord in deleteArray){
				if(deleteWord.Trim() != ""){	
					newWords = newWords.Replace("\n" + deleteWord.Trim() + "\n", "\n");
				}
			}
			// Removing the only word leaves "\n", so Math.Max keeps the length at zero and the
			// result is empty.
			newWords = newWords.Substring(1, Math.Max(newWords.Length - 2, 0));
		}
		string newDic = "";
		if(!downloadAddError)
			newDic = newWords + addDic;
		else
			newDic = newWords;

		words = newDic.Split('\n');
		
		System.Text.StringBuilder inputAlphabet = new System.Text.StringBuilder();
		reader.XmlResolver = null;
		while(reader.Read())
		{	
			// only look at opening tags  ( not the closing one )
			if(reader.IsStartElement("tile"))              
			{
				// Tile order sets the alphabet order, so the first tile becomes the wildcard in
				// FindWords and the Auto entry in LetterSelector. Every tile needs a letter
				// attribute, since a null one throws here.
				inputAlphabet.Append(reader.GetAttribute("letter").ToString());
			}       
		}

		char[] alphabet = inputAlphabet.ToString().ToCharArray();
		LetterSelector.letters = new string[alphabet.Length];
		for(int p = 0; p < alphabet.Length; p++){
			LetterSelector.letters[p] = System.Convert.ToString(alphabet[p]).ToUpper();
		}
		trieDictionary = new CTrie(alphabet);
		// dictdone stays false while words are inserted. The first yield gives TextAssets a frame
		// to see kill and destroy itself before unused assets are unloaded.
		dictdone = false;
		TextAssets.kill = true;
		yield return null;
		Resources.UnloadUnusedAssets();
		yield return null;
		char[] letters = null;
		for(int m = 0; m < words.Length; m++){
			// Each line is lowercased before insertion; empty lines and lines with no alphabet
			// letter add nothing.
			letters = words[m].ToLower().ToCharArray();
			trieDictionary.InsertWord(ref letters);
		}
		dictdone = true;
		words = null;
	}
	
	//DeleteOrphanedChildren must be run after all parents have been created
	private void DeleteOrphanedChildren(CTrieNode root, char[] alphabet){
		for(int i = 1; i < root.children.Length; i++){
			for(int j = 1; j < trieDictionary.Alphabet.Length; j++){
				if(!root.children[i].Contains(alphabet[i])){
					root.children[i] = null;
				}else{
					DeleteOrphanedChildren(root.children[i], alphabet);
				}
			}
		}
	}

	/// <summary>
	/// Depth-first search over the letter multiset that follows only branches present under
	/// dicRoot. Each letter found as a child extends the word, which is checked as a whole word
	/// from the root and kept by botLevel: up to 4 letters at level 0, up to 6 at level 1, any
	/// length at 2. The letter is removed from the copy for the recursive call and put back
	/// afterwards. letterList must hold boxed chars.
	/// </summary>
	public void AnagramSolver(ArrayList anagramList, ArrayList letterList, int iDepth, string word, CTrieNode dicRoot) {
		if(dicRoot == null)	return;

		ArrayList letterListAux = new ArrayList(letterList.Count);
		foreach(char c in letterList) {
		  letterListAux.Add(c);
		}
		string exitword;

		foreach(char c in letterList) {

			if(dicRoot.Contains(c)) {
				exitword = word + c.ToString();
											
				if(TrieDictionary.Contains(exitword.ToLower().ToCharArray())) {	
					if(GameConfig.botLevel == 0 && exitword.Length <= 4)
						anagramList.Add(exitword);

					if(GameConfig.botLevel == 1 && exitword.Length <= 6)
						anagramList.Add(exitword);

					if(GameConfig.botLevel == 2)
						anagramList.Add(exitword);				

				}
						
				letterListAux.Remove(c);						
				AnagramSolver(anagramList, letterListAux, iDepth+1, exitword, dicRoot.GetChild(c));
				letterListAux.Add(c);
												
			}
		}
		//prevent duplicates
		ArrayList auxList2 = new ArrayList();
		// Repeated letters explore the same branch twice. This pass, run after every call, keeps
		// the first copy of each word in order.
		for(int i=0;i<anagramList.Count;i++){
			string e1 = (string)anagramList[i];
			if(!auxList2.Contains(e1))
			{
				auxList2.Add(e1);
			}
		}
		anagramList.Clear();
		for(int i=0;i<auxList2.Count;i++){
			anagramList.Add(auxList2[i]);
		}
	}

	public bool SearchWord(string word){
		bool found = false;
		if(TrieDictionary.Contains(word.ToLower().ToCharArray())){
			found = true;
		}
		return found;
	}


	/// <summary>
	/// Returns one wildcard fill chosen uniformly at random, or an empty string when there is none,
	/// including when playerWord has no wildcard.
	/// </summary>
	public string GetWord(string playerWord){
		string wordToDisplay = ""; 	
		
		ArrayList wordList = new ArrayList();
		Debug.Log ("playerWord " + playerWord);
		FindWords (playerWord, wordList);
		if(wordList.Count > 0){
			int wordOrderNo = UnityEngine.Random.Range (0, wordList.Count);
			wordToDisplay = (string)wordList[wordOrderNo];		
		}
		return wordToDisplay;
	}

	/// <summary>
	/// Characters equal to Alphabet[0] are treated as wildcards. The first one is replaced by every
	/// other letter, and the search recurses on the later ones while no match is found.
	/// </summary>
	public void FindWords(string word, ArrayList wordList){
		// Input is not lowercased before the wildcard test, and matches are added in the case
		// given. With the wildcard written as *, "*a*" tries each letter in position 0, and each
		// fill that is not a word recurses to fill position 2 on its own copy.
		char[] wordArray = word.ToCharArray();
		int i = 0;
		foreach (char c in word) {
			if(c == TrieDictionary.Alphabet[0]){
				for(int j = 1; j < TrieDictionary.Alphabet.Length; j++){
					wordArray[i] = TrieDictionary.Alphabet[j];
					if(TrieDictionary.Contains(RewriteWord(wordArray).ToLower().ToCharArray())){
						wordList.Add(RewriteWord(wordArray));
					}else{
						FindWords(RewriteWord(wordArray), wordList);
					}
				}
				// The recursion above has filled every later wildcard.
				return;
			}
			i++;
		}
	}

	static string RewriteWord(char[] letters) {
		string newWord = "";
		foreach (char c in letters) {
			newWord += c.ToString();
		}
		return newWord;
	}
	
	/// <summary>
	/// Case-sensitive count of c in word; 0 for an empty word.
	/// </summary>
	public int CountChar(string word, char c){
		int counter = 0;
		foreach (char ch in word) {
			if(ch == c) counter++;
		}
		return counter;
	}
}
