// Stand-in for the native dialog plug-in: it records the dialogs asked for and answers each on the next frame
// as if its one button were pressed (a submit dialog has only the close button: the answer is true).
using System;
using System.Collections.Generic;
using UnityEngine;

public class DialogManager
{
    static DialogManager instance;
    int lastId;

    public static DialogManager Instance { get { return instance ?? (instance = new DialogManager()); } }

    public string DecideLabel { get; private set; }
    public string CancelLabel { get; private set; }
    public string CloseLabel { get; private set; }
    public readonly List<string> Messages = new List<string>();

    public void SetLabel(string decide, string cancel, string close)
    {
        DecideLabel = decide;
        CancelLabel = cancel;
        CloseLabel = close;
    }

    /// <summary>Shows a message with one close button; returns the dialog's id.</summary>
    public int ShowSubmitDialog(string message, Action<bool> del)
    {
        Messages.Add(message);
        if (del != null)
        {
            Action once = null;
            once = () =>
            {
                PlayerLoop.Updated -= once;
                try { del(true); }
                catch (Exception e) { Debug.LogException(e); }
            };
            PlayerLoop.Updated += once;
        }
        return ++lastId;
    }
}
