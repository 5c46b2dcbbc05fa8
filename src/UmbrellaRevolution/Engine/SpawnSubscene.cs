/*
 * Runs the spawn screen: a pooled crowd of person objects that wander, leave and re-enter, plus at
 * most one monster and one special guest created on event-hub messages. Start builds a pool of
 * 1500 persons, activates as many as the auto factory production rate maps to, and starts a
 * coroutine that adds one person every five seconds. Each frame Update animates or recycles every
 * active person, tops the crowd back up to the target count, drives the monster and guest, and
 * turns a tap on a monster collider into a MONSTER_DIED dispatch. HandleEvent reacts to stage,
 * monster, guest and upgrade events and plays the floating reward and damage labels. Events are
 * registered in Awake and unregistered in OnDestroy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Calnevan.Events;
using Calnevan.Ui;
using Calnevan.UmbrellaRevolution.Data;
using Calnevan.UmbrellaRevolution.Events;
using Calnevan.UmbrellaRevolution.UI;
using System;

namespace Calnevan.UmbrellaRevolution.Engine
{
    public class SpawnSubscene : Subscene, IEventListener
    {
        public AudioClip m_MonsterDieSound;
        /// <summary>
        /// Seconds between the persons that AutoSpawnPerson adds.
        /// </summary>
        const float AUTO_SPAWN_INTERVAL = 5f;
        /// <summary>
        /// Every person object is created once in InitialPersonPool and none are added later, so
        /// active persons never exceed this count.
        /// </summary>
        const int PERSON_POOL_SIZE = 1500;

        GameObject m_Person;
        GameObject[] m_MonsterPrefabs;
        GameObject[] m_SpecialGuestPrefabs;
        Camera m_InputCamera;
        GameObject m_IncrementAnimationLabel;
        /// <summary>
        /// Floating "+N" labels still on screen; LabelAnimationCompleted destroys each one once its
        /// position tween has finished.
        /// </summary>
        List<GameObject> m_LiveAnimationCountLabelList;
        /// <summary>
        /// A pooled person is either in this list or in m_PersonInactiveStack, never in both:
        /// popping from the stack adds it here, and recycling in Update removes it here and pushes
        /// it back.
        /// </summary>
        List<PersonController> m_PersonActiveList;
        Stack<PersonController> m_PersonInactiveStack;
        /// <summary>
        /// Target number of active persons, derived from the auto factory rate; Update spawns
        /// re-entering persons whenever fewer than this are active.
        /// </summary>
        int m_OnScreenPersonCount;
        MonsterController m_Monster;
        SpecialGuestController m_SpecialGuest;
        /// <summary>
        /// True from the monster's creation until it is tapped or removed; it gates tap handling
        /// and tells OnDisable whether to keep the monster object.
        /// </summary>
        bool m_MonsterAlive;
        bool m_SpecialGuestAlive;
        UILabel m_MonsterDamageLabel;
        TweenPosition m_MonsterDamageLabelTweenPos;
        TweenAlpha m_MonsterDamageLabelTweenAlpha;
        UILabel m_MonsterRewardLabel;
        TweenPosition m_MonsterRewardLabelTweenPos;
        TweenAlpha m_MonsterRewardLabelTweenAlpha;
        bool m_AutoSpawnPerson;
        SpriteRenderer m_SpawnButtonSpriteRenderer;
        /// <summary>
        /// One delegate shared by every increment label's position tween, so all of them report to
        /// the same handler.
        /// </summary>
        EventDelegate m_LabelAnimationFinishedHandler;
        /// <summary>
        /// Local scale given to pooled persons, the monster and the special guest alike.
        /// </summary>
        static Vector3 PERSON_SCALE = new Vector3(100, 100, 1);
        static Vector3 TWEEN_POSITION_TO = new Vector3(0, 200, 0);

        void Awake()
        {
            // HandleEvent picks prefabs by MonsterID - 1 and SpecialGuestID - 1, so the order of
            // these arrays decides which prefab each ID gets.
            m_MonsterPrefabs = Resources.LoadAll<GameObject>("Prefab/Monsters");
            m_SpecialGuestPrefabs = Resources.LoadAll<GameObject>("Prefab/SpecialGuests");
            RegisterEvents();
        }

        void Start()
        {
            m_PersonActiveList = new List<PersonController>();
            m_PersonInactiveStack = new Stack<PersonController>();
            m_LiveAnimationCountLabelList = new List<GameObject>();
            m_MonsterDamageLabel = transform.FindChild("MonsterDamageLabel").gameObject.GetComponent<UILabel>();
            m_MonsterDamageLabelTweenAlpha = m_MonsterDamageLabel.gameObject.GetComponent<TweenAlpha>();
            m_MonsterDamageLabelTweenPos = m_MonsterDamageLabel.gameObject.GetComponent<TweenPosition>();
            m_MonsterRewardLabel = transform.FindChild("MonsterRewardLabel").gameObject.GetComponent<UILabel>();
            m_MonsterRewardLabelTweenAlpha = m_MonsterRewardLabel.gameObject.GetComponent<TweenAlpha>();
            m_MonsterRewardLabelTweenPos = m_MonsterRewardLabel.gameObject.GetComponent<TweenPosition>();
            // Tap raycasts in Update go through this camera, so the monster collider must be
            // visible to it.
            m_InputCamera = GameObject.Find("Bottom Layer Root").transform.FindChild("Camera").GetComponent<Camera>();
            m_Person = Resources.Load("Prefab/Person") as GameObject;
            m_IncrementAnimationLabel = Resources.Load<GameObject>("Prefab/IncrementAnimationCountLabel");
            m_SpawnButtonSpriteRenderer = transform.FindChild("SpawnButton").gameObject.GetComponent<SpriteRenderer>();
            m_LabelAnimationFinishedHandler = new EventDelegate(LabelAnimationCompleted);
            // The manual factory's upgrades also select button sprites in the ITEM_UPGRADED_PURCHASED
            // handler. No upgrade leaves the prefab's default sprite.
            int upgradeItemID = GameDataManager.GetManualFactoryHighestUpgradeID(Constants.STARTING_MANUAL_FACTORY_DEFINITION_ID);
            if (upgradeItemID != Constants.INVALID_ID)
            {
                m_SpawnButtonSpriteRenderer.sprite = Resources.Load<Sprite>("Material/SpawnButtonSprite/" + upgradeItemID);
            }
            // Order matters: the pool has to be filled before anything is popped from it, and the
            // target count has to be computed before the first spawn uses it.
            InitialPersonPool();
            UpdateOnScreenPersonAmount();
            GenerateActivePersonOnScreen(m_OnScreenPersonCount, SpawnPersonAnimationType.INIT_SCENE);
            m_AutoSpawnPerson = true;
            StartCoroutine(AutoSpawnPerson());
            RefreshDateLabel();
        }

        /// <summary>
        /// Adds one person at once and then one more every AUTO_SPAWN_INTERVAL seconds while
        /// m_AutoSpawnPerson stays true; deactivating the game object stops the coroutine, which is
        /// why OnEnable starts it again.
        /// </summary>
        IEnumerator AutoSpawnPerson()
        {
            while (m_AutoSpawnPerson)
            {
                GenerateActivePersonOnScreen(1, SpawnPersonAnimationType.AUTO_SPAWN);
                yield return new WaitForSeconds(AUTO_SPAWN_INTERVAL);
            }
            yield break;
        }

        /// <summary>
        /// These keys are the ones HandleEvent switches on, and UnregisterEvents has to list the
        /// same set.
        /// </summary>
        void RegisterEvents()
        {
            EventHub.RegisterEvent("STAGE_ADVANCED", this);
            EventHub.RegisterEvent("MONSTER_APPEARED", this);
            EventHub.RegisterEvent("MONSTER_DIED", this);
            EventHub.RegisterEvent("APPLY_MONSTER_DAMAGE", this);
            EventHub.RegisterEvent("ITEM_UPGRADED_PURCHASED", this);
            EventHub.RegisterEvent("KILL_MONSTER_WHEN_OFFLINE", this);
            EventHub.RegisterEvent("MONSTER_FADED_OUT", this);
            EventHub.RegisterEvent("SPECIAL_GUEST_APPEARED", this);
            EventHub.RegisterEvent("SPECIAL_GUEST_DISAPPEARED", this);
            EventHub.RegisterEvent("SPECIAL_GUEST_FADED_OUT", this);
            EventHub.RegisterEvent("KILL_SPECIAL_GUEST_WHEN_OFFLINE", this);
        }

        void UnregisterEvents()
        {
            EventHub.UnregisterEvent("STAGE_ADVANCED", this);
            EventHub.UnregisterEvent("MONSTER_APPEARED", this);
            EventHub.UnregisterEvent("MONSTER_DIED", this);
            EventHub.UnregisterEvent("APPLY_MONSTER_DAMAGE", this);
            EventHub.UnregisterEvent("ITEM_UPGRADED_PURCHASED", this);
            EventHub.UnregisterEvent("KILL_MONSTER_WHEN_OFFLINE", this);
            EventHub.UnregisterEvent("MONSTER_FADED_OUT", this);
            EventHub.UnregisterEvent("SPECIAL_GUEST_APPEARED", this);
            EventHub.UnregisterEvent("SPECIAL_GUEST_DISAPPEARED", this);
            EventHub.UnregisterEvent("SPECIAL_GUEST_FADED_OUT", this);
            EventHub.UnregisterEvent("KILL_SPECIAL_GUEST_WHEN_OFFLINE", this);
        }

        void OnDestroy()
        {
            UnregisterEvents();
        }

        void Update()
        {
            if (m_PersonActiveList.Count > 0)
            {
                // Persons to recycle are gathered on a separate stack because m_PersonActiveList
                // cannot be changed while the foreach walks it.
                Stack<PersonController> removePersonStack = new Stack<PersonController>();
                foreach (PersonController person in m_PersonActiveList)
                {
                    GameObject obj = person.gameObject;
                    // Persons past x = ±650 or below y = -330 are recycled. Persons above the
                    // upper bound are not removed but are sent on a leaving animation, so they
                    // walk off through one of the other edges.
                    if (obj.transform.localPosition.x > 650f)
                    {
                        removePersonStack.Push(person);
                    }
                    else if (obj.transform.localPosition.x < -650f)
                    {
                        removePersonStack.Push(person);
                    }
                    else if (obj.transform.localPosition.y < -330f)
                    {
                        removePersonStack.Push(person);
                    }
                    else if (obj.transform.localPosition.y > Constants.SPAWN_SUBSCENE_SCREEN_BOUND_UP)
                    {
                        person.GenerateLeavingAnimation();
                    }
                    else if (person.IsControlling)
                    {
                        person.UpdateAnimation(Time.deltaTime);
                    }
                    else
                    {
                        if (person.LeavingDirection == LeavingDestination.UNKNOWN)
                        {
                            person.GenerateNewAnimation();
                        }
                        else
                        {
                            person.GenerateLeavingAnimation();
                        }
                    }
                }
                if (removePersonStack.Count > 0)
                {
                    while (removePersonStack.Count > 0)
                    {
                        PersonController person = removePersonStack.Pop();
                        // A recycled person's leaving direction is cleared, so after reuse it
                        // starts out wandering instead of heading straight back out.
                        person.LeavingDirection = LeavingDestination.UNKNOWN;
                        person.gameObject.SetActive(false);
                        person.ResetPosition();
                        m_PersonActiveList.Remove(person);
                        m_PersonInactiveStack.Push(person);
                    }
                }
            }
            // Refill example: with a target of 80 and 5 persons recycled this frame out of 80, 5
            // persons re-enter. Auto and click spawns can push the count above the target; the
            // delta is then negative and nothing re-enters until the surplus has left.
            int deltaAmount = m_OnScreenPersonCount - m_PersonActiveList.Count;
            if (deltaAmount > 0)
            {
                GenerateActivePersonOnScreen(deltaAmount, SpawnPersonAnimationType.PERSON_REENTER);
            }
            if (m_Monster != null)
            {
                if (m_Monster.IsControlling)
                {
                    m_Monster.UpdateAnimation(Time.deltaTime);
                }
                else
                {
                    m_Monster.GenerateNewAnimation();
                }
            }
            if (m_SpecialGuest != null)
            {
                if (m_SpecialGuest.IsControlling)
                {
                    m_SpecialGuest.UpdateAnimation(Time.deltaTime);
                }
                else
                {
                    m_SpecialGuest.GenerateNewAnimation();
                }
            }
            // Only taps that begin this frame count, and only while the monster is alive. The
            // first one whose raycast hits a collider with "Monster" in its name kills it;
            // clearing m_MonsterAlive before dispatching keeps later taps from dispatching
            // MONSTER_DIED again, and break skips the remaining touches.
            if (m_MonsterAlive && Input.touchCount > 0)
            {
                foreach (Touch touch in Input.touches)
                {
                    if (touch.phase == TouchPhase.Began)
                    {
                        Ray ray = m_InputCamera.ScreenPointToRay(touch.position);
                        RaycastHit hit;
                        if (Physics.Raycast(ray, out hit))
                        {
                            if (hit.collider.name.Contains("Monster"))
                            {
                                NGUITools.PlaySound(m_MonsterDieSound);
                                m_MonsterAlive = false;
                                EventHub.DispatchEvent(null, "MONSTER_DIED", EventArgs.Empty);
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Instantiates the whole pool up front as children of this object, so later spawns only
        /// pop and reposition objects and never instantiate.
        /// </summary>
        void InitialPersonPool()
        {
            for (int i = 0; i < PERSON_POOL_SIZE; i++)
            {
                GameObject obj = NGUITools.AddChild(gameObject, m_Person);
                obj.transform.localScale = PERSON_SCALE;
                PersonController controller = obj.GetComponent<PersonController>();
                controller.Type = PersonType.PERSON;
                controller.LeavingDirection = LeavingDestination.UNKNOWN;
                controller.ResetPosition();
                m_PersonInactiveStack.Push(controller);
            }
        }

        /// <summary>
        /// A click always adds exactly one visible person, whatever the rate; the label shows the
        /// rate as read before GainManualFactoryIncrease runs.
        /// </summary>
        public void OnSpawnButtonClicked()
        {
            double increaseAmount = GameDataManager.ManualFactoryIncreaseRate;
            GenerateIncrementAnimationLabel(increaseAmount);
            GenerateActivePersonOnScreen(1, SpawnPersonAnimationType.CLICK_SPAWN);
            GameDataManager.GainManualFactoryIncrease();
        }

        /// <summary>
        /// Activates up to addPersonAmount pooled persons, placing and animating each one according
        /// to type. Once the inactive stack is empty the remaining requests are dropped without
        /// notice.
        /// </summary>
        void GenerateActivePersonOnScreen(int addPersonAmount, SpawnPersonAnimationType type)
        {
            for (int i = 0; i < addPersonAmount; i++)
            {
                if (m_PersonInactiveStack.Count > 0)
                {
                    PersonController controller = m_PersonInactiveStack.Pop();
                    switch (type)
                    {
                        case SpawnPersonAnimationType.INIT_SCENE:
                            controller.InitRandomPosition();
                            break;
                        case SpawnPersonAnimationType.PERSON_REENTER:
                            controller.RandomPositionAndAnimation();
                            break;
                        case SpawnPersonAnimationType.CLICK_SPAWN:
                            controller.GenerateClickSpawnButtonAnimation();
                            break;
                        case SpawnPersonAnimationType.AUTO_SPAWN:
                            controller.GenerateLeavingAnimation(0f, 1f, 1f);
                            break;
                    }
                    controller.gameObject.SetActive(true);
                    // A pooled object keeps its animation source from earlier use, so it is
                    // swapped only when the current stage's person resource ID differs from the
                    // one it holds.
                    int resID = GameDataManager.GetPersonID(GameDataManager.CurrentStage);
                    if (resID != controller.ResourceID)
                    {
                        controller.UpdateAnimationSource(resID);
                    }
                    m_PersonActiveList.Add(controller);
                }
            }
        }

        /// <summary>
        /// Each click instantiates a new label that rises for 0.8 s and fades out during the last
        /// 0.4 s, because the alpha tween lasts 0.4 s and starts after a 0.4 s delay. "#,##0"
        /// rounds to a whole number with group separators, for example 1234.6 shows as "+1,235".
        /// </summary>
        void GenerateIncrementAnimationLabel(double addPersonAmount)
        {
            GameObject animationLabel = NGUITools.AddChild(gameObject, m_IncrementAnimationLabel);
            UILabel label = animationLabel.GetComponent<UILabel>();
            label.text = "+" + addPersonAmount.ToString("#,##0");
            TweenPosition tweenPos = TweenPosition.Begin(animationLabel, 0.8f, TWEEN_POSITION_TO);
            tweenPos.SetOnFinished(m_LabelAnimationFinishedHandler);
            TweenAlpha tweenAlpha = TweenAlpha.Begin(animationLabel, 0.4f, 0);
            tweenAlpha.delay = 0.4f;
            m_LiveAnimationCountLabelList.Add(animationLabel);
        }

        /// <summary>
        /// The callback does not say which label finished, so every live label is scanned and each
        /// one whose TweenPosition is no longer enabled is treated as finished and destroyed.
        /// </summary>
        void LabelAnimationCompleted()
        {
            if (m_LiveAnimationCountLabelList.Count > 0)
            {
                Stack<GameObject> removedElements = new Stack<GameObject>();
                foreach (GameObject obj in m_LiveAnimationCountLabelList)
                {
                    TweenPosition tweenPos = obj.GetComponent<TweenPosition>();
                    if (tweenPos.enabled == false)
                    {
                        removedElements.Push(obj);
                    }
                }
                if (removedElements.Count > 0)
                {
                    foreach (GameObject obj in removedElements)
                    {
                        m_LiveAnimationCountLabelList.Remove(obj);
                        Destroy(obj);
                    }
                }
            }
        }

        void UpdateOnScreenPersonAmount()
        {
            m_OnScreenPersonCount = CalculateOnScreenPerson(GameDataManager.AutoFactoryProductionRate);
        }

        /// <summary>
        /// Recomputes the target count because the auto factory rate may have changed while the
        /// screen was hidden. If a monster ID is stored but no monster object exists, for instance
        /// after OnDisable destroyed a dead one, MONSTER_APPEARED is dispatched so HandleEvent
        /// creates it again.
        /// </summary>
        void OnEnable()
        {
            UpdateOnScreenPersonAmount();
            StartCoroutine(AutoSpawnPerson());
            if (GameDataManager.MonsterID != Constants.INVALID_ID && m_Monster == null)
            {
                EventHub.DispatchEvent(null, "MONSTER_APPEARED", EventArgs.Empty);
            }
        }

        /// <summary>
        /// Maps the production rate to a person count. Rates up to 100 scale linearly to 30, so 50
        /// gives 15. Above that, each full decade past 100 adds 50 (after the twelfth decade only
        /// 10), and the part of the current decade adds a share of that step. For 5500: exponent 1,
        /// base 80, and (5500 - 1000) / 10000 * 50 = 22.5 is truncated to 22, giving 102. Every
        /// rate from 100 to 999 gives 30.
        /// </summary>
        int CalculateOnScreenPerson(double autoFactoryProduceRate)
        {
            float originalProduceValue = 0;
            // The clamp keeps the cast to float finite; a rate of 1e50 is treated as
            // float.MaxValue.
            if(autoFactoryProduceRate > float.MaxValue)
            {
                originalProduceValue = float.MaxValue;
            }
            else
            {
                originalProduceValue = (float)autoFactoryProduceRate;
            }
            int resultAmount = 0;
            if (originalProduceValue <= 100)
            {
                resultAmount = (int)(originalProduceValue / 100 * 30);
            }
            else
            {
                int exponent = (int)Mathf.Log10(originalProduceValue) - 2;
                float deltaOrder = 0;
                float exponentValue = 30;
                float exponentDeltaValue = 0;
                for (int i = 0; i <= exponent - 1; i++)
                {
                    if (i == exponent - 1)
                    {
                        if (i < 12)
                        {
                            exponentDeltaValue += 50f;
                        }
                        else
                        {
                            exponentDeltaValue += 10f;
                        }
                    }
                    if (i < 12)
                    {
                        exponentValue += 50f;
                    }
                    else
                    {
                        exponentValue += 10f;
                    }
                }
                resultAmount = (int)exponentValue;
                deltaOrder = originalProduceValue - Mathf.Pow(10, exponent + 2);
                if (deltaOrder > 0)
                {
                    deltaOrder = deltaOrder / Mathf.Pow(10, exponent + 3) * exponentDeltaValue;
                }
                resultAmount += (int)deltaOrder;
            }
            // A zero count becomes 1, so the screen always asks for at least one person, for
            // example when the rate is 2 (2 / 100 * 30 = 0.6, truncated to 0).
            return resultAmount == 0 ? 1 : resultAmount;
        }

        /// <summary>
        /// Called from Start and on STAGE_ADVANCED, so the banner always shows the current stage's
        /// date after the localized prefix.
        /// </summary>
        void RefreshDateLabel()
        {
            UILabel dateLabel = GetChildGameObject("TopBanner").transform.Find("DayLabel").GetComponent<UILabel>();
            dateLabel.text = Localization.Get("UMBRELLA_MOVEMENT") + " " + DefinitionManager.GetStageDate(GameDataManager.CurrentStage);
        }

        public void HandleEvent(object sender, string key, EventArgs args)
        {
            switch (key)
            {
                case "STAGE_ADVANCED":
                    RefreshDateLabel();
                    break;
                case "MONSTER_APPEARED":
                    // The null check stops a repeated MONSTER_APPEARED, such as the one from
                    // OnEnable, from creating a second monster.
                    if (m_Monster == null)
                    {
                        GameObject monsterPrefab = m_MonsterPrefabs[GameDataManager.MonsterID - 1];
                        m_Monster = NGUITools.AddChild(gameObject, monsterPrefab).GetComponent<MonsterController>();
                        m_Monster.transform.localScale = PERSON_SCALE;
                        m_Monster.Type = PersonType.MONSTER;
                        m_Monster.InitAnimation();
                        m_Monster.gameObject.SetActive(true);
                        m_MonsterAlive = true;
                    }
                    break;
                case "MONSTER_DIED":
                    if (m_Monster != null)
                    {
                        m_Monster.PlayDieAnimation();
                        // The reward is a percentage of the current person count, with 1 as the
                        // minimum: 2,000 persons at a ratio of 5 give 100.
                        double rewardAmount = GameDataManager.PersonCount * (DefinitionManager.GetMonsterRewardRatio(GameDataManager.MonsterID) / 100f);
                        rewardAmount = rewardAmount < 1 ? 1 : rewardAmount;
                        GameDataManager.IncrementPersonCount(rewardAmount);
                        GameDataManager.KillMonsterByHand();
                        m_MonsterRewardLabel.text = "+" + rewardAmount.ToString("#,##0");
                        m_MonsterRewardLabelTweenAlpha.ResetToBeginning();
                        m_MonsterRewardLabelTweenAlpha.PlayForward();
                        m_MonsterRewardLabelTweenPos.ResetToBeginning();
                        m_MonsterRewardLabelTweenPos.PlayForward();
                    }
                    break;
                case "APPLY_MONSTER_DAMAGE":
                    ApplyMonsterDamageEventArgs monsterArgs = (ApplyMonsterDamageEventArgs)args;
                    // This only shows the damage amount; the handler does not change the monster
                    // itself.
                    m_MonsterDamageLabel.text = "-" + monsterArgs.DamageAmount.ToString("#,##0");
                    m_MonsterDamageLabelTweenAlpha.ResetToBeginning();
                    m_MonsterDamageLabelTweenAlpha.PlayForward();
                    m_MonsterDamageLabelTweenPos.ResetToBeginning();
                    m_MonsterDamageLabelTweenPos.PlayForward();
                    break;
                case "ITEM_UPGRADED_PURCHASED":
                    int upgradeItemID = ((ItemUpgradePurchasedEventArgs)args).UpgradeDefinitionID;
                    int factoryID = DefinitionManager.GetUpgradeTargetFactoryID(upgradeItemID);
                    Sprite sprite = null;
                    // Only upgrades for the manual factory change the spawn button, and a missing
                    // sprite keeps the current one.
                    if (factoryID == Constants.STARTING_MANUAL_FACTORY_DEFINITION_ID)
                    {
                        sprite = Resources.Load<Sprite>("Material/SpawnButtonSprite/" + upgradeItemID);
                    }
                    if (sprite != null)
                    {
                        m_SpawnButtonSpriteRenderer.sprite = sprite;
                    }
                    break;
                case "KILL_MONSTER_WHEN_OFFLINE":
                // Both the offline kill and the end of the fade-out remove the monster and clear
                // the stored ID, so OnEnable does not bring it back.
                case "MONSTER_FADED_OUT":
                    if (m_Monster != null)
                    {
                        m_MonsterAlive = false;
                        Destroy(m_Monster.gameObject);
                        m_Monster = null;
                        GameDataManager.MonsterID = Constants.INVALID_ID;
                    }
                    break;
                case "SPECIAL_GUEST_APPEARED":
                    if (m_SpecialGuest == null)
                    {
                        GameObject specialGuestPrefab = m_SpecialGuestPrefabs[GameDataManager.SpecialGuestID - 1];
                        m_SpecialGuest = NGUITools.AddChild(gameObject, specialGuestPrefab).GetComponent<SpecialGuestController>();
                        m_SpecialGuest.transform.localScale = PERSON_SCALE;
                        m_SpecialGuest.Type = PersonType.SPECIAL_GUEST;
                        m_SpecialGuest.InitAnimation();
                        m_SpecialGuest.gameObject.SetActive(true);
                        m_SpecialGuestAlive = true;
                    }
                    break;
                case "SPECIAL_GUEST_DISAPPEARED":
                    if (m_SpecialGuest != null)
                    {
                        // While the screen is active the guest plays its die animation and stays
                        // until its fade-out event arrives; while hidden it is destroyed at once.
                        // In both cases the stored guest ID is left unchanged.
                        if (gameObject.activeSelf)
                        {
                            m_SpecialGuest.PlayDieAnimation();
                        }
                        else
                        {
                            Destroy(m_SpecialGuest.gameObject);
                            m_SpecialGuest = null;
                        }
                        m_SpecialGuestAlive = false;
                    }
                    break;
                case "KILL_SPECIAL_GUEST_WHEN_OFFLINE":
                // Unlike SPECIAL_GUEST_DISAPPEARED, this also clears the stored guest ID.
                case "SPECIAL_GUEST_FADED_OUT":
                    if (m_SpecialGuest != null)
                    {
                        m_SpecialGuestAlive = false;
                        Destroy(m_SpecialGuest.gameObject);
                        m_SpecialGuest = null;
                        GameDataManager.SpecialGuestID = Constants.INVALID_ID;
                    }
                    break;
            }
        }

        /// <summary>
        /// When the screen is hidden, a monster or guest that is dead but still animating is
        /// destroyed, while a living one is kept so that it is still present when the screen is
        /// shown again.
        /// </summary>
        void OnDisable()
        {
            if (!m_MonsterAlive && m_Monster != null)
            {
                Destroy(m_Monster.gameObject);
                m_Monster = null;
            }
            if (!m_SpecialGuestAlive && m_SpecialGuest != null)
            {
                Destroy(m_SpecialGuest.gameObject);
                m_SpecialGuest = null;
            }
        }

        /// <summary>
        /// Destroys the monster after delay seconds if one still exists. Unlike the fade-out
        /// handler, it leaves m_MonsterAlive and GameDataManager.MonsterID unchanged.
        /// </summary>
        IEnumerator KillMonsterObj(float delay)
        {
            yield return new WaitForSeconds(delay);
            if (m_Monster != null)
            {
                Destroy(m_Monster.gameObject);
                m_Monster = null;
            }
            yield break;
        }

        public void OnShareButtonClicked()
        {
            EventHub.DispatchEvent(null, "SHOW_SHARE_MESSAGE", EventArgs.Empty);
        }
    }
}
