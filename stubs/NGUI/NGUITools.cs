// Stand-in for NGUI's NGUITools (NGUI can't be had here): adding prefab copies under a parent, and UI sounds.
using UnityEngine;

public static class NGUITools
{
    static AudioSource s_Source;

    /// <summary>Master volume of PlaySound (0 silences it).</summary>
    public static float soundVolume { get; set; } = 1f;

    /// <summary>Instantiates prefab under parent, keeping the copy's local position, rotation and scale; takes the parent's layer.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = UnityEngine.Object.Instantiate(prefab) as GameObject;
        if (go != null && parent != null)
        {
            Transform t = go.transform;
            Vector3 position = t.localPosition;
            Quaternion rotation = t.localRotation;
            Vector3 scale = t.localScale;
            t.parent = parent.transform;
            t.localPosition = position;
            t.localRotation = rotation;
            t.localScale = scale;
            go.layer = parent.layer;
        }
        return go;
    }

    public static AudioSource PlaySound(AudioClip clip)
    {
        return PlaySound(clip, 1f);
    }

    /// <summary>Plays clip once at volume * soundVolume on a hidden sound object; null when nothing is played.</summary>
    public static AudioSource PlaySound(AudioClip clip, float volume)
    {
        volume *= soundVolume;
        if (clip == null || volume <= 0.01f)
        {
            return null;
        }
        if (s_Source == null)
        {
            s_Source = new GameObject("NGUITools Sound").AddComponent<AudioSource>();
        }
        s_Source.PlayOneShot(clip, volume);
        return s_Source;
    }
}
