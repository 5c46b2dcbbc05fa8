/*
 * Base class for UI behaviours built on EventDispatcher. It gives subclasses a child lookup by
 * name, layer assignment over a whole hierarchy, and one-shot sound playback that depends on the
 * global sound-effect setting.
 */
using UnityEngine;
using Calnevan.Events;
using Calnevan.UmbrellaRevolution.Data;
using Calnevan.Ui;

namespace Calnevan.Ui
{
    public class UIComponent : EventDispatcher
    {
        /// <summary>
        /// Searches this object and all its descendants, inactive ones included, and returns the
        /// first whose name matches exactly, or null if none does.
        /// </summary>
        protected GameObject GetChildGameObject(string targetName)
        {
            GameObject targetGameObject = null;
            Transform[] transforms = gameObject.GetComponentsInChildren<Transform>(true);
            foreach (Transform transform in transforms)
            {
                if (transform.name == targetName)
                {
                    targetGameObject = transform.gameObject;
                    break;
                }
            }
            return targetGameObject;
        }

        internal void PlaySoundEffect(AudioClip audioClip)
        {
            // Both overloads play nothing when sound effects are off or the argument is null.
            if (Sound.SoundConfiguration.IsSoundEffectEnabled && audioClip != null)
            {
                audio.PlayOneShot(audioClip);
            }
        }

        internal void PlaySoundEffect(AudioSource audioSource)
        {
            if (Sound.SoundConfiguration.IsSoundEffectEnabled && audioSource != null)
            {
                // The source is enabled, yet its clip is played through this component's own audio
                // rather than through the source itself.
                audioSource.enabled = true;
                audio.PlayOneShot(audioSource.clip);
            }
        }

        protected static void SetLayerRecursively(GameObject go, int layerNumber)
        {
            foreach (Transform trans in go.GetComponentsInChildren<Transform>(true))
            {
                trans.gameObject.layer = layerNumber;
            }
        }
    }
}
