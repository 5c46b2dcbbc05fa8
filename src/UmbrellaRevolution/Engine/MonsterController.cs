/*
 * Gives monsters their own movement on top of PersonController. A monster appears at a random
 * point kept inside the spawn bounds and fades in over 2 seconds. It then wanders to new random
 * points inside the same bounds over 2–5 seconds each. On death it switches the animator to its
 * dead state and stops moving, then fades out after a second and reports MONSTER_FADED_OUT through
 * the base fade-out hook.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Calnevan.Events;
using Calnevan.UmbrellaRevolution.Data;
using Calnevan.UmbrellaRevolution.Events;

namespace Calnevan.UmbrellaRevolution.Engine
{
    public class MonsterController : PersonController
    {
        /// <summary>
        /// X is inset by half the size on each side and the top by the full size; z is set equal to
        /// y, as in the base class.
        /// </summary>
        public void InitAnimation()
        {
            float newX = UnityEngine.Random.Range(Constants.SPAWN_SUBSCENE_SCREEN_BOUND_LEFT + GetSize() * 0.5f, Constants.SPAWN_SUBSCENE_SCREEN_BOUND_RIGHT - GetSize() * 0.5f);
            float newY = UnityEngine.Random.Range(Constants.SPAWN_SUBSCENE_SCREEN_BOUND_DOWN, Constants.SPAWN_SUBSCENE_SCREEN_BOUND_UP - GetSize());

            gameObject.transform.localPosition = new Vector3(newX, newY, newY);

            GenerateNewAnimation(0, 1f, 2f);
        }

        /// <summary>
        /// Unlike the base version, this picks an absolute point in the bounds and turns it into an
        /// offset from the current position, so the leaving direction plays no part.
        /// </summary>
        public override void GenerateNewAnimation(float alphaFrom = -1, float alphaTo = -1, float alphaDuration = -1)
        {
            float newX = UnityEngine.Random.Range(Constants.SPAWN_SUBSCENE_SCREEN_BOUND_LEFT + GetSize() * 0.5f, Constants.SPAWN_SUBSCENE_SCREEN_BOUND_RIGHT - GetSize() * 0.5f);
            float newY = UnityEngine.Random.Range(Constants.SPAWN_SUBSCENE_SCREEN_BOUND_DOWN, Constants.SPAWN_SUBSCENE_SCREEN_BOUND_UP - GetSize());

            Vector3 diff = new Vector3(newX, newY) - gameObject.transform.localPosition;

            float duration = UnityEngine.Random.Range(2f, 5f);

            SetAnimationParameters(diff.x, diff.y, duration, -1, alphaFrom, alphaTo, alphaDuration);
        }
        
        public void PlayDieAnimation()
        {
            m_Animator.SetBool("IsDead", true);
            m_Animator.enabled = true;
            // UpdateAnimation moves the sprite only while this is above 0, so -1 halts movement at
            // once.
            m_DurationPos = -1;

            StartCoroutine(TweenSpriteAlpha(1));
        }

        private IEnumerator TweenSpriteAlpha(float delay)
        {
            yield return new WaitForSeconds(1);
            // Zero offset with a fade from 1 to 0 over 1 second; when the fade reaches 0,
            // UpdateAnimation calls ControllerFadedOut.
            SetAnimationParameters(0, 0, 0, 0, 1, 0, 1);
        }

        protected override void ControllerFadedOut()
        {
            EventHub.DispatchEvent(null, "MONSTER_FADED_OUT", EventArgs.Empty);
        }
    }
}
