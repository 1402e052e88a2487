/*
 * Builds the visitor list from a CSV file. The header line is skipped, each later line is split on
 * commas outside double quotes, and its columns are mapped into a Loser with a neutral mood.
 */
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;


public sealed class DialogueManager {
  public List<Loser> GenerateLosersFromFile(string location) {
    List<Loser> generatedLosers = new List<Loser>();
    using StreamReader sr = new StreamReader(location);
    bool eof = false;
    sr.ReadLine();
    while (eof == false)
    {
        string data_str = sr.ReadLine();

        if (data_str == null)
        {
            eof = true;
            break;
        }

        // A comma splits only when an even number of quotes follows it, so 3,"red, blue",x gives
        // three fields, quotes kept.
        string[] dataValues = new Regex(",(?=(?:[^\"]*\"[^\"]*\")*(?![^\"]*\"))").Split(data_str);
        int id = -1;
        int.TryParse(dataValues[0], out id);
        int skinID = Random.Range(0, 1000000);

        // Each row needs at least 15 fields; column 14 fills the neutral, positive and perfect
        // return reactions.
        generatedLosers.Add(new Loser(dataValues[4], skinID, new Interaction(id, dataValues[5], new ItemType(dataValues[1], dataValues[2], dataValues[3]), new Question("What is the state?", dataValues[6]), new Question("What effect does it have?", dataValues[7]), new Reaction(dataValues[8], dataValues[9], dataValues[10], dataValues[11]), dataValues[12], new Reaction(dataValues[13], dataValues[14], dataValues[14], dataValues[14])), LoserMood.Neutral));
    }
    return generatedLosers;
  }
}
