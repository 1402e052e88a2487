/*
 * Each test starts play through Play.Start, advances it with Play.Do command strings and then
 * checks the scene's objects, components or log counts. The tests cover how a customer's look is
 * generated, menu panels and level loading, timed notifications and popups, shared text sizing,
 * the saved layouts of effect sprites, pad vibration and the progress ring. Look() turns the
 * customer's sprites into a string, so two looks can be compared as a whole.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The customer's look, the menu, the UI and the editor and test tools.
public class UiTests
{
    [Fact]
    public void ACustomerLooksTheSameForOneSeedAndAMoodChangesOnlyTheMoodSprites()
    {
        Play.Start();
        Play.Do("wait 3");
        GameObject customer = Play.Customer;
        LoserRandomizer randomizer = customer.GetComponent<LoserRandomizer>();
        // Every child sprite adds its name and colour, so two strings match only when all parts
        // and tints match.
        string Look() => string.Join(" ", customer.GetComponentsInChildren<SpriteRenderer>().Select(r => r.sprite.name + r.color));
        randomizer.Generate(42);
        string look = Look();
        randomizer.Generate(7);
        Assert.NotEqual(look, Look());
        randomizer.Generate(42);
        Assert.Equal(look, Look());

        randomizer.SetEmotion(Emotion.Bad);
        // Only sprite names that end in the mood suffix change; the colours and the other sprites
        // must stay the same.
        Assert.Equal(look.Replace("_Neutral", "_Bad"), Look());

        Play.Do("send Customer(Clone) CallRandomizeSeed", "send Customer(Clone) CallGenerateLoser");
        int seed = Play.Get<int>(randomizer, "seed");
        // A drawn seed lies in 0 to 99999 and is logged exactly once. Generating again from that
        // seed must give the same look.
        Assert.InRange(seed, 0, 99999);
        Assert.Equal(1, Play.Count("Generated Loser: #" + seed));
        string generated = Look();
        randomizer.Generate(seed);
        Assert.Equal(generated, Look());
        randomizer.emotion = Emotion.Good;
        Play.Do("send Customer(Clone) CallSetEmotion");
        Assert.Equal(generated.Replace("_Bad", "_Good"), Look());
    }

    [Fact]
    public void TheMenuShowsOnePanelLoadsTheGameAndQuits()
    {
        Play.Start(0);
        // GameObject.Find only returns active objects, so this lists the panels that are shown
        // right now.
        string[] Shown() => new[] { "MainMenu", "Settings", "Credits" }.Where(n => GameObject.Find(n) != null).ToArray();

        Assert.Equal(new[] { "MainMenu" }, Shown());
        // Screen 1 shows Settings, 2 shows Credits and 0 shows MainMenu. Each switch must leave
        // exactly one panel shown.
        foreach ((int screen, string panel) in new[] { (1, "Settings"), (2, "Credits"), (0, "MainMenu") })
        {
            Play.Do("send Menu SwitchScreen " + screen);
            Assert.Equal(new[] { panel }, Shown());
        }
        Play.Do("send Menu ExitApplication");
        Assert.True(Application.quitRequested);
        Play.Do("send Menu SwitchLevel 1", "wait 0.04");
        Assert.Null(GameObject.Find("Menu"));
        Assert.NotNull(Play.Manager);
    }

    [Fact]
    public void NotificationsAndPopupsGrowStayShrinkAndGo()
    {
        Play.Start();
        GameObject notification = Object.FindObjectOfType<Notification>().gameObject;
        Play.Do("wait 0.5");
        Assert.InRange(notification.transform.localScale.x, 0.1f, 1.5f);
        Play.Do("wait 5.5");
        Assert.Equal(1, notification.transform.localScale.x, 3);
        Play.Do("wait 0.4");
        // Unity's overloaded == reports a destroyed object as null, which Assert.Null would not
        // see. The notification grows, stays at scale 1 until about six seconds and is gone by
        // 6.4.
        Assert.True(notification == null);

        Game.UI.DrawPopup("Two seconds", 2);
        GameObject popup = Object.FindObjectsOfType<Popup>().Last().gameObject;
        // A popup with a two-second duration is still there at 3.1 seconds and gone by 3.4, so
        // growing and shrinking add to its lifetime.
        Play.Do("wait 3.1");
        Assert.NotNull(popup);
        Play.Do("wait 0.3");
        Assert.True(popup == null);

        Game.UI.DrawPopup("Cleared", 5);
        Game.UI.ClearAllPopups();
        Play.Do("wait 0.02");
        Assert.Empty(Object.FindObjectsOfType<Popup>());
    }

    [Fact]
    public void AGroupOfTextsTakesTheSizeThatFitsTheWidestOne()
    {
        Play.Start();
        Play.Do("wait 3");
        TMP_Text[] labels = GameObject.Find("QuestionButtons").GetComponentsInChildren<TMP_Text>();
        void AssertFitted()
        {
            Assert.Single(labels.Select(l => l.fontSize).Distinct());
            // The first label's rect width must equal the largest preferred width among all the
            // labels.
            Assert.Equal(((RectTransform)labels[0].transform).sizeDelta.x, labels.Max(l => l.preferredWidth), 3);
        }

        AssertFitted();
        labels[0].text = "Was it the colour of a summer sky at dusk?";
        Game.UI.ForceGlobalFontRescale();
        AssertFitted();
    }

    [Fact]
    public void AnEffectSpriteSavesItsLayoutForOneEffect()
    {
        Play.Start();
        Play.Do("wait 2");
        Transform child = Play.Items[0].transform.GetChild(0);
        EffectSprite effectSprite = child.GetComponent<EffectSprite>();
        child.localPosition = new Vector3(1, 2);
        child.localRotation = Quaternion.Euler(0, 0, 30);
        child.localScale = new Vector3(2, 2, 1);
        child.GetComponent<SpriteRenderer>().sortingOrder = 4;
        Play.Do("wait 0.02");
        // The lists are copied with ToArray, so the later asserts compare against snapshots taken
        // before saving.
        Vector3[] floral = effectSprite.floralVectors.ToArray(), cosmic = effectSprite.cosmicVectors.ToArray(), blessed = effectSprite.blessedVectors.ToArray();

        effectSprite.saveVectors(0);
        // Effect 0 saves nothing, so all three lists stay as they were.
        Assert.Equal(blessed.Concat(floral).Concat(cosmic), effectSprite.blessedVectors.Concat(effectSprite.floralVectors).Concat(effectSprite.cosmicVectors));
        Play.Do("send Effect1 saveVectors 1");
        // Effect 1 stores position, rotation as Euler angles and scale, in that order, together
        // with the sorting order. The other effects' lists are left alone.
        Assert.Equal(new[] { new Vector3(1, 2), new Vector3(0, 0, 30), new Vector3(2, 2, 1) }, effectSprite.blessedVectors);
        Assert.Equal(4, effectSprite.blessedSortingOrder);
        Assert.Equal(floral.Concat(cosmic), effectSprite.floralVectors.Concat(effectSprite.cosmicVectors));
    }

    [Fact]
    public void TheVibrationTestRunsThenStopsTheFirstPad()
    {
        Play.Start();
        Play.Do("send Controller StartVibrationTest");
        Assert.Equal(1, Play.Count("[pad] One vibration left 1 right 1"));
        Play.Do("send Controller StopVibrationTest");
        Assert.Equal(1, Play.Count("[pad] One vibration left 0 right 0"));
    }

    [Fact]
    public void TheProgressRingFillsBySpeedUpToFull()
    {
        Play.Start();
        Image ring = GameObject.Find("Progress").GetComponent<Image>();
        for (int i = 0; i < 3; i++)
            Play.Do("send Progress Fill");
        // Three fills give 0.03, so each fill adds 0.01 here. 200 more fills would pass 1, but the
        // fill stays at full.
        Assert.Equal(0.03f, ring.fillAmount, 4);
        for (int i = 0; i < 200; i++)
            Play.Do("send Progress Fill");
        Assert.Equal(1f, ring.fillAmount, 4);
    }
}
