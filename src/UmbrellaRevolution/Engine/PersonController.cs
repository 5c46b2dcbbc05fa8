/*
 * Moves a sprite character around the spawn area by hand rather than by animator motion.
 * SetAnimationParameters turns an offset into a destination, a per-second step, a duration, a
 * start delay and an optional alpha fade. UpdateAnimation, called from outside with each frame's
 * deltaTime, advances all of these. The public entry points choose the offset: random wandering,
 * steps toward an exit side once a leaving direction is set, entry from a screen edge, or a walk
 * out from the spawn button. Position z is kept equal to y throughout.
 */
using System;
using UnityEngine;
using Calnevan.UmbrellaRevolution.Data;

namespace Calnevan.UmbrellaRevolution.Engine
{
    public class PersonController : MonoBehaviour
    {
        /// <summary>
        /// Bounds of each axis offset for a wandering step; RandomPositionAndAnimation also uses
        /// the minimum as a 200-unit inward move.
        /// </summary>
        protected const float RELATIVE_DESTINATION_MIN = -200f;
        protected const float RELATIVE_DESTINATION_MAX = 200f;

        /// <summary>
        /// Passed to the int overload of Random.Range, whose maximum is exclusive, so random delays
        /// are whole seconds from 0 to 3.
        /// </summary>
        protected const int DELAY_MAX = 4;

        protected const float DURATION_MIN = 2f;
        protected const float DURATION_MAX = 4f;

        public Animator m_Animator;
        public SpriteRenderer m_SpriteRenderer;

        /// <summary>
        /// Seconds left before a move begins; movement waits until this reaches 0 or below.
        /// </summary>
        protected float m_Delay;

        /// <summary>
        /// Movement per second on each axis, with z stepping the same as y.
        /// </summary>
        protected Vector3 m_DestinationStep;

        protected Vector3 m_Destination;

        /// <summary>
        /// Seconds of movement left; 0 or below means the sprite is not moving.
        /// </summary>
        protected float m_DurationPos;

        protected bool m_IsControlling;

        /// <summary>
        /// Fade state: m_DurationAlpha is seconds left, m_AlphaStep is alpha change per second, and
        /// m_AlphaTo is the value set exactly when the fade ends.
        /// </summary>
        protected float m_AlphaTo;
        protected float m_AlphaStep;
        protected float m_DurationAlpha;
        protected PersonType m_PersonType = PersonType.UNKNOWN;

        private LeavingDestination m_LeavingDestination = LeavingDestination.UNKNOWN;

        /// <summary>
        /// z equals y here, as in every position this class sets.
        /// </summary>
        protected static Vector3 INITIAL_POSITION = new Vector3(0, 205, 205);
        /// <summary>
        /// A 180-degree turn about Y mirrors the sprite to face left.
        /// </summary>
        protected static Quaternion FACE_LEFT = Quaternion.Euler(0, -180, 0);
        protected static Quaternion FACE_RIGHT = Quaternion.Euler(0, 0, 0);

        private void Awake()
        {
            // Replaces any Animator assigned in the inspector with the one on this same object.
            m_Animator = gameObject.GetComponent<Animator>();
        }

        public bool IsControlling
        {
            get
            {
                return m_IsControlling;
            }
            set
            {
                m_IsControlling = value;
            }
        }

        public PersonType Type
        {
            get
            {
                return m_PersonType;
            }

            set
            {
                m_PersonType = value;
            }
        }

        public int ResourceID
        {
            get
            {
                // Read back from the animator's integer parameter set by UpdateAnimationSource,
                // not stored in a field.
                return m_Animator.GetInteger("ResourceID");
            }
        }

        public LeavingDestination LeavingDirection
        {
            get
            {
                return m_LeavingDestination;
            }

            set
            {
                m_LeavingDestination = value;
            }
        }

        /// <summary>
        /// Places the sprite anywhere inside the spawn bounds, then starts a wandering move with no
        /// fade.
        /// </summary>
        public void InitRandomPosition()
        {
            float newX = UnityEngine.Random.Range(Constants.SPAWN_SUBSCENE_SCREEN_BOUND_LEFT, Constants.SPAWN_SUBSCENE_SCREEN_BOUND_RIGHT);
            float newY = UnityEngine.Random.Range(Constants.SPAWN_SUBSCENE_SCREEN_BOUND_DOWN, Constants.SPAWN_SUBSCENE_SCREEN_BOUND_UP);

            gameObject.transform.localPosition = new Vector3(newX, newY, newY);
            GenerateNewAnimation(-1, -1, -1);
        }

        /// <summary>
        /// Int Range(0, 3) gives side 0, 1 or 2: start below the bottom edge, beyond the left edge
        /// or beyond the right edge. The move is the start's direction from the origin times -200,
        /// so it heads 200 units inward: a start at (-400, 0) has direction (-1, 0) and moves by
        /// (200, 0).
        /// </summary>
        public void RandomPositionAndAnimation()
        {
            float newX = 0;
            float newY = 0;

            int side = UnityEngine.Random.Range(0, 3);
            switch (side)
            {
                case 0:
                    newX = UnityEngine.Random.Range(Constants.SPAWN_SUBSCENE_SCREEN_BOUND_LEFT + GetSize(), Constants.SPAWN_SUBSCENE_SCREEN_BOUND_RIGHT - GetSize());
                    newY = Constants.SPAWN_SUBSCENE_SCREEN_BOUND_DOWN - GetSize();
                    break;
                case 1:
                    newX = Constants.SPAWN_SUBSCENE_SCREEN_BOUND_LEFT - GetSize() * 0.5f;
                    newY = UnityEngine.Random.Range(Constants.SPAWN_SUBSCENE_SCREEN_BOUND_DOWN + GetSize(), Constants.SPAWN_SUBSCENE_SCREEN_BOUND_UP - GetSize());
                    break;
                case 2:
                    newX = Constants.SPAWN_SUBSCENE_SCREEN_BOUND_RIGHT + GetSize() * 0.5f;
                    newY = UnityEngine.Random.Range(Constants.SPAWN_SUBSCENE_SCREEN_BOUND_DOWN + GetSize(), Constants.SPAWN_SUBSCENE_SCREEN_BOUND_UP - GetSize());
                    break;
            }

            // Keeps the start under the 280 top limit.
            if (newY > Constants.SPAWN_SUBSCENE_SCREEN_BOUND_UP)
            {
                newY = Constants.SPAWN_SUBSCENE_SCREEN_BOUND_UP;
            }

            gameObject.transform.localPosition = new Vector3(newX, newY, newY);

            Vector3 fromOriginToDesiredPos = gameObject.transform.localPosition - Vector3.zero;
            Vector3 fromOriginToDesiredPosNormal = fromOriginToDesiredPos.normalized;

            SetAnimationParameters(fromOriginToDesiredPosNormal.x * RELATIVE_DESTINATION_MIN, fromOriginToDesiredPosNormal.y * RELATIVE_DESTINATION_MIN, -1, -1, -1, -1, -1);
        }

        public void ResetPosition()
        {
            gameObject.transform.localPosition = INITIAL_POSITION;
        }

        /// <summary>
        /// Returns -1 for UNKNOWN or any type not listed, which still shifts the bounds that
        /// callers compute from it by one unit or half a unit.
        /// </summary>
        protected float GetSize()
        {
            float result = -1;

            switch (m_PersonType)
            {
                case PersonType.PERSON:
                    result = Constants.PERSON_SIZE;
                    break;
                case PersonType.MONSTER:
                    result = Constants.MONSTER_SIZE;
                    break;
                case PersonType.SPECIAL_GUEST:
                    result = Constants.SPECIAL_GUEST_SIZE;
                    break;
            }

            return result;
        }

        /// <summary>
        /// While no leaving direction is set, the offset is random within ±200 on each axis. With a
        /// direction set, a far point beyond that side is added to the current position, its
        /// normalized direction gives each axis's sign, and the size is drawn from 100 up to 600
        /// times that axis's share: a point at (850, 50, 50) normalizes to x ≈ 0.997, so newX falls
        /// between 100 and about 598. Both branches clamp newY so the target never rises above the
        /// top bound.
        /// </summary>
        public virtual void GenerateNewAnimation(float alphaFrom = -1, float alphaTo = -1, float alphaDuration = -1)
        {
            float newX = 0;
            float newY = 0;

            if (m_LeavingDestination == LeavingDestination.UNKNOWN)
            {
                newX = UnityEngine.Random.Range(RELATIVE_DESTINATION_MIN, RELATIVE_DESTINATION_MAX);
                newY = UnityEngine.Random.Range(RELATIVE_DESTINATION_MIN, RELATIVE_DESTINATION_MAX);

                if (newY + gameObject.transform.localPosition.y > Constants.SPAWN_SUBSCENE_SCREEN_BOUND_UP)
                {
                    newY = Constants.SPAWN_SUBSCENE_SCREEN_BOUND_UP - gameObject.transform.localPosition.y;
                }
            }
            else
            {
                Vector3 exitOffset = Vector3.zero;

                float destinationX = 0;
                float destinationY = 0;

                switch (m_LeavingDestination)
                {
                    case LeavingDestination.LEFT:
                        destinationX = -750;
                        destinationY = UnityEngine.Random.Range(Constants.SPAWN_SUBSCENE_SCREEN_BOUND_DOWN, Constants.SPAWN_SUBSCENE_SCREEN_BOUND_UP);

                        exitOffset = new Vector3(destinationX, destinationY, destinationY);
                        break;
                    case LeavingDestination.RIGHT:
                        destinationX = 750;
                        destinationY = UnityEngine.Random.Range(Constants.SPAWN_SUBSCENE_SCREEN_BOUND_DOWN, Constants.SPAWN_SUBSCENE_SCREEN_BOUND_UP);

                        exitOffset = new Vector3(destinationX, destinationY, destinationY);
                        break;
                    case LeavingDestination.DOWN:
                    default:
                        destinationX = UnityEngine.Random.Range(Constants.SPAWN_SUBSCENE_SCREEN_BOUND_LEFT, Constants.SPAWN_SUBSCENE_SCREEN_BOUND_RIGHT);
                        destinationY = -380f;

                        exitOffset = new Vector3(destinationX, destinationY, destinationY);
                        break;

                }

                Vector3 desiredPosition = exitOffset + gameObject.transform.localPosition;
                Vector3 originToDesiredPosition = desiredPosition.normalized;

                // The step's size is drawn from the direction's size, and it takes the
                // direction's sign, so it always heads toward the exit.
                newX = Mathf.Sign(originToDesiredPosition.x) * UnityEngine.Random.Range(100, RELATIVE_DESTINATION_MAX * Mathf.Abs(originToDesiredPosition.x) * 3f);
                newY = Mathf.Sign(originToDesiredPosition.y) * UnityEngine.Random.Range(100, RELATIVE_DESTINATION_MAX * Mathf.Abs(originToDesiredPosition.y) * 3f);

                if (newY + gameObject.transform.localPosition.y > Constants.SPAWN_SUBSCENE_SCREEN_BOUND_UP)
                {
                    newY = Constants.SPAWN_SUBSCENE_SCREEN_BOUND_UP - gameObject.transform.localPosition.y;
                }
            }
            
            SetAnimationParameters(newX, newY, -1, -1, alphaFrom, alphaTo, alphaDuration);
        }

        /// <summary>
        /// Picks a random side only if none is set; the choice then stays on the object, so every
        /// later GenerateNewAnimation call keeps heading the same way.
        /// </summary>
        public void GenerateLeavingAnimation(float alphaFrom = -1, float alphaTo = -1, float alphaDuration = -1)
        {
            if (m_LeavingDestination == LeavingDestination.UNKNOWN)
            {
                m_LeavingDestination = (LeavingDestination)UnityEngine.Random.Range(0, 3);
            }

            GenerateNewAnimation(alphaFrom, alphaTo, alphaDuration);
        }

        /// <summary>
        /// An alphaTo of -1 means no fade: the sprite is set to opaque white. Otherwise alpha
        /// starts at alphaFrom and changes linearly: 0 to 1 over 2 s is 0.5 per second. A negative
        /// duration or delay is replaced by a random one. An offset of (200, -100) over 4 s steps
        /// (50, -25, -25) per second. The animator is switched off and IsControlling set until
        /// UpdateAnimation runs the move.
        /// </summary>
        protected void SetAnimationParameters(float newX, float newY, float duration, float delay, float alphaFrom, float alphaTo, float alphaDuration)
        {
            if (alphaTo != -1)
            {
                m_SpriteRenderer.color = new Color(1, 1, 1, alphaFrom);
                m_AlphaStep = (alphaTo - alphaFrom) / alphaDuration;
                m_DurationAlpha = alphaDuration;
                m_AlphaTo = alphaTo;
            }
            else
            {
                m_SpriteRenderer.color = Color.white;
                m_DurationAlpha = 0;
            }

            m_Destination = new Vector3(gameObject.transform.localPosition.x + newX, gameObject.transform.localPosition.y + newY, gameObject.transform.localPosition.z + newY);

            if (duration >= 0)
            {
                m_DurationPos = duration;
            }
            else
            {
                m_DurationPos = UnityEngine.Random.Range(DURATION_MIN, DURATION_MAX);
            }

            m_DestinationStep = new Vector3(newX / m_DurationPos, newY / m_DurationPos, newY / m_DurationPos);

            if (delay >= 0)
            {
                m_Delay = delay;
            }
            else
            {
                m_Delay = UnityEngine.Random.Range(0, DELAY_MAX);
            }

            m_Animator.enabled = false;
            m_IsControlling = true;
        }

        public void UpdateAnimationSource(int resourceID)
        {
            m_Animator.SetInteger("ResourceID", resourceID);
        }

        /// <summary>
        /// Starts from INITIAL_POSITION and aims just past the bottom, left or right edge, with
        /// zero delay so the move begins on the next update.
        /// </summary>
        public void GenerateClickSpawnButtonAnimation()
        {
            gameObject.transform.localPosition = INITIAL_POSITION;

            float newX = 0;
            float newY = 0;

            int side = UnityEngine.Random.Range(0, 3);
            switch (side)
            {
                case 0:
                    newX = UnityEngine.Random.Range(Constants.SPAWN_SUBSCENE_SCREEN_BOUND_LEFT - GetSize(), Constants.SPAWN_SUBSCENE_SCREEN_BOUND_RIGHT + GetSize());
                    newY = Constants.SPAWN_SUBSCENE_SCREEN_BOUND_DOWN - GetSize() * 2;
                    break;
                case 1:
                    newX = Constants.SPAWN_SUBSCENE_SCREEN_BOUND_LEFT - GetSize();
                    newY = UnityEngine.Random.Range(Constants.SPAWN_SUBSCENE_SCREEN_BOUND_DOWN - GetSize(), 0);
                    break;
                case 2:
                    newX = Constants.SPAWN_SUBSCENE_SCREEN_BOUND_RIGHT + GetSize();
                    newY = UnityEngine.Random.Range(Constants.SPAWN_SUBSCENE_SCREEN_BOUND_DOWN - GetSize(), 0);
                    break;
            }


            Vector3 diff = new Vector3(newX, newY, newY) - gameObject.transform.localPosition;
            SetAnimationParameters(diff.x, diff.y, -1, 0, -1, -1, -1);
        }

        /// <summary>
        /// For people only, switches the animation to the current stage's person id, writing the
        /// parameter only when it differs from the current one.
        /// </summary>
        private void OnEnable()
        {
            if (m_PersonType == PersonType.PERSON)
            {
                int resourceID = GameDataManager.GetPersonID(GameDataManager.CurrentStage);
                if (resourceID != ResourceID)
                {
                    UpdateAnimationSource(resourceID);
                }
            }
        }

        /// <summary>
        /// Called by UpdateAnimation when a fade ends at exactly 0; the base does nothing, and
        /// subclasses report their own event.
        /// </summary>
        protected virtual void ControllerFadedOut()
        {

        }

        /// <summary>
        /// The fade runs on its own clock alongside delay and movement. During the delay the
        /// animator is held off. Movement starts only on a call after the delay has reached 0 or
        /// below, since the two branches are exclusive. Each moving frame adds step times
        /// deltaTime, so 0.02 s at (50, -25) moves (1, -0.5). A zero x step leaves the facing
        /// unchanged.
        /// </summary>
        public void UpdateAnimation(float deltaTime)
        {
            if (m_DurationAlpha > 0)
            {
                m_DurationAlpha -= deltaTime;
                if (m_DurationAlpha <= 0)
                {
                    m_DurationAlpha = 0;
                    m_SpriteRenderer.color = new Color(1, 1, 1, m_AlphaTo);

                    if (m_AlphaTo == 0)
                    {
                        ControllerFadedOut();
                    }
                }
                else
                {
                    float currentAlpha = m_SpriteRenderer.color.a;
                    m_SpriteRenderer.color = new Color(1, 1, 1, currentAlpha + m_AlphaStep * deltaTime);
                }
            }

            if (m_Delay > 0)
            {
                if (m_Animator.enabled)
                {
                    m_Animator.enabled = false;
                }

                m_Delay -= deltaTime;
            }
            else if (m_DurationPos > 0)
            {
                m_DurationPos -= deltaTime;

                if (m_DurationPos <= 0)
                {
                    if (m_Animator.enabled)
                    {
                        m_Animator.enabled = false;
                    }

                    m_IsControlling = false;
                    // Snapping to the stored destination removes any error piled up from per-frame
                    // steps and ends the move with IsControlling false.
                    gameObject.transform.localPosition = m_Destination;
                }
                else
                {
                    if (!m_Animator.enabled)
                    {
                        m_Animator.enabled = true;
                    }

                    if (m_DestinationStep.x > 0)
                    {
                        this.gameObject.transform.localRotation = FACE_RIGHT;
                    }
                    else if (m_DestinationStep.x < 0)
                    {
                        this.gameObject.transform.localRotation = FACE_LEFT;
                    }

                    float currentX = gameObject.transform.localPosition.x;
                    float currentY = gameObject.transform.localPosition.y;

                    currentX += m_DestinationStep.x * deltaTime;
                    currentY += m_DestinationStep.y * deltaTime;
                    gameObject.transform.localPosition = new Vector3(currentX, currentY, currentY);
                }
            }
        }
    }
}
