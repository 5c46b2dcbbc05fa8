/*
 * Static helpers that play a clip through NGUITools.PlaySound, returning null without playing when
 * the clip is null; the one-argument form uses volume 0.5.
 */
using UnityEngine;

namespace Calnevan.UmbrellaRevolution.Engine
{
    public class SoundManager
    {
        public static AudioSource PlaySound(AudioClip sound)
        {
            return sound == null ? null : NGUITools.PlaySound(sound, 0.5f);
        }

        public static AudioSource PlaySound(AudioClip sound, float volume)
        {
            return sound == null ? null : NGUITools.PlaySound(sound, volume);
        }
    }
}
