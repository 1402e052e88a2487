/*
 * Groups loser queues into five working days and totals their best potential scores for the week.
 */
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public struct WorkDay {
    public Queue<Loser> Losers;
    public int AmountOfLosers;
    public int BestPotentialScore;

    /// <summary>
    /// BestPotentialScore always starts at 0; copies of a WorkDay share the same Queue object.
    /// </summary>
    public WorkDay(Queue<Loser> losers, int amountOfLosers) {
        Losers = losers;
        BestPotentialScore = 0;
        AmountOfLosers = amountOfLosers;
    }
}

[System.Serializable]
public struct WorkWeek {
    public WorkDay Monday;
    public WorkDay Tuesday;
    public WorkDay Wednesday;
    public WorkDay Thursday;
    public WorkDay Friday;

    public WorkWeek(WorkDay monday, WorkDay tuesday, WorkDay wednesday, WorkDay thursday, WorkDay friday) {
        Monday = monday;
        Tuesday = tuesday;
        Wednesday = wednesday;
        Thursday = thursday;
        Friday = friday;
    }

    /// <summary>
    /// Sums the five days' values; with every day left at 0 the result is 0.
    /// </summary>
    public int FullWeekPotentialScore() {
        return Monday.BestPotentialScore + Tuesday.BestPotentialScore + Wednesday.BestPotentialScore +
        Thursday.BestPotentialScore + Friday.BestPotentialScore;
    }
}
