/*
 * Calls the game's plain helpers directly, with no scene running: reading customers from a
 * comma-separated file, picking a reaction line by its index, totalling a week's best scores, and
 * Game's shuffle, chunk and name helpers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

// The helpers that callers use.
public class HelperTests
{
    [Fact]
    public void GenerateLosersFromFileSkipsTheHeaderKeepsQuotedCommasAndReadsABadIdAsZero()
    {
        string file = Path.GetTempFileName();
        File.WriteAllLines(file, new[]
        {
            "ID,Item,Colour,Effect,Name,Intro,ColourAnswer,EffectAnswer,Neg,Neu,Pos,Perf,ReIntro,RetNeg,RetOther",
            "7,Radio,Blue,Blessed,Mabel,\"Hi, there\",c,e,n1,n2,n3,n4,ri,rn,ro",
            "x,Lamp,Red,,Otto,i,c,e,n1,n2,n3,n4,ri,rn,ro"
        });
        List<Loser> losers = Game.Dialogue.GenerateLosersFromFile(file);

        Assert.Equal(2, losers.Count);
        Assert.Equal((7, "Mabel", "\"Hi, there\""), (losers[0].Interaction.ID, losers[0].Name, losers[0].Interaction.Introduction));
        Assert.Equal(("Radio", "Blue", "Blessed"), (losers[0].Interaction.Item.Name, losers[0].Interaction.Item.Color, losers[0].Interaction.Item.Effect));
        // The return reaction's Neutral and Perfect both read ro, the RetOther column, while the
        // first reaction takes its four lines from Neg to Perf in order.
        Assert.Equal(("n1", "n4", "ro", "ro"), (losers[0].Interaction.Reaction.Negative, losers[0].Interaction.Reaction.Perfect,
            losers[0].Interaction.ReturnReaction.Neutral, losers[0].Interaction.ReturnReaction.Perfect));
        // The id x reads as 0 rather than stopping the load, and the empty Effect field gives an
        // empty string, not null.
        Assert.Equal(0, losers[1].Interaction.ID);
        Assert.Equal("", losers[1].Interaction.Item.Effect);

        // One short row of three fields makes the whole read throw IndexOutOfRangeException rather
        // than skip the row.
        File.AppendAllText(file, "3,Radio,Blue\n");
        Assert.Throws<IndexOutOfRangeException>(() => Game.Dialogue.GenerateLosersFromFile(file));
    }

    [Fact]
    public void IndexToReactionFallsBackToNeutral()
    {
        var reaction = new Reaction("neg", "neu", "pos", "perf");
        // Indices 0 to 3 give negative, neutral, positive and perfect; anything else, here 4 and
        // -1, gives the neutral line.
        Assert.Equal(new[] { "neg", "neu", "pos", "perf", "neu", "neu" }, new[] { 0, 1, 2, 3, 4, -1 }.Select(reaction.IndexToReaction));
    }

    [Fact]
    public void FullWeekPotentialScoreAddsTheFiveDays()
    {
        WorkDay Day(int score) => new WorkDay(new Queue<Loser>(), 1) { BestPotentialScore = score };
        // 10 + 12 + 8 + 0 + 5 = 35, with one total for each of the five days, Monday to Friday.
        Assert.Equal(35, new WorkWeek(Day(10), Day(12), Day(8), Day(0), Day(5)).FullWeekPotentialScore());
    }

    [Fact]
    public void ShuffleChunkAndName()
    {
        var list = Enumerable.Range(0, 20).ToList();
        // Shuffle reorders the list in place and returns the same instance; sorting it back shows
        // that no number was lost or doubled. Chunk makes runs of the given size with a shorter
        // last run, so five numbers in twos give [1, 2], [3, 4], [5].
        Assert.Same(list, Game.Shuffle(list));
        Assert.Equal(Enumerable.Range(0, 20), list.OrderBy(i => i));
        Assert.Equal(new[] { new[] { 1, 2 }, new[] { 3, 4 }, new[] { 5 } }, Game.Chunk(new[] { 1, 2, 3, 4, 5 }, 2).Select(c => c.ToArray()));
        Assert.False(string.IsNullOrEmpty(Game.Name()));
    }
}
