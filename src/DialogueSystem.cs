/*
 * Runs the customer loop: each "loser" walks in, states what item they want, answers colour and
 * effect questions, and is scored on the item the player holds against them. Init loads the loser
 * data, gives each loser a random skin, builds five day queues and spawns the items Monday's
 * losers ask for; GotoNextDay moves leftover losers forward and spawns the next day's items.
 * activeLoserIndex (-1 for none) and activeLoserGameObject (null for none) must both be clear
 * before a spawn, and isMoving blocks skipping and sending away during walk tweens. Update handles
 * the Q skip and the timed hand-over of the held item.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
using System;
public class DialogueSystem : MonoBehaviour
{
    [Header("Interaction Config")]
    public bool startSpawningOnLoad;
    public float questionFromIntroDelay = 5f;
    private CurrentDay currentDay;
    public int vocalStage; // no touch if you value your life
    public NPCAudioScript audioScript;

    [Header("Score managment")]

    public int pointsForCorrectModifier;
    public int qualityMultiplier;

    [Header("Amount Of Losers Per Day")]
    public int mondayAmount = 5;
    public int tuesdayAmount = 10;
    public int wednesdayAmount = 15;
    public int thursdayAmount = 20;
    public int fridayAmount = 25;

    [Header("Items")]
    public int extraRandomItemsPerDay = 5;
    /// <summary>
    /// This value is added to the score, so a negative value is a penalty; it is applied on a Q
    /// skip and on a wrong item.
    /// </summary>
    public int scoreGainFromSkipping = -10;
    private LoserRandomizer loserRandomizer;
    protected GameObject activeLoserGameObject = null;

    /// <summary>
    /// True while a walk-in or walk-out tween runs; the skip and SendCurrentLoserAway do nothing
    /// while it is set.
    /// </summary>
    private bool isMoving;
    private int score;
    /// <summary>
    /// Every loser from the data file; activeLoserIndex is a position in this list.
    /// </summary>
    List<Loser> loserBank = new List<Loser>();
    Queue<Loser> losersInQueue = new Queue<Loser>();

    protected int activeLoserIndex = -1;

    WorkWeek workWeek;
    #region Day and List Management

    private void Start()
    {
        if (startSpawningOnLoad)
        {
            Init();
            SpawnRandomLoser();
        } 
    }

    /// <summary>
    /// Seconds the held item has stayed in contact with the loser. At 60 fps, about 200 frames of
    /// contact reach 3.333.
    /// </summary>
    float timer = 0f;
    public float requiredWaitTime = 3.333f;
    public void Init()
    {
        Game.UI.ClearAllPopups();
        Game.UI.HideQuestionButtons();

        // Queues are built only after the bank is reloaded, because GetLoserQueueByIndexForWeekDay
        // reads loserBank.
        SetScore(0);

        currentDay = CurrentDay.Monday;
        loserBank.Clear();

        loserBank = Game.Dialogue.GenerateLosersFromFile(Game.Manager.GlobalDataFileLocation);
        for (int i = 0; i < loserBank.Count; i++)
            loserBank[i].SetSkinID(UnityEngine.Random.Range(0, 1000000));

        // Every day takes its losers from the start of the bank, so days share losers: with a bank
        // of 12, Monday gets entries 0–4 and Tuesday gets 0–9.
        workWeek = new WorkWeek(
            new WorkDay(GetLoserQueueByIndexForWeekDay(mondayAmount), mondayAmount),
            new WorkDay(GetLoserQueueByIndexForWeekDay(tuesdayAmount), tuesdayAmount),
            new WorkDay(GetLoserQueueByIndexForWeekDay(wednesdayAmount), wednesdayAmount),
            new WorkDay(GetLoserQueueByIndexForWeekDay(thursdayAmount), thursdayAmount),
            new WorkDay(GetLoserQueueByIndexForWeekDay(fridayAmount), fridayAmount)
            );

        // Only Monday's items spawn here; GotoNextDay spawns the items for later days.
        SpawnWorkDayItems(workWeek.Monday);
    }

    void GotoNextDay()
    {
        // On Friday the call returns with nothing changed.
        if ((int)currentDay + 1 > (int)CurrentDay.Friday)
            return;

        currentDay = (CurrentDay)((int)currentDay + 1);

        // Removes the current loser before the new day's queue and items are set up.
        ResetWorldForNewWorkDay();

        switch (currentDay)
        {
            case CurrentDay.Monday:
                currentDay = CurrentDay.Monday;
                SpawnWorkDayItems(workWeek.Monday);
                break;

            case CurrentDay.Tuesday:

                // Leftover losers are moved, in order, behind the next day's own losers; for
                // example 2 left from Monday make Tuesday's queue 12 long.
                if (workWeek.Monday.Losers.Count > 0)
                {
                    while (workWeek.Monday.Losers.Count > 0)
                    {
                        workWeek.Tuesday.Losers.Enqueue(workWeek.Monday.Losers.Dequeue());
                    }
                }

                currentDay = CurrentDay.Tuesday;
                // Items are spawned for the whole combined queue, carried-over losers included.
                SpawnWorkDayItems(workWeek.Tuesday);
                Game.Manager.TransitionDay("Tuesday");
                break;

            case CurrentDay.Wednesday:

                if (workWeek.Tuesday.Losers.Count > 0)
                {
                    while (workWeek.Tuesday.Losers.Count > 0)
                    {
                        workWeek.Wednesday.Losers.Enqueue(workWeek.Tuesday.Losers.Dequeue());
                    }
                }

                currentDay = CurrentDay.Wednesday;
                SpawnWorkDayItems(workWeek.Wednesday);
                Game.Manager.TransitionDay("Wednesday");
                break;

            case CurrentDay.Thursday:

                if (workWeek.Wednesday.Losers.Count > 0)
                {
                    while (workWeek.Wednesday.Losers.Count > 0)
                    {
                        workWeek.Thursday.Losers.Enqueue(workWeek.Wednesday.Losers.Dequeue());
                    }
                }

                currentDay = CurrentDay.Thursday;
                SpawnWorkDayItems(workWeek.Thursday);
                Game.Manager.TransitionDay("Thursday");
                break;

            case CurrentDay.Friday:

                if (workWeek.Thursday.Losers.Count > 0)
                {
                    while (workWeek.Thursday.Losers.Count > 0)
                    {
                        workWeek.Friday.Losers.Enqueue(workWeek.Thursday.Losers.Dequeue());
                    }
                }

                currentDay = CurrentDay.Friday;
                SpawnWorkDayItems(workWeek.Friday);
                Game.Manager.TransitionDay("Friday");
                break;
        }
    }
    #endregion
    #region Character Management
    void RunThroughWorkWeek()
    {
        // Dequeues a loser only when none is active, and only Monday's queue is drawn from.
        if (activeLoserGameObject == null && activeLoserIndex == -1)
        {
            switch (currentDay)
            {
                case CurrentDay.Monday:

                    if (workWeek.Monday.Losers.Count > 0)
                        SpawnLoser(workWeek.Monday.Losers.Dequeue());

                    break;

                case CurrentDay.Tuesday:
                    break;

                case CurrentDay.Wednesday:
                    break;

                case CurrentDay.Thursday:
                    break;

                case CurrentDay.Friday:
                    break;
                default:
                    break;
            }
        }
    }

    private void SpawnLoser(Loser loser)
    {
        if (activeLoserIndex == -1 && activeLoserGameObject == null)
        {
            Game.UI.ClearAllPopups();
            Game.UI.HideQuestionButtons();
            // Assumes a loser's Interaction.ID equals its position in loserBank; the bank entry
            // then replaces the passed loser.
            activeLoserIndex = loser.Interaction.ID;
            loser = loserBank[activeLoserIndex];

            activeLoserGameObject = Instantiate(Game.Manager.LoserPrefab, Game.Manager.LoserEnterTransform.position, Quaternion.identity);
            loserRandomizer = activeLoserGameObject.GetComponent<LoserRandomizer>();
            loserRandomizer.Generate(loser.SkinID);
            isMoving = true;
            // A zero-length tween snaps the loser to the spawn x. A looping 0.3-unit bob starts,
            // and the loser walks to the enter x over 2 s.
            LeanTween.moveX(activeLoserGameObject, Game.Manager.LoserSpawnTransform.position.x, 0f);
            LeanTween.moveY(activeLoserGameObject, activeLoserGameObject.transform.position.y + .3f, 0.33f).setLoopPingPong();
            LeanTween.moveX(activeLoserGameObject, Game.Manager.LoserEnterTransform.position.x, 2f).setOnComplete(()=> 
            {
                // An empty introduction shows "[NO DATA]" for 10 s instead.
                if (loser.Interaction.Introduction == "")
                {
                    Game.UI.DrawPopup("[NO DATA]", 10f);
                }
                else
                {
                    Game.UI.DrawPopup(loser.Interaction.Introduction, 10f);
                }
                SetVocalStage(0);
                Game.UI.ShowQuestionButtons();
                isMoving = false;
                // Cancelling all tweens also stops the bob, so the loser stands still while
                // questions are open.
                LeanTween.cancel(activeLoserGameObject);
                
            });
        }

        // audioScript is refreshed whenever a loser exists, even when the guard above skipped the
        // spawn.
        if (activeLoserGameObject != null)
        {
            audioScript = activeLoserGameObject.GetComponent<NPCAudioScript>();
        }
    }

    private void ResetWorldForNewWorkDay()
    {
        Debug.Log("New day, reseting world!");

        if (activeLoserGameObject != null)
        {
            // Tweens are cancelled before the object is destroyed, so none keep running on it.
            LeanTween.cancel(activeLoserGameObject);
        }
        DestroyImmediate(activeLoserGameObject);
        activeLoserGameObject = null;
        // Clearing both markers lets the next spawn pass its guard.
        activeLoserIndex = -1;
        isMoving = false;
    }

    void SpawnWorkDayItems(WorkDay workDay)
    {
        // For each queued loser, every prefab whose name matches the requested item is spawned
        // with the requested colour and effect. The delay is 1 + i × 0.1 s, so loser 0's item
        // appears at 1.0 s and loser 3's at 1.3 s.
        for (int i = 0; i < workDay.Losers.Count; i++)
        {
            for (int a = 0; a < Game.Manager.items.Length; a++)
            {
                // Item.name is the GameObject's name, so the prefab must be named exactly as the
                // data's item name.
                if (Game.Manager.items[a].GetComponent<Item>().name == workDay.Losers.ToArray()[i].Interaction.Item.Name)
                {
                    StartCoroutine(SpawnItemWithDelay(a, ColorStringToIndex(workDay.Losers.ToArray()[i].Interaction.Item.Color), EffectStringToIndex(workDay.Losers.ToArray()[i].Interaction.Item.Effect), 1f + i * .1f));
                }
            }
        }
    }
    #endregion

    #region Helper Functions
    Queue<Loser> GetLoserQueueByIndexForWeekDay(int loserCount)
    {
        Queue<Loser> returnLoser = new Queue<Loser>();

        // Worked example: with a bank of 8 and loserCount 10, slots 0–7 take entries 0–7 and two
        // random entries, possibly repeats, fill the rest. A non-empty bank is needed for the
        // random picks.
        for (int i = 0; i < loserCount; i++)
        {
            if (i >= loserBank.Count)
            {
                returnLoser.Enqueue(loserBank[UnityEngine.Random.Range(0, loserBank.Count)]);
            }
            else
            {
                returnLoser.Enqueue(loserBank[i]);
            }
        }
        return returnLoser;
    }

    IEnumerator SpawnItemWithDelay(int itemIndex, int itemColorIndex, int itemEffectIndex, float delay)
    {
        Debug.Log("Spawning require item: " + Game.Manager.items[itemIndex].name);
        yield return new WaitForSeconds(delay);
        // SpawnItemWithIndex's returned object gets its colour and effect once the delay has
        // passed.
        Game.Manager.SpawnItemWithIndex(itemIndex).GetComponent<Item>().SetItemStats(itemColorIndex, itemEffectIndex);
    }
    #endregion

    private void Update()
    {
        // With a loser standing there, Q costs the skip penalty and walks them out; otherwise it
        // only tries a spawn, which does nothing while a loser is active.
        if (Input.GetKeyDown(KeyCode.Q))
        {
            if (activeLoserGameObject != null && isMoving == false)
            {
                Game.UI.ClearAllPopups();
                Game.UI.HideQuestionButtons();

                UpdateScore(scoreGainFromSkipping);
                isMoving = true;
                LeanTween.moveY(activeLoserGameObject, activeLoserGameObject.transform.position.y + .3f, 0.33f).setLoopPingPong();
                // The skip walk-out takes 1 s, against 1.75 s in SendCurrentLoserAway.
                LeanTween.moveX(activeLoserGameObject, Game.Manager.LoserExitTransform.position.x, 1f).setOnComplete(() =>
                {
                    LeanTween.cancel(activeLoserGameObject);
                    isMoving = false;
                    DestroyImmediate(activeLoserGameObject);
                    // After DestroyImmediate, Unity's overloaded equality makes the field compare
                    // equal to null, so with the index reset the spawn in this callback passes its
                    // guard.
                    activeLoserIndex = -1;
                    SpawnRandomLoser();
                });
            }
            else
            {
                SpawnRandomLoser();
            }
        }

        // The contact timer is updated every frame before the hand-over check below.
        ItemHeldOverLoserCounter();
        // Fires once the held item has touched the loser for requiredWaitTime; the timer is reset
        // at the end, so each contact period hands over at most once.
        if (timer >= requiredWaitTime)
        {
            if (Game.Manager.CurrentlyHeldItem.GetComponent<Item>().name == loserBank[activeLoserIndex].Interaction.Item.Name)
            {
                // With the right item the loser always leaves; the item is consumed only when at
                // least one modifier matches.
                if (CheckIfItemModifiersAreGoodEnough())
                {
                    DestroyImmediate(Game.Manager.CurrentlyHeldItem);
                    audioScript.ItemGive();
                    SendCurrentLoserAway();
                }
                else
                {
                    SendCurrentLoserAway();
                }
            }
            else
            {
                // A wrong item shows the negative reaction for 3 s, applies the skip penalty and
                // sends the loser away.
                Debug.Log("WRONG ITEM!");
                SetLoserEmotion(Emotion.Bad);
                Game.UI.ClearAllPopups();
                Game.UI.HideQuestionButtons();
                Game.UI.DrawPopup(loserBank[activeLoserIndex].Interaction.Reaction.Negative, 3f);
                SetVocalStage(3);
                UpdateScore(scoreGainFromSkipping);
                SendCurrentLoserAway();
                // Clearing the held item ends the drag that DragObject keeps up.
                Game.Manager.CurrentlyHeldItem = null;
            }
            timer = 0;
        }
    }

    #region ItemModifiers
    /// <summary>
    /// Effect index 0 maps to an empty string to match the data; indices outside 0–3 read as
    /// "None".
    /// </summary>
    string EffectIndexToString(int index)
    {
        switch (index)
        {
            case 0:
                return "";
            case 1:
                return "Blessed";
            case 2:
                return "Floral";
            case 3:
                return "Cosmic";
            default:
                return "None";
        }
    }
    /// <summary>
    /// Mirrors ColorStringToIndex: 1 is Red, 2 is Blue and 3 is Green. Every other index reads as
    /// Red, so an unknown colour name goes to 1 and back as "Red".
    /// </summary>
    string ColorIndexToString(int index)
    {
        switch (index)
        {
            case 1:
                return "Red";
            case 3:
                return "Green";
            case 2:
                return "Blue";
            default:
                return "Red";
        }
    }
    int ColorStringToIndex(string name)
    {
        switch (name)
        {
            case "Red":
                return 1;
            case "Green":
                return 3;
            case "Blue":
                return 2;
            default:
                return 1;
        }
    }
    int EffectStringToIndex(string name)
    {
        switch (name)
        {
            // The data file marks no effect with an empty string, which maps to 0 here and back.
            // Unknown names fall back to 1.
            case "":
                return 0;
            case "Blessed":
                return 1;
            case "Floral":
                return 2;
            case "Cosmic":
                return 3;
            default:
                return 1;
        }
    }
   
    /// <summary>
    /// Returns true unless both colour and effect are wrong. The popup tells each case apart: both
    /// right is Perfect, effect only is Positive, colour only is Neutral, neither is Negative. Each
    /// right modifier earns pointsForCorrectModifier.
    /// </summary>
    private bool CheckIfItemModifiersAreGoodEnough()
    {

        // The held item's effect index goes through EffectIndexToString, so an effect-less item
        // reads as the data's empty field.
        if (EffectIndexToString(Game.Manager.CurrentlyHeldItem.GetComponent<Item>().effect) == loserBank[activeLoserIndex].Interaction.Item.Effect)
        {
            // Worked example with pointsForCorrectModifier 10: both modifiers right earns 20, one
            // right earns 10. The comparisons are exact and case-sensitive.
            if (ColorIndexToString(Game.Manager.CurrentlyHeldItem.GetComponent<Item>().colour) == loserBank[activeLoserIndex].Interaction.Item.Color)
            {
                SetLoserEmotion(Emotion.Good);
                Game.UI.ClearAllPopups();
                Game.UI.DrawPopup(loserBank[activeLoserIndex].Interaction.Reaction.Perfect, 5);
                UpdateScore(pointsForCorrectModifier * 2);
                return true;
            }
            else
            {
                SetLoserEmotion(Emotion.Good);
                Game.UI.ClearAllPopups();
                Game.UI.DrawPopup(loserBank[activeLoserIndex].Interaction.Reaction.Positive, 5);
                UpdateScore(pointsForCorrectModifier);
                return true;
            }
        }
        else if (ColorIndexToString(Game.Manager.CurrentlyHeldItem.GetComponent<Item>().colour) == loserBank[activeLoserIndex].Interaction.Item.Color)
        {
            SetLoserEmotion(Emotion.Good);
            Game.UI.ClearAllPopups();
            Game.UI.DrawPopup(loserBank[activeLoserIndex].Interaction.Reaction.Neutral, 5);
            UpdateScore(pointsForCorrectModifier);
            return true;
        }
        else
        {
            SetLoserEmotion(Emotion.Bad);
            Game.UI.ClearAllPopups();
            Game.UI.DrawPopup(loserBank[activeLoserIndex].Interaction.Reaction.Negative, 5);
            // A false result adds no points; the caller still sends the loser away but keeps the
            // item.
            return false;
        }
    }
    #endregion
    public void SetLoserEmotion(Emotion emotion)
    {
        // Does nothing while no loser is present.
        if (activeLoserGameObject != null)
        {
            activeLoserGameObject.GetComponent<LoserRandomizer>().SetEmotion(emotion);
        }
    }
    #region ScoreManagement
    public void SetScore(int value)
    {
        score = value;
        Game.Manager.scoreTextObject.text = Game.Manager.scoreStartingText + score.ToString();
    }
    public void UpdateScore(int amount)
    {
        // Worked example: a score of 25 and an amount of -10 give 15, and the notification shows
        // "-10".
        score += amount;

        Game.UI.DrawNotification(amount.ToString());
        Game.Manager.scoreTextObject.text = Game.Manager.scoreStartingText + score.ToString();
    }
    #endregion

    public void SendCurrentLoserAway()
    {
        // Works only while the loser is standing still, so the loser cannot be sent off twice.
        if (activeLoserGameObject != null && isMoving == false)
        {
			Game.UI.HideQuestionButtons();
			isMoving = true;
            LeanTween.moveY(activeLoserGameObject, activeLoserGameObject.transform.position.y + .3f, 0.33f).setLoopPingPong();
			LeanTween.moveX(activeLoserGameObject, Game.Manager.LoserExitTransform.position.x, 1.75f).setOnComplete(() => {
                LeanTween.cancel(activeLoserGameObject);
                isMoving = false;
                DestroyImmediate(activeLoserGameObject);
                activeLoserIndex = -1;
                // The next loser is a random bank entry, not the next one in a day queue.
                SpawnRandomLoser();
            });
        }
    }
    private void ItemHeldOverLoserCounter()
    {
        // The timer grows only while a held item with an Item component touches the loser's
        // collider; any other state resets it, so contact must be unbroken.
        if (Game.Manager.CurrentlyHeldItem != null && activeLoserGameObject != null)
        {
            if (Game.Manager.CurrentlyHeldItem.GetComponent<Item>() != null)
            {
                // IsTouching reports contacts from the last physics step, so contact is judged
                // once per physics step, not per frame.
                if (Game.Manager.CurrentlyHeldItem.GetComponent<Collider2D>().IsTouching(activeLoserGameObject.GetComponent<Collider2D>()))
                {
                    timer += Time.deltaTime;
                }
                else
                {
                    timer = 0;
                }
            }
            else
            {
                timer = 0;
            }
        }
        else
        {
            timer = 0;
        }
    }
    private void SpawnRandomLoser()
    {
        if (activeLoserIndex == -1 && activeLoserGameObject == null)
        {
            Game.UI.ClearAllPopups();
            Game.UI.HideQuestionButtons();
            // Any bank entry can come up, including the loser who just left; a bank of 12 gives
            // indices 0–11.
            activeLoserIndex = UnityEngine.Random.Range(0, loserBank.Count);

            Loser loser = loserBank[activeLoserIndex];

            activeLoserGameObject = Instantiate(Game.Manager.LoserPrefab, Game.Manager.LoserEnterTransform.position, Quaternion.identity);
            loserRandomizer = activeLoserGameObject.GetComponent<LoserRandomizer>();
            loserRandomizer.Generate(loser.SkinID);
            isMoving = true;
            LeanTween.moveX(activeLoserGameObject, Game.Manager.LoserSpawnTransform.position.x, 0f);
            LeanTween.moveY(activeLoserGameObject, activeLoserGameObject.transform.position.y + .3f, 0.33f).setLoopPingPong();
            LeanTween.moveX(activeLoserGameObject, Game.Manager.LoserEnterTransform.position.x, 2f).setOnComplete(() =>
            {
                if (loser.Interaction.Introduction == "")
                {
                    Game.UI.DrawPopup("[NO DATA]", 10f);
                }
                else
                {
                    Game.UI.DrawPopup(loser.Interaction.Introduction, 10f);
                }
                SetVocalStage(0);
                Game.UI.ShowQuestionButtons();
                isMoving = false;
                LeanTween.cancel(activeLoserGameObject);
            });
        }

        if (activeLoserGameObject != null)
        {
            audioScript = activeLoserGameObject.GetComponent<NPCAudioScript>();
        }
    }
    public void AskQuestion(int questionType)
    {
        Debug.Log("Question Asked!");
        if (activeLoserGameObject != null && activeLoserIndex != -1)
        {
            Game.UI.ClearAllPopups();
            // The int is cast to QuestionType: Color shows the colour answer with vocal stage 1
            // and Effect shows the effect answer with stage 2. Other values only clear the popups
            // and hide the buttons.
            switch ((QuestionType)questionType)
            {
                case QuestionType.Color:
                    Game.UI.DrawPopup(loserBank[activeLoserIndex].Interaction.Color.Response, 5);
                    SetVocalStage(1);
                    break;
                case QuestionType.Effect:
                    Game.UI.DrawPopup(loserBank[activeLoserIndex].Interaction.Effect.Response,5);
                    SetVocalStage(2);
                    break;
                default:
                    break;
            }
            // The buttons hide after one question, so each appearance allows a single question.
            Game.UI.HideQuestionButtons();
        }
    }
    #region Sound
    public void SetVocalStage(int stage)
    {
        vocalStage = stage;
        // Needs audioScript set by a spawn; stages used here are 0 intro, 1 colour, 2 effect and 3
        // wrong item.
        audioScript.SetVocalStage(vocalStage);
        print("Done");
    }
    #endregion
}
