using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Counts the sessions (loads of the Game screen) and writes each event with the counters to the log.
/// </summary>
public class Analytiks
{
    public static int session;
    public static int totalsessions;

    public static IEnumerator LogEvent(string name)
    {
        Debug.Log("Analytiks: " + name + " (session " + session + ", total " + totalsessions + ")");
        yield break;
    }
}
