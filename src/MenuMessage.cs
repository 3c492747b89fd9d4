/*
 * Holds one menu status line and whether it is an error. isSet is true while the text is
 * non-empty, and style picks UIStyle.error or UIStyle.normal from the flag.
 */
using UnityEngine;
using System;

public class MenuMessage
{
    public string txt;
    public bool error;

    public MenuMessage()
    {
        this.txt = String.Empty;
    }

    /// <summary>
    /// Clear keeps the error flag; the next SetError or SetMessage overwrites it.
    /// </summary>
    public void Clear()
    {
        this.txt = String.Empty;
    }

    public void SetError(string _txt)
    {
        this.txt = _txt;
        this.error = true;
    }

    public void SetMessage(string _txt)
    {
        this.txt = _txt;
        this.error = false;
    }

    public bool isSet
    {
        get
        {
            return this.txt != String.Empty;
        }
    }

    public UIStyle style
    {
        get
        {
            return this.error ? UIStyle.error : UIStyle.normal;
        }
    }
}
