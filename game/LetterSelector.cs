/*
 * Draws a scrollable column of 60-pixel letter buttons at the right edge while the static
 * showSelector flag is set. A click stores the letter in the static letterSelected and hides the
 * column; other code sets the flag and reads the result. WordManager.ReadDictionary replaces
 * letters with the loaded alphabet.
 */
using UnityEngine;

public class LetterSelector : MonoBehaviour {
	
	public GUISkin skinRest;
	public GUISkin skinTop;
	public GUISkin skinMiddle;
	public GUISkin skinBottom;
	private int maxwidth;
	private int maxheight;
	private float groupOffset;
	private float groupHeight;
	public static bool showSelector = false;
	public static string letterSelected = "";
	public static string[] letters = {"A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L", "M", "N", "O", "P", "Q", "R", "S", "T", "U", "V", "W", "X", "Y", "Z"};
		

	void Start () {
		showSelector = false;
		letterSelected = "";
	}
	
	void OnGUI () {
		if(showSelector){

				
			if(Screen.width < GUISettingss.widthLimit)
			{
				// Below widthLimit the GUI is scaled uniformly so it lays out in a virtual width
				// of widthLimit, with the height kept in proportion: widthLimit 800 on a 400x600
				// screen gives scale 0.5 and maxheight 1200.
				GUI.matrix = Matrix4x4.TRS (Vector3.zero, Quaternion.AngleAxis (0f, new Vector3 (0, 1, 0)), new Vector3 (1.0f * Screen.width / GUISettingss.widthLimit, 1.0f * Screen.width / GUISettingss.widthLimit, 1.0f));
				maxwidth = GUISettingss.widthLimit;
				maxheight = GUISettingss.widthLimit*Screen.height/Screen.width;
			}
			else
			{
				maxwidth = Screen.width;
				maxheight = Screen.height;
			}
		
			groupHeight = letters.Length*60;
			string label = "";
			groupOffset = GUI.VerticalScrollbar(new Rect(maxwidth-25, 0, 30, maxheight), groupOffset, 10.0f, 0.0f, groupHeight - maxheight + 10.0f);
			GUI.BeginGroup (new Rect (maxwidth-100, 0-groupOffset, 100, groupHeight));
			for(int i = 0 ; i < letters.Length ; i++){
				GUI.skin = skinMiddle;
				if(i == 0){ GUI.skin = skinTop;}
				if(i == letters.Length - 1){GUI.skin = skinBottom;}
				GUI.skin.button.contentOffset = new Vector2(-10, 0);
				// Button 0 shows Auto, yet it still reports letters[0].
				if(i == 0){	label = "Auto";} else {label = letters[i];}
				if(GUI.Button (new Rect (0, i*60, 100, 60), label) )
				{
					letterSelected = letters[i];
					showSelector = false;
				}
				GUI.skin.button.contentOffset = new Vector2(0, 0);
			}
			GUI.EndGroup();
			GUI.skin = skinRest;
			GUI.VerticalScrollbar(new Rect(maxwidth-25, 0, 30, maxheight), groupOffset, 10.0f, 0.0f, groupHeight - maxheight + 10.0f);
			groupOffset = groupOffset - Input.GetAxis("Mouse ScrollWheel")*10.0f;
		}
	}
}
