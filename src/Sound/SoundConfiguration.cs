/*
 * Stores the music and sound-effect on/off flags in PlayerPrefs as the integers 1 and 0, and both
 * flags default to enabled when nothing has been saved. Initialize copies the stored sound-effect
 * flag into NGUI's sound volume, so it belongs at startup.
 */
using UnityEngine;

namespace Calnevan.Sound
{
    public static class SoundConfiguration
    {
        private const int TRUE = 1;
        private const int FALSE = 0;
        private const string TAG_IS_MUSIC_ENABLED = "music";
        private const string TAG_IS_SFX_ENABLED = "sfx";

        public static void Initialize()
        {
            NGUITools.soundVolume = IsSoundEffectEnabled ? 1f : 0f;
        }

        public static bool IsMusicEnabled
        {
            get
            {
                // Any stored value other than 1 reads as false.
                return PlayerPrefs.GetInt(TAG_IS_MUSIC_ENABLED, TRUE) == TRUE ? true : false;
            }
            set
            {
                PlayerPrefs.SetInt(TAG_IS_MUSIC_ENABLED, value ? TRUE : FALSE);
                // Each change is saved to disk right away.
                PlayerPrefs.Save();
            }
        }

        public static bool IsSoundEffectEnabled
        {
            get
            {
                return PlayerPrefs.GetInt(TAG_IS_SFX_ENABLED, TRUE) == TRUE ? true : false;
            }
            set
            {
                // Only the sound-effect setter changes the volume. The music flag is only stored.
                NGUITools.soundVolume = value ? 1f : 0f;

                PlayerPrefs.SetInt(TAG_IS_SFX_ENABLED, value ? TRUE : FALSE);
                PlayerPrefs.Save();
            }
        }
    }
}
