using UnityEngine;
using System.Collections.Generic;
using Calnevan.UmbrellaRevolution.Data;

namespace Calnevan.UmbrellaRevolution.Engine
{
    /// <summary>
    /// First tutorial stage: ten clicks spawn people, then a reward of 200 is granted.
    /// </summary>
    public class TutorialStage1 : TutorialStage
    {
        // set the const value for the size of person
        private static Vector3 PERSON_SCALE = new Vector3(100, 100, 1);

        // set the const value for the increment label tween position
        private static Vector3 TWEEN_POSITION_TO = new Vector3(0, 200, 0);

        // set the const value for the size of the person pool
        private const int PERSON_POOL_SIZE = 20;

        // store the live animation count label
        // list start from 0 such as 1st element, 2nd element... etc
        private List<GameObject> m_LiveAnimationCountLabelList;

        // stack of person
        private List<PersonController> m_PersonActiveList;
        /// <summary>
        /// People are pooled, and only the 20 made at start are ever reused; once all are on
        /// screen, further spawns add no person.
        /// </summary>
        private Stack<PersonController> m_PersonInactiveStack;

        // handler for animation, when animation is completed, invoke LabelAnimationCompleted
        private EventDelegate m_LabelAnimationFinishedHandler;

        // animate object
        private GameObject m_IncrementAnimationLabel;
        /// <summary>
        /// Counts spawn clicks; the tenth click moves to the next dialog and later clicks are
        /// ignored.
        /// </summary>
        private int m_PersonClickCount;

        // reference to person resource
        private GameObject m_Person;
        private const int REWARD_AMOUNT = 200;

        // Use this for initialization
        private void Start()
        {
            // Runs first so the first substage and dialog are shown before the pool is built.
            InitTutorialStage();
            m_PersonActiveList = new List<PersonController>();
            m_PersonInactiveStack = new Stack<PersonController>();
            m_LiveAnimationCountLabelList = new List<GameObject>();
            // The loaded prefab is a template passed to AddChild, never placed in the scene
            // itself.
            m_IncrementAnimationLabel = Resources.Load<GameObject>("Prefab/IncrementAnimationCountLabel");
            m_LabelAnimationFinishedHandler = new EventDelegate(this.LabelAnimationCompleted);


            // init person pool
            m_Person = Resources.Load("Prefab/Person") as GameObject;
            this.InitialPersonPool();
        }

        // Update is called once per frame
        private void Update()
        {
            if (m_PersonActiveList.Count > 0)
            {
                // Store all the element need to be removed into the stack
                Stack<PersonController> removeFromActiveStack = new Stack<PersonController>();
                // Removals are collected first because removing from m_PersonActiveList inside
                // this foreach would throw.
                foreach (PersonController person in m_PersonActiveList)
                {
                    // first fetch the gameObject
                    GameObject curPerson = person.gameObject;

                    // The bounds ±650 on x, below −330 and above 280 on y are in the parent's
                    // local space; crossing the first three returns the person to the pool.
                    if (curPerson.transform.localPosition.x > 650f)
                    {
                        // if it goes out of bound, reset and push the person to the inactive stack
                        removeFromActiveStack.Push(person);
                    }
                    else if (curPerson.transform.localPosition.x < -650f)
                    {
                        // if it goes out of bound, reset and push the person to the inactive stack
                        removeFromActiveStack.Push(person);
                    }
                    else if (curPerson.transform.localPosition.y < -330f)
                    {
                        // if it goes out of bound, reset and push the person to the inactive stack
                        removeFromActiveStack.Push(person);
                    }
                    else if (curPerson.transform.localPosition.y > Constants.SPAWN_SUBSCENE_SCREEN_BOUND_UP)
                    {
                        // if it is up to the mid sky, let it go
                        // only init leaving direction is acceptable
                        person.GenerateLeavingAnimation(-1, -1, -1);
                    }
                    else
                    {
                        if (person.IsControlling == true)
                        {
                            // Advances the current animation by frame time only while one is
                            // running; otherwise a new one is picked.
                            person.UpdateAnimation(Time.deltaTime);
                        }
                        else
                        {
                            // person may have two status:
                            // 1. it was player controlling and player interupt it for another animation
                            // 2. new person appear on then screen, for new person, the leavingDirection is unknown
                            if (person.LeavingDirection == LeavingDestination.UNKNOWN)
                            {
                                person.GenerateNewAnimation(-1, -1, -1);
                            }
                            else
                            {
                                person.GenerateLeavingAnimation(-1, -1, -1);
                            }
                        }
                    }
                }

                // if there is any person need to be removed
                // move them from active list to inactive stack
                if (removeFromActiveStack.Count > 0)
                {
                    while (removeFromActiveStack.Count > 0)
                    {
                        PersonController person = removeFromActiveStack.Pop();

                        // make it rested for new animations
                        person.LeavingDirection = LeavingDestination.UNKNOWN;

                        // deactive and hide ths person
                        person.gameObject.SetActive(false);
                        // Resetting the position after deactivating keeps the person from
                        // reappearing at its old spot next frame.
                        person.ResetPosition();

                        // inactive this person
                        m_PersonActiveList.Remove(person);
                        m_PersonInactiveStack.Push(person);
                    }
                }
            }
        }

        // label animation will invoke this method before it is going to finish
        private void LabelAnimationCompleted()
        {
            // Checks every live label, not just the finished one, since the tweens overlap and
            // several may be done.
            if (m_LiveAnimationCountLabelList.Count > 0)
            {
                // Store all the element need to be removed into the stack
                Stack<GameObject> removeFromLiveAnimationCountLabelStack = new Stack<GameObject>();
                foreach (GameObject labelObject in m_LiveAnimationCountLabelList)
                {
                    // fetch the label animation component
                    TweenPosition labelPositionAnimation = labelObject.GetComponent<TweenPosition>();
                    // A TweenPosition disables itself once it ends, so a disabled tween marks a
                    // finished label.
                    if (labelPositionAnimation.enabled == false)
                    {
                        // remove this label
                        removeFromLiveAnimationCountLabelStack.Push(labelObject);
                    }
                }

                // if has element to be removed, do it
                if (removeFromLiveAnimationCountLabelStack.Count > 0)
                {
                    // remove from tree and destroy
                    foreach (GameObject labelObject in removeFromLiveAnimationCountLabelStack)
                    {
                        m_LiveAnimationCountLabelList.Remove(labelObject);
                        Destroy(labelObject);
                    }
                }
            }
        }

        // this method generate a label to user with the animation
        private void GenerateIncrementAnimationLabel(double addPersonAmount)
        {
            // first add the child under scene object
            GameObject countLabelObject = NGUITools.AddChild(this.gameObject, m_IncrementAnimationLabel);
            UILabel countLabel = countLabelObject.GetComponent<UILabel>();
            // Amounts are formatted with separators and no decimals, so 200 shows as "+200".
            countLabel.text = "+" + addPersonAmount.ToString("#,##0");

            // run the animation, if it is finished, hide it
            TweenPosition positionController = TweenPosition.Begin(countLabelObject, 0.8f, TWEEN_POSITION_TO);
            positionController.SetOnFinished(m_LabelAnimationFinishedHandler);
            TweenAlpha alphaController = TweenAlpha.Begin(countLabelObject, 0.4f, 0f);
            alphaController.delay = 0.4f;

            // store one more live animation label
            m_LiveAnimationCountLabelList.Add(countLabelObject);
        }

        public void OnSpawnButtonClicked()
        {
            if (m_PersonClickCount < 10)
            {
                // add the person to data manager
                this.RaiseModifyPersonCount(1);

                // generate label and person animation
                this.GenerateIncrementAnimationLabel(1.0f);
                this.GenerateActivePersonOnScreen(1, SpawnPersonAnimationType.CLICK_SPAWN);

                m_PersonClickCount++;

                // tell the stage needs to go next stage
                if (m_PersonClickCount >= 10)
                {
                    // Ten clicks move to the next dialog; nothing here changes substage.
                    this.ShowNextDialog();
                }
            }
        }

        private void InitialPersonPool()
        {
            for (int i = 0; i < PERSON_POOL_SIZE; i++)
            {
                // create a character
                GameObject personObject = NGUITools.AddChild(this.gameObject, m_Person);

                // set scale
                personObject.transform.localScale = PERSON_SCALE;

                // fetch the controller
                PersonController personController = personObject.GetComponent<PersonController>();

                // set it right parameter for the first use
                personController.Type = PersonType.PERSON;
                personController.LeavingDirection = LeavingDestination.UNKNOWN;
                // People start reset and hidden; GenerateActivePersonOnScreen picks the animation
                // when they go on screen.
                personController.ResetPosition();

                // init push into inactive stack
                m_PersonInactiveStack.Push(personController);
            }
        }

        // This method will generate a list of person controller on screen, and put it to the active stack
        private void GenerateActivePersonOnScreen(int addPersonAmount, SpawnPersonAnimationType type)
        {
            // loop the amount of the person count we new
            for (int i = 0; i < addPersonAmount; i++)
            {
                // When the pool is empty, the requested person is skipped without error.
                if (m_PersonInactiveStack.Count > 0)
                {
                    // pick a person from the stack
                    PersonController person = m_PersonInactiveStack.Pop();

                    // generate a animation
                    switch (type)
                    {
                        case SpawnPersonAnimationType.INIT_SCENE:
                            // generate all person at start up
                            person.InitRandomPosition();
                            break;
                        case SpawnPersonAnimationType.PERSON_REENTER:
                            // generate random

                            person.RandomPositionAndAnimation();
                            break;

                        case SpawnPersonAnimationType.CLICK_SPAWN:
                            person.GenerateClickSpawnButtonAnimation();
                            break;

                        case SpawnPersonAnimationType.AUTO_SPAWN:
                            person.GenerateLeavingAnimation(0, 1, 1);
                            break;
                    }

                    // now we set this person active
                    person.gameObject.SetActive(true);

                    // check whether the person need to replace source
                    int personIDFromManager = GameDataManager.GetPersonID(GameDataManager.CurrentStage);
                    // Swaps the sprite source only when the stage's person ID differs, so reused
                    // people match the current stage.
                    if (personIDFromManager != person.ResourceID)
                    {
                        person.UpdateAnimationSource(personIDFromManager);
                    }

                    // then push it to the activeStack
                    m_PersonActiveList.Add(person);
                }
            }
        }

        // when dialog 3 is finished, call this method
        public void RewardPerson()
        {
            this.RaiseModifyPersonCount(REWARD_AMOUNT);
            this.GenerateIncrementAnimationLabel(REWARD_AMOUNT);
        }
    }
}
