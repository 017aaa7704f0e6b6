/*
 * Collects messages sent from anywhere through the static DisplayMessage, joins them with newlines
 * and, while GameConfig.showMessages is set, draws them in a titled scroll box on the left side.
 * messageSuppressor drops incoming messages. With GameConfig.scrollMessages false, each new
 * message pushes out the oldest, so the count stays fixed: [a, b] plus c gives [b, c].
 */
using System.Collections;
using UnityEngine;

public class MessageDisplayer : MonoBehaviour {
	
	private static ArrayList messages = new ArrayList();
	public static bool messageSuppressor = false;
	private static string messagesText;
	private static Vector2 scrollPosition;
	public GUIStyle mystyle;
	public GUISkin skinrest;	
	public GUISkin skinrest2;	
	public static float deleteTime = 3f;
	private float maxheight;
	public static string msgtitle;
	private bool isMobile;
	
	void Start () {
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{
			isMobile = true;
		}
		// Statics outlive the component, so Start resets them; the loading message shows until the
		// first message arrives.
		messages = new ArrayList();
		messagesText = GameConfig.loadingMsg;
		scrollPosition = Vector2.zero;
		GameConfig.scrollMessages = true;
	}
	
	public static void DisplayMessage(string message){
		if(!messageSuppressor){
			messages .Add (message);
			UpdateDisplay();
			if(!GameConfig.scrollMessages)
				DeleteOldestMessage();
		}
	}

	private static void DeleteOldestMessage(){
		if(messages.Count > 0 && !GameConfig.scrollMessages){
			messages.RemoveAt(0);
			UpdateDisplay ();
		}
	}

	private static void UpdateDisplay(){
		messagesText = "";
		int cont = 0;
		foreach(string s in messages) {
			if(cont == 0)
				messagesText = s;
			else
				messagesText = messagesText + "\n" + s;

			// Pushes the scroll position far below the text so the view lands on the newest line.
			scrollPosition.y += 200000000f;
			cont++;
		}
	}

	void OnGUI () {
				
		if(Screen.width < GUISettingss.widthLimit || isMobile)
		{
			GUI.matrix = Matrix4x4.TRS (Vector3.zero, Quaternion.AngleAxis (0f, new Vector3 (0, 1, 0)), new Vector3 (1.0f * Screen.width / GUISettingss.widthLimit, 1.0f * Screen.width / GUISettingss.widthLimit, 1.0f));
			maxheight = GUISettingss.widthLimit*Screen.height/Screen.width;
		}
		else
		{
			maxheight = Screen.height;
		}
		if(GameConfig.showMessages){
			mystyle.wordWrap = true;
			Vector2 textSize = mystyle.CalcSize(new GUIContent(messagesText));
			GUI.skin = skinrest;
			// Text taller than 500 pixels is drawn with the second skin.
			if(textSize.y > 500)
			{
				GUI.skin = skinrest2;
			}
			
			GUI.Box(new Rect(10,(maxheight)*0.5f-150, 200, 240), msgtitle);
			GUILayout.BeginArea(new Rect(20,(maxheight)*0.5f-100, 180, 180));
			GUI.skin.textArea.wordWrap = true;
			scrollPosition = GUILayout.BeginScrollView (scrollPosition, GUILayout.Width(170), GUILayout.Height(180));
			GUILayout.Label(messagesText, mystyle);
			
			GUILayout.EndScrollView ();
			GUILayout.EndArea();
		}
	}
}
