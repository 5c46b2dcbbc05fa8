// Stand-in for NGUI's UIFont (NGUI can't be had here): a font reference that may point at a replacement font.
using UnityEngine;

public class UIFont : MonoBehaviour
{
    /// <summary>The font used in this one's place (language switch).</summary>
    public UIFont replacement;
}
