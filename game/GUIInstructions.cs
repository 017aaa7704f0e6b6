/*
 * Shows the localized instructions in a centred box that scrolls. Start builds the text once from
 * two localized entries, choosing the second by platform, and measures its wrapped height. OnGUI
 * redraws the box every frame using that height as the scroll content size. On mobile, Update
 * turns touch drags into the vertical scroll offset that OnGUI passes to the scroll view.
 */
using UnityEngine;
using System;
using Boo.Lang;

[Serializable]
public class GUIInstructions : MonoBehaviour
{
    Vector2 scrollViewVector = Vector2.zero;
    public GUIStyle CustomTextBox;
    string instructions;
    public GUISkin skinrest;
    int textheight;
    bool isMobile;
    int maxwidth;
    int maxheight;
    float textscroll;

    public virtual void Start()
    {
        textscroll = 0;
        if ((Application.platform == RuntimePlatform.Android) || (Application.platform == RuntimePlatform.IPhonePlayer))
        {
            isMobile = true;
        }
        instructions = LanguageManager.GetText("Instructions1");

        if (isMobile)
        {
            instructions = instructions + "\n\n" + LanguageManager.GetText("Instructions2M");
        }
        else
        {
            instructions = instructions + "\n\n" + LanguageManager.GetText("Instructions2");
        }
        GUIContent textsize = new GUIContent(instructions);
        // The height is measured at width 950, the same width the label and scroll content rect
        // use in OnGUI, so the scrollable area fits the wrapped text exactly.
        textheight = (int)CustomTextBox.CalcHeight(textsize, 950);
    }

    public virtual void OnGUI()
    {
        maxwidth = Screen.width;
        maxheight = Screen.height;
        if (((Screen.width < GUISettingss.widthLimit) || isMobile))
        {
            // Narrow screens, and every mobile screen, are scaled uniformly by Screen.width /
            // widthLimit and laid out as if widthLimit wide: a 640x480 screen with limit 1280
            // scales by 0.5 and gets a virtual height of 1280*480/640 = 960.
            GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.AngleAxis(0, new Vector3(0, 1, 0)), new Vector3(1f * Screen.width / GUISettingss.widthLimit, 1f * Screen.width / GUISettingss.widthLimit, 1));
            maxwidth = GUISettingss.widthLimit;
            maxheight = GUISettingss.widthLimit * Screen.height / Screen.width;
        }
        GUI.skin = skinrest;
        scrollViewVector = GUI.BeginScrollView(new Rect(maxwidth / 2 - 500, maxheight / 2 - 220, 1000, 440), scrollViewVector, new Rect(0, 0, 950, textheight));
        if (GUISettingss.selectionLanguage == 10)
        {
            CustomTextBox.alignment = TextAnchor.UpperRight;
        }
        else
        {
            CustomTextBox.alignment = TextAnchor.UpperLeft;
        }
        // The label keeps the scroll content's full measured height, so the text is never clipped
        // before the scroll view does it.
        GUI.Label(new Rect(0, 0, 950, textheight), instructions, CustomTextBox);
        GUI.EndScrollView();
    }

    public virtual void Update()
    {
        if (isMobile)
        {
            for(int i = 0; i < Input.touches.Length; i += 1)
            {
                if (Input.touches[i].phase is TouchPhase.Moved)
                {
                    textscroll += Input.touches[i].deltaPosition.y;
                    // The offset is clamped to at most textheight - maxheight/2 and then to at
                    // least 0; text 1200 high on a virtual height of 960 gives a top limit of 720.
                    // If the text is shorter than half the screen that limit is negative, and the
                    // second clamp, checked last, leaves 0.
                    if ( !(textscroll <= textheight - maxheight * 0.5f))
                    {
                        textscroll = textheight - maxheight * 0.5f;
                    }
                    if ( !(textscroll >= 0))
                    {
                        textscroll = 0;
                    }
                    // Only the vertical offset is driven by touch; the value written here is what
                    // BeginScrollView receives on the next OnGUI.
                    scrollViewVector.y = textscroll;
                }
            }
        }
    }
}
