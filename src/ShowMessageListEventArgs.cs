/*
 * Carries a titled set of string-keyed messages as event arguments, exposing both through
 * read-only properties.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ShowMessageListEventArgs : EventArgs
{
    private Dictionary<string, string> m_MessageDictionary;
    private string m_MessageTitle;

    public ShowMessageListEventArgs(Dictionary<string, string> messageDictionary, string messageTitle)
    {
        // The dictionary is kept by reference, not copied, so later changes by its owner show
        // through MessageDictionary.
        m_MessageDictionary = messageDictionary;
        m_MessageTitle = messageTitle;
    }

    public Dictionary<string, string> MessageDictionary
    {
        get { return m_MessageDictionary; }
    }

    public string MessageTitle
    {
        get { return m_MessageTitle; }
    }
}
