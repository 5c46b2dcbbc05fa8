// Stand-in for Unity's Sprite, AudioClip and TextAsset (UnityEngine can't be had here): named blank assets, text.
namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }
}
