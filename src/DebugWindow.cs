/*
 * Keeps an on-screen log of timed, coloured messages. Log and the tagged UpdateLog add or edit
 * entries and redraw at once. While the window is shown, UpdateLog also runs every second: it
 * renders the last maxLines unexpired entries as rich-text colour spans and drops expired ones.
 * The static methods always write to the Unity console, and forward to the window only when the
 * deployment settings enable it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

class LogMessage
{
    public string msg;
    public uint color;
    public int tag;
    public float time;
}


public class DebugWindow : ELWindow<DebugWindow>
{
    public Text fyberText;
    public Text logText;
    public int maxLines;

    private List<LogMessage> logList = new List<LogMessage>();

    public void ShowWindow()
    {
        base.ShowWindow();

        Log("Log Started.");

        InvokeRepeating("UpdateLog", 0.0f, 1.0f);
    }

    public void HideWindow()
    {
        base.HideWindow();

        // CancelInvoke with no arguments stops every pending Invoke on this component, including
        // the repeating UpdateLog.
        CancelInvoke();
    }

    private void UpdateLog()
    {
        string log = string.Empty;
 
        // For example, with 30 entries and maxLines 20, rendering starts at index 10. Earlier
        // entries stay in the list until they expire.
        int firstIndex = Math.Max(0, logList.Count - maxLines);
        for (int i = firstIndex; i < logList.Count; i++)
        {
            LogMessage msg = logList[i];

            if (msg.time > Time.realtimeSinceStartup)
            {
                // x8 writes the uint as eight hex digits, so the default 0xFFFFFFFF becomes
                // ffffffff, which rich text reads as RRGGBBAA.
                log += "<color=#" + msg.color.ToString("x8") + ">" + msg.msg + "</color>\n";
            }
        }

        logList.RemoveAll(lm => lm.time < Time.realtimeSinceStartup);

        logText.text = log;
    }

    private void Log(string msg, float time_s = 15.0f, uint color = 0xFFFFFFFF, int tag = -1)
    {
        LogMessage lm = new LogMessage();

        lm.msg = " " + msg;
        if (time_s > 0.0f)
        {
            lm.time = Time.realtimeSinceStartup + time_s;
        }
        else
        {
            // A zero or negative time_s makes the entry never expire.
            lm.time = float.MaxValue;
        }
        lm.tag = tag;
        lm.color = color;

        logList.Add(lm);

        UpdateLog();
    }

    private void UpdateLog(int tag, string msg, float time_s = 0.0f)
    {
        // This changes only the first entry with this tag, and nothing when none has it.
        // Untagged entries all share -1.
        LogMessage lm = logList.Find(item => item.tag == tag);
        if (lm == null) return;

        lm.msg = " " + msg;
        // The default time_s of zero keeps the entry's existing expiry.
        if (time_s > 0.0f)
        {
            lm.time = Time.realtimeSinceStartup + time_s;
        }

        UpdateLog();
    }

    public static void StaticLog(string msg, float time_s = 15.0f, uint color = 0xFFFFFFFF, int tag = -1)
    {
        Debug.Log(msg);
        if (ELSingleton<ApplicationSettings>.Instance.deploymentSettings.debugWindow)
        {
            ELSingleton<DebugWindow>.Instance.Log(msg, time_s, color, tag);
        }
    }

    public static void StaticUpdateLog(int tag, string msg, float time_s = 0.0f)
    {
        Debug.Log(msg);
        if (ELSingleton<ApplicationSettings>.Instance.deploymentSettings.debugWindow)
        {
            ELSingleton<DebugWindow>.Instance.UpdateLog(tag, msg, time_s);
        }
    }
}
