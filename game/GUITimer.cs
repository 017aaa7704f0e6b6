/*
 * Shows elapsed game time as mm:ss on the attached GUIText and advances the shared static timer
 * each frame, but only when relax mode is off and no new game is pending. Start clears the timer
 * when a new game is starting.
 */
using UnityEngine;
using System;
using Boo.Lang;

[Serializable]
public class GUITimer : MonoBehaviour
{
    public virtual void Start()
    {
        if (GUISettingss.startNewGame == true)
        {
            GUINavegation.timer = 0;
        }
    }

    public virtual void Update()
    {
        if ((GUISettingss.relaxMode == false) && (GUISettingss.startNewGame == false))
        {
            GUINavegation.timer += Time.deltaTime;
            int minutes = (int)(GUINavegation.timer / 60);
            // The seconds are the remainder within the minute: 125.7 s gives 2 and 5, shown as
            // "02:05".
            int seconds = (int)(GUINavegation.timer % 60);
            string ftime = string.Format("{0:00}:{1:00}", minutes, seconds);
            GetComponent<GUIText>().text = "Time : " + ftime;
        }
    }
}
