/*
 * Runs the game's timed simulation on top of the static GameDataManager. Four coroutines share the
 * m_UpdateCoroutine flag: they grow the person count from the auto-production rate, count down to
 * monster and special guest appearances, and save on an interval. On start and on resume it
 * cancels the pending notification, credits time spent away through CheckTimeDifference, and
 * restarts the loops. On pause it clears the flag, schedules a notification, stamps the save time
 * and saves. It also listens on EventHub for factory upgrades, which may advance the stage and
 * unhide factories, and for shares, which start a two-minute bonus.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;
using Calnevan.Events;
using Calnevan.UmbrellaRevolution.Data;
using Calnevan.UmbrellaRevolution.Events;

namespace Calnevan.UmbrellaRevolution.Engine
{
    public class GameService : MonoBehaviour, IEventListener
    {
        /// <summary>
        /// Played through NGUITools only when MonsterControllingLogic spawns a monster during live
        /// play; monsters set up by ApplyMonsterAppearedData after time away play no sound.
        /// </summary>
        public AudioClip m_MonsterAppearSound;

        /// <summary>
        /// Shared loop condition of all four coroutines; clearing it lets each loop exit after its
        /// current wait, and Start and the resume branch set it back to true before restarting
        /// them.
        /// </summary>
        private bool m_UpdateCoroutine;

        #region monobehaviour

        private void Start()
        {
            // Removes the reminder scheduled by a previous pause, since the player is back in the
            // game.
            CancelLocalNotification();
            RegisterEvents();

            // Must be true before the coroutines start, or each while loop would exit on its first
            // check.
            m_UpdateCoroutine = true;


            // Fresh countdowns are drawn on every start, replacing any stored values before the
            // loops read them.
            GenerateMonsterAppearTime();
            GenerateSpecialGuestAppearTime();

            // Clears any coroutines left over before the loops start, so each loop runs
            // exactly once.
            StopAllCoroutines();
            StartCoroutine(UpdatePersonCount());
            StartCoroutine(MonsterControllingLogic());
            StartCoroutine(SpecialGuestControllingLogic());
            StartCoroutine(GameSavingCoroutine());

            // A first run shows the starting stage message and has no saved time to credit; any
            // later run credits the time since the last stamp.
            if (Configuration.IsFirstTime)
            {
                EventHub.DispatchEvent(this, "SHOW_MESSAGE", new ShowMessageEventArgs(Constants.STARTING_STAGE_ID));
            }
            else
            {
                CheckTimeDifference();
            }
        }

        private void OnDestroy()
        {
            m_UpdateCoroutine = false;

            // Pairs with RegisterEvents in Start, so the hub stops delivering events to this
            // object once it is destroyed.
            UnregisterEvents();
        }

        #endregion

        #region IEventListener
        private void RegisterEvents()
        {
            EventHub.RegisterEvent("FACTORY_UPGRADED", this);
            EventHub.RegisterEvent("GAME_SHARED", this);
        }

        private void UnregisterEvents()
        {
            EventHub.UnregisterEvent("FACTORY_UPGRADED", this);
            EventHub.UnregisterEvent("GAME_SHARED", this);
        }

        /// <summary>
        /// Only the two keys registered in RegisterEvents are handled; any other key falls through
        /// the switch untouched.
        /// </summary>
        public void HandleEvent(object sender, string key, EventArgs args)
        {
            switch (key)
            {
                case "FACTORY_UPGRADED":
                    // GoToNextStage's result decides everything: on false the upgrade changes
                    // nothing here. On true, STAGE_ADVANCED goes out before the new stage's
                    // factories are unhidden, and the stage message is shown only when the stage
                    // has a factory list.
                    if (GameDataManager.GoToNextStage())
                    {
                        int stageNumber = GameDataManager.CurrentStage;
                        EventHub.DispatchEvent(this, "STAGE_ADVANCED", EventArgs.Empty);

                        ReadOnlyCollection<int> availableFactoryList = DefinitionManager.GetAvailableFactoryList(stageNumber);
                        if (availableFactoryList != null)
                        {
                            foreach (int factoryID in availableFactoryList)
                            {
                                GameDataManager.UnhideFactory(factoryID);
                                EventHub.DispatchEvent(this, "FACTORY_UNHIDDEN", new FactoryUnhiddenEventArgs(factoryID));
                            }

                            EventHub.DispatchEvent(this, "SHOW_MESSAGE", new ShowMessageEventArgs(stageNumber));
                        }
                    }
                    break;
                case "GAME_SHARED":
                    StartBonusTime();
                    break;
            }
        }
        #endregion

        /// <summary>
        /// The flag is set before BONUS_STARTED goes out, so listeners already read the bonus as
        /// on; EndBonusTime turns it off 120 seconds later.
        /// </summary>
        private void StartBonusTime()
        {
            GameDataManager.IsBonusTimeOn = true;
            StartCoroutine(EndBonusTime());
            EventHub.DispatchEvent(this, "BONUS_STARTED", EventArgs.Empty);
        }

        private IEnumerator EndBonusTime()
        {
            // 2 * 60 = 120 seconds, measured in scaled game time by WaitForSeconds.
            yield return new WaitForSeconds(2 * 60);
            GameDataManager.IsBonusTimeOn = false;
            EventHub.DispatchEvent(this, "BONUS_ENDED", EventArgs.Empty);
        }

        /// <summary>
        /// Credits rate times the measured seconds since the last tick, not an assumed 0.05, so
        /// late ticks still give the right total: rate 3 with 0.06 s elapsed adds 0.18. lastTime
        /// advances even when the rate is 0, so production starting later is not credited for time
        /// that passed while it was off.
        /// </summary>
        private IEnumerator UpdatePersonCount()
        {
            float lastTime = Time.time;
            while (m_UpdateCoroutine)
            {
                float now = Time.time;
                if(GameDataManager.AutoFactoryProductionRate > 0 && lastTime != now)
                {
                    GameDataManager.IncrementPersonCount(GameDataManager.AutoFactoryProductionRate * (now - lastTime));
                }

                // False alarm. Do not put this within "if"
                lastTime = now;

                yield return new WaitForSeconds(0.05f);
            }
        }

        /// <summary>
        /// Waits before the first save, so no save happens at start; GameTime is stamped just
        /// before each save so the saved file carries the moment it was written.
        /// </summary>
        private IEnumerator GameSavingCoroutine()
        {
            while (m_UpdateCoroutine)
            {
                yield return new WaitForSeconds(Constants.SAVE_GAME_INTERVAL);
                GameDataManager.GameTime = GetSystemTime();
                GameDataManager.SaveGame();
            }
        }

        /// <summary>
        /// With no monster present, each tick subtracts DAMAGE_INTERVAL from the countdown, the
        /// same amount it waits, so the countdown is in seconds: a countdown of 10 with an interval
        /// of 2 reaches 0 on the fifth tick. On reaching 0 or below it spawns a stage monster,
        /// announces it and draws the next countdown. While a monster is present the countdown
        /// pauses and ApplyMonsterDamage runs once per tick instead.
        /// </summary>
        private IEnumerator MonsterControllingLogic()
        {
            while (m_UpdateCoroutine)
            {
                if (GameDataManager.MonsterID == Constants.INVALID_ID)
                {
                    // The guard keeps a countdown already at or below zero from going further
                    // negative; such a value spawns a monster on the next check.
                    if (GameDataManager.MonsterAppearingTime > 0)
                    {
                        GameDataManager.MonsterAppearingTime -= Constants.DAMAGE_INTERVAL;
                    }

                    if (GameDataManager.MonsterAppearingTime <= 0)
                    {
                        GameDataManager.MonsterID = GameDataManager.GetMonsterID(GameDataManager.CurrentStage);

                        EventHub.DispatchEvent(null, "MONSTER_APPEARED", EventArgs.Empty);
                        NGUITools.PlaySound(m_MonsterAppearSound);

                        GenerateMonsterAppearTime();
                    }
                }
                else
                {
                    GameDataManager.ApplyMonsterDamage();
                }

                yield return new WaitForSeconds(Constants.DAMAGE_INTERVAL);
            }
        }

        /// <summary>
        /// Same scheme as the monster loop with a fixed 5-second tick. While no guest is present
        /// the appear countdown runs down. While a guest is present SpecialGuestDisappearingTime
        /// runs down instead, and at zero or below the guest id is cleared and
        /// SPECIAL_GUEST_DISAPPEARED goes out.
        /// </summary>
        private IEnumerator SpecialGuestControllingLogic()
        {
            while (m_UpdateCoroutine)
            {
                if (GameDataManager.SpecialGuestID == Constants.INVALID_ID)
                {
                    if (GameDataManager.SpecialGuestAppearingTime > 0)
                    {
                        GameDataManager.SpecialGuestAppearingTime -= 5;
                    }

                    if (GameDataManager.SpecialGuestAppearingTime <= 0)
                    {
                        GameDataManager.SpecialGuestID = GameDataManager.GetSpecialGuestID(GameDataManager.CurrentStage);

                        EventHub.DispatchEvent(null, "SPECIAL_GUEST_APPEARED", EventArgs.Empty);

                        // The next appear countdown is drawn at appearance but only counts down
                        // once the guest has left, since it runs only while no guest is present.
                        GenerateSpecialGuestAppearTime();

                        // Special guest will remain in the game for 4 minutes
                        GameDataManager.SpecialGuestDisappearingTime = Constants.SPECIAL_GUEST_DISAPPEAR_TIME;
                    }
                }
                else
                {
                    if (GameDataManager.SpecialGuestDisappearingTime > 0)
                    {
                        GameDataManager.SpecialGuestDisappearingTime -= 5;
                    }

                    if(GameDataManager.SpecialGuestDisappearingTime <= 0)
                    {
                        GameDataManager.SpecialGuestID = Constants.INVALID_ID;
                        EventHub.DispatchEvent(null, "SPECIAL_GUEST_DISAPPEARED", EventArgs.Empty);
                        GameDataManager.SpecialGuestID = Constants.INVALID_ID;
                    }
                }

                yield return new WaitForSeconds(5f);
            }
        }

        private void GenerateMonsterAppearTime()
        {
            GameDataManager.MonsterAppearingTime = UnityEngine.Random.Range(Constants.MONSTER_APPEAR_TIME_MIN, Constants.MONSTER_APPEAR_TIME_MAX);
        }

        private void GenerateSpecialGuestAppearTime()
        {
            GameDataManager.SpecialGuestAppearingTime = UnityEngine.Random.Range(Constants.SPECIAL_GUEST_APPEAR_TIME_MIN, Constants.SPECIAL_GUEST_APPEAR_TIME_MAX);
        }

        /// <summary>
        /// A stored time of 0 means nothing was recorded yet, so only the current time is stored. A
        /// negative gap (the clock moved back) just restamps with no credit or loss. A positive
        /// gap, say stored 1000 and now 4600, credits 3600 seconds of production and then settles
        /// monster effects over the same span.
        /// </summary>
        private void CheckTimeDifference()
        {
            int storedSystemTime = GameDataManager.GameTime;
            if (storedSystemTime == 0)
            {
                GameDataManager.GameTime = GetSystemTime();
                return;
            }

            int currentSystemTime = GetSystemTime();
            int timeDifference = currentSystemTime - storedSystemTime;

            if (timeDifference < 0)
            {
                GameDataManager.GameTime = currentSystemTime;
            }
            else if (timeDifference > 0)
            {
                // The gap is credited once: the stored time moves up to now.
                GameDataManager.GameTime = currentSystemTime;
                double offlineGain = CorrectTimeDifference(timeDifference);
                ApplyMonsterAppearedData(offlineGain, timeDifference);
            }
        }

        /// <summary>
        /// Offline gain is rate times seconds away: rate 2.5 over 3600 s adds 9000 people. The
        /// value is returned so monster damage can be capped against it.
        /// </summary>
        private double CorrectTimeDifference(int timeDifference)
        {
            double offlineGain = GameDataManager.AutoFactoryProductionRate * timeDifference;
            GameDataManager.IncrementPersonCount(offlineGain);

            return offlineGain;
        }

        /// <summary>
        /// If no monster is present, each full 1200-second block beyond the first spawns one, which
        /// is killed by item when UseWeapon succeeds; a failed UseWeapon leaves that monster in
        /// place and stops the loop. For 3000 s: 1800 left after the first spawn, 600 after the
        /// second, then the loop ends. Any monster still set then deals damage for the leftover
        /// seconds.
        /// </summary>
        private void ApplyMonsterAppearedData(double offlineGain, int timeDifference)
        {
            int remainingTime = timeDifference;

            double damage = 0;

            if (GameDataManager.MonsterID == Constants.INVALID_ID)
            {
                while (remainingTime > 20 * 60)
                {
                    remainingTime -= 20 * 60;

                    if (remainingTime >= 0)
                    {
                        GameDataManager.MonsterID = GameDataManager.GetMonsterID(GameDataManager.CurrentStage);

                        if (!GameDataManager.UseWeapon())
                        {
                            break;
                        }

                        GameDataManager.KillMonsterByItem();
                    }
                }
            }

            if (GameDataManager.MonsterID != Constants.INVALID_ID)
            {
                if (remainingTime > 0)
                {
                    // Damage is ratio percent of the people per remaining second: ratio 1, 600 s
                    // and 10,000 people give 60,000. If that tops 20% of the offline gain (1,800
                    // of a 9,000 gain), it becomes a random 20–40% of the gain, here 1,800–3,600.
                    damage = DefinitionManager.GetMonsterDamageRatio(GameDataManager.MonsterID) / 100f * remainingTime * GameDataManager.PersonCount;

                    if (damage > offlineGain * 0.2f)
                    {
                        damage = offlineGain * UnityEngine.Random.Range(0.2f, 0.4f);
                    }

                    GameDataManager.ApplyMonsterOfflineDamage(damage);
                }

                // Sent whenever a monster is still present, even with no seconds left, so
                // listeners show the monster on return.
                EventHub.DispatchEvent(null, "MONSTER_APPEARED", EventArgs.Empty);
            }
        }

        /// <summary>
        /// Whole seconds since a fixed UTC reference instant, truncated to int; callers only
        /// compare and subtract these values, and CheckTimeDifference treats a stored 0 as nothing
        /// recorded.
        /// </summary>
        private int GetSystemTime()
        {
            System.DateTime epochStart = new System.DateTime(1970, 1, 1, 8, 0, 0, System.DateTimeKind.Utc);
            return (int)(System.DateTime.UtcNow - epochStart).TotalSeconds;
        }

        /// <summary>
        /// The reminder fires after 1200 seconds per unused weapon plus one block: 2 weapons give
        /// 3600 s. With no weapons it fires after 1200 s with the no-cake text. Both use the same
        /// notification id, so CancelLocalNotification removes either.
        /// </summary>
        private void ScheduleLocalNotification()
        {
            int numberOfUnusedWeapons = GameDataManager.NumberOfWeapons;

            // long numOfSeconds, string notificationTitle, string notificationSubtitle, string notificationTicker, string extraData, int notificationId
            if (numberOfUnusedWeapons > 0)
            {
                EtceteraAndroid.scheduleNotification(1200 * (numberOfUnusedWeapons + 1),
                    Localization.Get("NOTIFICATION_USE_ALL_CAKE_TITLE"),
                    Localization.Get("NOTIFICATION_USE_ALL_CAKE_SUBTITLE"),
                    Localization.Get("NOTIFICATION_USE_ALL_CAKE_TICKER"),
                    string.Empty,
                    (int)NotificationType.NOTIFICATION_USE_ALL_CAKE);
            }
            else
            {
                EtceteraAndroid.scheduleNotification(1200,
                    Localization.Get("NOTIFICATION_NO_CAKE_TITLE"),
                    Localization.Get("NOTIFICATION_NO_CAKE_SUBTITLE"),
                    Localization.Get("NOTIFICATION_NO_CAKE_TICKER"),
                    string.Empty,
                    (int)NotificationType.NOTIFICATION_USE_ALL_CAKE);
            }
        }

        private void CancelLocalNotification()
        {
            EtceteraAndroid.cancelNotification((int)NotificationType.NOTIFICATION_USE_ALL_CAKE);
        }

        /// <summary>
        /// On pause, the loops are told to stop, a reminder is scheduled, offline kill events go
        /// out for any present monster or guest, and the time is stamped before saving so the
        /// resume gap is measured from here. On resume, offline time is credited before the loops
        /// restart.
        /// </summary>
        private void OnApplicationPause(bool pause)
        {
            if (pause)
            {
                m_UpdateCoroutine = false;

                ScheduleLocalNotification();

                if (GameDataManager.MonsterID != Constants.INVALID_ID)
                {
                    EventHub.DispatchEvent(null, "KILL_MONSTER_WHEN_OFFLINE", EventArgs.Empty);
                }

                if (GameDataManager.SpecialGuestID != Constants.INVALID_ID)
                {
                    EventHub.DispatchEvent(null, "KILL_SPECIAL_GUEST_WHEN_OFFLINE", EventArgs.Empty);
                }

                GameDataManager.GameTime = GetSystemTime();
                GameDataManager.SaveGame();
                GameDataManager.IsBonusTimeOn = false;
                // The bonus is switched off on pause, so its EndBonusTime coroutine being stopped
                // by StopAllCoroutines on resume leaves nothing running.
                EventHub.DispatchEvent(this, "BONUS_ENDED", EventArgs.Empty);
            }
            else
            {
                CancelLocalNotification();
                CheckTimeDifference();

                m_UpdateCoroutine = true;
                // Old loops may still be suspended in their waits and would see the flag true
                // again; stopping them first keeps one copy of each loop running.
                StopAllCoroutines();
                StartCoroutine(UpdatePersonCount());
                StartCoroutine(MonsterControllingLogic());
                StartCoroutine(SpecialGuestControllingLogic());
                StartCoroutine(GameSavingCoroutine());
            }
        }
    }
}
