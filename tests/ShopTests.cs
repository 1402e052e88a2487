/*
 * Plays the shop scene through the Play helper's typed commands and checks what the player would
 * see and hear: the texts, the last popup line, sprite names, positions and the sound event names
 * that the game writes to the console. Each case starts a new game with Play.Start or
 * Play.StartWithoutCustomer and moves time on with wait commands, and it reads DialogueSystem's
 * private fields, such as score, workWeek and activeLoserIndex, by reflection. Counting log lines
 * shows how often each sound played.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The shop scene, played through the example's commands.
public class ShopTests
{
    [Fact]
    public void StartingAShiftShowsTheScoreTheWeeksItemsAndACustomer()
    {
        Play.Start(0);
        Play.Do("send Menu SwitchLevel 1", "wait 3");

        Assert.Contains("Score: 0", Play.Texts);
        Assert.Contains("Press E to debug spawn an item!", Play.Texts);
        Assert.Contains("Press Q to debug start a shift!", Play.Texts);
        // The first four items come in this fixed order, each with its good sprite; the fifth is
        // only counted.
        Assert.Equal(new[] { "Radio_Blue_Good", "Lamp_Red_Good", "Radio_Green_Good", "Lamp_Blue_Good" },
            Play.Items.Take(4).Select(i => i.GetComponent<SpriteRenderer>().sprite.name));
        Assert.Equal(5, Play.Items.Length);
        Assert.Equal(Play.Wanted.Interaction.Introduction, Play.Popup);
        // After three seconds the customer stands at the counter, at x = 0, with the introduction
        // showing and both question buttons up; the stage 0 voice has played once.
        Assert.Equal(0, Play.Customer.transform.position.x);
        Assert.True(Play.Manager.questionColorButton.activeSelf && Play.Manager.questionEffectButton.activeSelf);
        Assert.Equal(1, Play.Count("event:/NPC/VocalStage0"));
    }

    [Fact]
    public void AnEmptyIntroductionShowsNoData()
    {
        string file = System.IO.Path.GetTempFileName();
        // The header line is skipped, and the only customer's Intro field is empty;
        // dataFileLocation is set before Init reads the file again, Q starts a shift, and 2.1 s
        // lets the customer arrive.
        System.IO.File.WriteAllText(file, "header\n0,Radio,Red,Blessed,Mabel,,c,e,n1,n2,n3,n4,ri,rn,ro\n");
        Play.StartWithoutCustomer();
        Scenes.Set(Play.Manager, "dataFileLocation", file);
        Play.Do("send DialogueSystem Init", "key Q", "wait 2.1");

        Assert.Equal("[NO DATA]", Play.Popup);
    }

    [Fact]
    public void DayItemsSpawnOneSecondInThenATenthApart()
    {
        Play.Start();
        var counts = new List<int>();
        // Each frame lasts 0.02 s. FindIndex gives the zero-based frame at which n items first
        // exist, and + 1 turns it into a frame count: the first item appears at frame 50 (one
        // second), and each next one 5 frames (0.1 s) later, so the fifth appears at frame 70.
        for (int frame = 0; frame < 75; frame++)
        {
            Play.Do("wait 0.02");
            counts.Add(Play.Items.Length);
        }

        Assert.Equal(new[] { 50, 55, 60, 65, 70 }, Enumerable.Range(1, 5).Select(n => counts.FindIndex(c => c >= n) + 1));
    }

    [Fact]
    public void AskingShowsTheAnswerHidesTheButtonsAndSetsTheVoice()
    {
        Play.Start();
        // AskQuestion 0 asks about the colour and 1 about the effect; each answer replaces the
        // popup, and the voice moves up one stage with each question.
        Play.Do("wait 3", "send DialogueSystem AskQuestion 0", "wait 0.02");

        Assert.Equal(Play.Wanted.Interaction.Color.Response, Play.Popup);
        Assert.False(Play.Manager.questionColorButton.activeSelf || Play.Manager.questionEffectButton.activeSelf);
        Assert.Equal(1, Play.Count("event:/NPC/VocalStage1"));

        Play.Do("send DialogueSystem AskQuestion 1", "wait 0.02");
        Assert.Equal(Play.Wanted.Interaction.Effect.Response, Play.Popup);
        Assert.Equal(1, Play.Count("event:/NPC/VocalStage2"));
    }

    /// <summary>
    /// The last number is the index passed to IndexToReaction. With the right item, both stats
    /// right give 3 (perfect), only the effect right gives 2, only the colour right gives 1, and
    /// neither gives 0; in the one wrong-item row tried, the reaction is 0.
    /// </summary>
    [Theory]
    [InlineData(1, true, true, true, 3)]
    [InlineData(2, true, false, true, 2)]
    [InlineData(0, true, true, false, 1)]
    [InlineData(1, true, false, false, 0)]
    [InlineData(1, false, true, false, 0)]
    [InlineData(3, true, true, true, 3)]
    public void HandingOverAnItemEarnsTheReactionOfItsColourAndEffect(int id, bool rightName, bool rightColour, bool rightEffect, int reaction)
    {
        Play.StartWithoutCustomer();
        Queue<Loser> monday = Play.Get<WorkWeek>(Play.Dialogue, "workWeek").Monday.Losers;
        // Customers are dropped from the front of Monday's queue until the one with the wanted id
        // comes first, so RunThroughWorkWeek brings that customer to the counter.
        while (monday.Peek().Interaction.ID != id)
            monday.Dequeue();
        Play.Do("send DialogueSystem RunThroughWorkWeek", "wait 2.1");
        int score = Play.Get<int>(Play.Dialogue, "score");
        ItemType wanted = Play.Wanted.Interaction.Item;
        // The player picks an item by its look: its colour sprite and its effect sprites.
        string Effect(Item i) => i.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite?.name.Split('_')[1] ?? "";
        // The item is chosen by whether its name and its effect match the wish, as the row asks;
        // an item without an effect has a null sprite on its first child, which reads as an empty
        // effect.
        Item item = Play.Items.First(i => (i.name == wanted.Name) == rightName && (Effect(i) == wanted.Effect) == rightEffect);
        string[] colours = { "Red", "Blue", "Green" };
        // A wrong colour is the next one round Red, Blue, Green; for example, Green is index 2, (2
        // + 1) % 3 = 0, so it gives Red.
        string colour = rightColour ? wanted.Color : colours[(Array.IndexOf(colours, wanted.Color) + 1) % 3];
        // The item's sprite becomes its first sprite of that colour, and AssignStats is sent so
        // that the item takes its stats from the new sprite.
        item.GetComponent<SpriteRenderer>().sprite = new[] { item.red[0], item.blue[0], item.green[0] }.First(s => s.name.Contains("_" + colour + "_"));
        item.gameObject.SendMessage("AssignStats");
        // The item is put at (8, -1) so that the drag that starts there grabs it; the drag then
        // holds it over the customer at (0, 3) for 3.45 s.
        item.transform.position = new Vector3(8, -1);
        GameObject customer = Play.Customer;
        Play.Drag(8, -1, 0, 3, 3.45f);

        Assert.Equal(Play.Wanted.Interaction.Reaction.IndexToReaction(reaction), Play.Popup);
        Assert.EndsWith(reaction > 0 ? "_Good" : "_Bad", Play.Sprite(customer, "Eyes"));
        // Only the right item with a reaction above 0 is taken: it is gone afterwards, and the
        // ItemGive sound plays.
        bool usedUp = rightName && reaction > 0;
        Assert.Equal(usedUp, item == null);
        Assert.Equal(usedUp ? 1 : 0, Play.Count("event:/NPC/ItemGive"));
        // The right item earns 10 for each right stat; for example, right colour and wrong effect
        // give +10. A wrong item costs 10 and shows a -10 text along with the stage 3 voice.
        Assert.Equal(score + (rightName ? 10 * ((rightColour ? 1 : 0) + (rightEffect ? 1 : 0)) : -10), Play.Get<int>(Play.Dialogue, "score"));
        Assert.Equal(rightName ? 0 : 1, Play.Texts.Count(t => t == "-10"));
        Assert.Equal(rightName ? 0 : 1, Play.Count("event:/NPC/VocalStage3"));

        // Releasing the button lets the served customer leave, and within 1.8 s the next customer
        // is at the counter.
        Play.Do("up", "wait 1.8");
        Assert.True(customer == null);
        Assert.NotNull(Play.Customer);
    }

    /// <summary>
    /// Q skips the customer for -10, and the skipped customer is gone a second later; 2.1 s after
    /// that, the next customer has arrived. After GotoNextDay, Q with nobody at the counter only
    /// brings a customer, so the score stays at -10.
    /// </summary>
    [Fact]
    public void SkippingCostsTenPointsAndWithNobodyThereBringsACustomer()
    {
        Play.Start();
        Play.Do("wait 3");
        GameObject skipped = Play.Customer;
        Play.Do("key Q");

        Assert.Contains("Score: -10", Play.Texts);
        Assert.Contains("-10", Play.Texts);
        Play.Do("wait 1");
        Assert.True(skipped == null);
        Play.Do("wait 2.1");
        Assert.Equal(Play.Wanted.Interaction.Introduction, Play.Popup);

        Play.Do("send DialogueSystem GotoNextDay", "key Q", "wait 2.1");
        Assert.NotNull(Play.Customer);
        Assert.Equal(Play.Wanted.Interaction.Introduction, Play.Popup);
        Assert.Contains("Score: -10", Play.Texts);
    }

    /// <summary>
    /// A sticky note follows the mouse exactly while held, and it stays where it was dropped, even
    /// after the mouse moves on to (2, 2).
    /// </summary>
    [Fact]
    public void DraggingMovesANoteExactlyAndAnItemThroughItsJoint()
    {
        Play.Start();
        Play.Do("wait 2");
        GameObject note = GameObject.Find("StickyNote");
        Play.Drag(-7, -2, -6, 1, 0.1f);

        Assert.Same(note, Play.Manager.CurrentlyHeldItem);
        Assert.Equal(new Vector3(-6, 1), note.transform.position);
        Assert.Equal(1, Play.Count("event:/Items/ItemGrab"));
        Play.Do("up", "mouse 2 2", "wait 0.1");
        Assert.Equal(new Vector3(-6, 1), note.transform.position);
        Assert.Null(Play.Manager.CurrentlyHeldItem);

        Item item = Play.Items[0];
        item.transform.position = new Vector3(8, -1);
        Play.Drag(8, -1, 6, 1, 0.1f);
        // An item is held by enabling its TargetJoint2D at the mouse point, so it sits at (6, 1);
        // after release, the joint is off and the item falls below y = 1.
        TargetJoint2D joint = item.GetComponent<TargetJoint2D>();
        Assert.True(joint.enabled);
        Assert.Equal(new Vector3(6, 1), item.transform.position);
        Play.Do("up", "wait 0.1");
        Assert.False(joint.enabled);
        Assert.True(item.transform.position.y < 1);

        // Of overlapping items, the one drawn on top is grabbed.
        Item top = Play.Items[1];
        // With sortingOrder 1, the second item is drawn above the other two at the same spot, so
        // the drag grabs it.
        top.GetComponent<SpriteRenderer>().sortingOrder = 1;
        foreach (Item overlapping in Play.Items.Take(3))
            overlapping.transform.position = new Vector3(8, -1);
        Play.Drag(8, -1, 6, 1, 0.1f);
        Assert.Same(top.gameObject, Play.Manager.CurrentlyHeldItem);
    }

    /// <summary>
    /// After 3 s every item rests below y = 0 with a gravity scale of 0 and a drag of 20. Each of
    /// the five items makes one table sound, and at least one collide sound plays. Another second
    /// leaves every height unchanged to three decimal places.
    /// </summary>
    [Fact]
    public void ItemsFallOntoTheTableAndStopWithOneTableSoundEach()
    {
        Play.Start();
        Play.Do("wait 3");
        float[] heights = Play.Items.Select(i => i.transform.position.y).ToArray();

        Assert.All(heights, y => Assert.True(y < 0));
        Assert.All(Play.Items, i => Assert.Equal((0f, 20f), (i.GetComponent<Rigidbody2D>().gravityScale, i.GetComponent<Rigidbody2D>().drag)));
        Assert.Equal(5, Play.Count("event:/Items/ItemReleaseTable"));
        Assert.True(Play.Count("event:/Items/ItemReleaseCollide") > 0);
        Play.Do("wait 1");
        Assert.All(Play.Items.Zip(heights), pair => Assert.Equal(pair.Second, pair.First.transform.position.y, 3));
    }

    [Fact]
    public void AnItemTakesItsStatsFromItsSpriteAndWearsDownWhenDamaged()
    {
        Play.Start();
        for (int i = 0; i < 30; i++)
            Play.Do("key E");
        Play.Do("wait 0.02");
        foreach (Item item in Play.Items)
        {
            // Sprite names read Name_Colour_State, and an item's colour number is the colour's
            // place in Red, Blue, Green plus 1, so Blue gives 2; every new item has health 3.
            string sprite = item.GetComponent<SpriteRenderer>().sprite.name, itemColour = sprite.Split('_')[1];
            Assert.Equal(item.name + "_" + itemColour + "_Good", sprite);
            Assert.Equal((3, Array.IndexOf(new[] { "Red", "Blue", "Green" }, itemColour) + 1), (item.health, item.colour));
            Assert.Equal(item.name + "_" + itemColour + "_Damaged", item.damaged.name);
        }
        // With thirty items spawned, all three colours appear.
        Assert.Equal(3, Play.Items.Select(i => i.colour).Distinct().Count());

        Item radio = Play.Items.First(i => i.name == "Radio");
        SpriteRenderer look = radio.GetComponent<SpriteRenderer>();
        string colour = look.sprite.name.Split('_')[1];
        // The first hit shows the Damaged sprite and plays the radio's condition sound, and the
        // second shows the Destroyed sprite; by then ItemRubble has been logged twice.
        radio.DamageItem();
        Assert.Equal("Radio_" + colour + "_Damaged", look.sprite.name);
        Assert.Equal(1, Play.Count("event:/Items/RadioCondition2"));
        radio.DamageItem();
        Assert.Equal("Radio_" + colour + "_Destroyed", look.sprite.name);
        Assert.Equal(2, Play.Count("event:/Items/ItemRubble"));

        // With 2 as the second argument, the three children take the floral sprites, each at its
        // first floral position; with 0, all three are left without a sprite.
        radio.SetItemStats(0, 2);
        for (int i = 0; i < 3; i++)
        {
            Transform child = radio.transform.GetChild(i);
            Assert.Same(radio.floral[i], child.GetComponent<SpriteRenderer>().sprite);
            Assert.Equal(child.GetComponent<EffectSprite>().floralVectors[0], child.localPosition);
        }
        radio.SetItemStats(0, 0);
        Assert.All(Enumerable.Range(0, 3), i => Assert.Null(radio.transform.GetChild(i).GetComponent<SpriteRenderer>().sprite));
    }

    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    [InlineData(3)]
    public void TheBombDamagesAndPushesAwayWhatIsInRangeThenGoes(int inRange)
    {
        Play.Start();
        Play.Do("wait 2");
        Item[] items = Play.Items.Take(inRange).ToArray();
        // Items in range are stacked from (-3, -1) downward, 0.5 apart.
        for (int i = 0; i < items.Length; i++)
            items[i].transform.position = new Vector3(-3, -1 - 0.5f * i);
        GameObject bomb = GameObject.Find("Bomb");
        Vector3 centre = bomb.transform.position;
        Play.Do("wait 0.04", "send Bomb TriggerDetonate", "wait 0.98");
        Vector3[] before = items.Select(i => i.transform.position).ToArray();

        // Nothing is damaged 0.98 s after the trigger, but 0.04 s later each item in range has
        // lost one health point, and Explosion is the animator's last trigger; so the blast lands
        // between 0.98 and 1.02 s.
        Assert.All(Play.Items, i => Assert.Equal(3, i.health));
        Play.Do("wait 0.04");
        Assert.All(Play.Items, i => Assert.Equal(items.Contains(i) ? 2 : 3, i.health));
        Assert.Equal("Explosion", bomb.GetComponent<Animator>().triggers.Last());
        // The bomb is still there 0.54 s after the blast check and gone 0.06 s later. Each item in
        // range ends further from the bomb's starting position, moved by between 0.05 and 1 unit.
        Play.Do("wait 0.54");
        Assert.NotNull(bomb);
        Play.Do("wait 0.06");
        Assert.True(bomb == null);
        float Distance(Vector3 a, Vector3 b) => MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));
        Assert.All(items.Zip(before), pair =>
        {
            Assert.True(Distance(pair.First.transform.position, centre) > Distance(pair.Second, centre));
            Assert.InRange(Distance(pair.First.transform.position, pair.Second), 0.05f, 1f);
        });
    }

    [Fact]
    public void EDropsARandomItemAtTheSpawnPoint()
    {
        Play.Start();
        Play.Do("key E");

        Assert.Single(Play.Items);
        // E drops exactly one item, at the spawn point (4, 2).
        Assert.Equal(new Vector3(4, 2), Play.Items[0].transform.position);
    }

    [Fact]
    public void TheCursorFollowsTheMouseAndGrabsWhileTheButtonIsDown()
    {
        Play.Start();
        Play.Do("mouse 3 2", "wait 0.02");
        SpriteRenderer cursor = GameObject.Find("CursorSprite").GetComponent<SpriteRenderer>();

        // After one frame the cursor sprite sits at the mouse position, and the system cursor is
        // hidden; the sprite shows Cursor_Grab only while the button is down.
        Assert.Equal(new Vector3(3, 2), cursor.transform.position);
        Assert.False(Cursor.visible);
        Play.Do("down");
        Assert.Equal("Cursor_Grab", cursor.sprite.name);
        Play.Do("up");
        Assert.Equal("Cursor_Default", cursor.sprite.name);
    }

    [Fact]
    public void TheWeekCarriesUnservedCustomersOverAndStopsAtFriday()
    {
        Play.Start();
        Play.Do("wait 3");
        int spawned = Play.Count("Spawning require item");
        Assert.Equal(5, spawned);
        // Monday spawns 5 items. Each GotoNextDay moves to the next day and spawns 15, 30, 50 and
        // then 75 more; one more GotoNextDay on Friday stays on Friday and spawns none. Each new
        // day starts with nobody at the counter.
        foreach ((string day, int items) in new[] { ("Tuesday", 15), ("Wednesday", 30), ("Thursday", 50), ("Friday", 75), ("Friday", 0) })
        {
            Play.Do("send DialogueSystem GotoNextDay");
            Assert.Equal(day, Play.Manager.dayTextObject.text);
            Assert.Equal(items, Play.Count("Spawning require item") - spawned);
            Assert.True(Play.Customer == null);
            spawned += items;
        }
    }

    [Fact]
    public void OnMondayTheQueueBringsItsNextCustomer()
    {
        Play.StartWithoutCustomer();
        Play.Do("send DialogueSystem RunThroughWorkWeek", "wait 2.1");

        // The first customer from Monday's queue is at index 0. The queue still holds four
        // customers: ids 1, 2 and 3, then one more whose id lies between 0 and 3.
        Assert.Equal(0, Play.Get<int>(Play.Dialogue, "activeLoserIndex"));
        Assert.Equal(Play.Wanted.Interaction.Introduction, Play.Popup);
        Loser[] left = Play.Get<WorkWeek>(Play.Dialogue, "workWeek").Monday.Losers.ToArray();
        Assert.Equal(new[] { 1, 2, 3 }, left.Take(3).Select(l => l.Interaction.ID));
        Assert.InRange(left[3].Interaction.ID, 0, 3);
        Assert.Equal(4, left.Length);
    }
}
