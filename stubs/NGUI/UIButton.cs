// Stand-in for NGUI's UIButton (NGUI can't be had here): runs its onClick delegates when clicked while enabled.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    /// <summary>Sprite name shown in the normal state.</summary>
    public string normalSprite;

    [SerializeField] bool m_IsEnabled = true;

    /// <summary>Whether clicks are taken.</summary>
    public bool isEnabled
    {
        get { return enabled && m_IsEnabled; }
        set { m_IsEnabled = value; }
    }

    /// <summary>NGUI's click message (sent with SendMessage("OnClick")).</summary>
    public void OnClick()
    {
        if (isEnabled)
        {
            EventDelegate.Execute(onClick);
        }
    }
}
