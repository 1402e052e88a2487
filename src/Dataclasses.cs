/// <summary>
/// Plain value types that describe one visitor. A Loser bundles a name, a skin number, a mood and
/// an Interaction. The Interaction holds the item, two Questions, and the reaction texts for a
/// first visit and a return visit. All of these are structs, so assigning or passing them copies
/// their fields, while the strings inside stay shared.
/// </summary>
public struct Loser {
  public string Name;
  public int SkinID;
  public Interaction Interaction;
  public LoserMood LoserMood;

  public Loser(string name, int skin, Interaction interaction, LoserMood loserMood) {
    Name = name;
    SkinID = skin;
    Interaction = interaction;
    LoserMood = loserMood;
  }

  /// <summary>
  /// Because Loser is a struct, calling this on a copy, such as a value read out of a list or
  /// queue, leaves the stored value unchanged.
  /// </summary>
  public void SetSkinID(int id) {
    SkinID = id;
  }
}

public struct Interaction {
  public int ID;
  public string Introduction;
  public ItemType Item;
  public Question Color;
  public Question Effect;
  public Reaction Reaction;
  public string ReIntroduction;
  public Reaction ReturnReaction;

  public Interaction(int id, string introText, ItemType item, Question colorQuestion, Question effectQuestion, Reaction initialReaction, string reIntroduction, Reaction returnReaction) {
    ID = id;
    Introduction = introText;
    Item = item;
    Color = colorQuestion;
    Effect = effectQuestion;
    Reaction = initialReaction;
    ReIntroduction = reIntroduction;
    ReturnReaction = returnReaction;
  }
}

public struct Question {
  public string Message;
  public string Response;
  /// <summary>
  /// Starts false in the constructor; setting it through HasBeenAsked on a copied Question or
  /// Interaction does not reach the original.
  /// </summary>
  private bool hasBeenAsked;

  public Question(string questionText, string response) {
    Message = questionText;
    Response = response;
    hasBeenAsked = false;
  }

  public bool HasBeenAsked {
    get => hasBeenAsked;
    set => hasBeenAsked = value;
  }
}

public struct Response {
  public string Positive;
  public string Negative;
  public string Neutral;

  public Response(string positive, string negative, string neutral) {
    Positive = positive;
    Negative = negative;
    Neutral = neutral;
  }
}

public struct ItemType {
  public string Name;
  public string Color;
  public string Effect;

  public ItemType(string name, string color, string effect) {
    Name = name;
    Color = color;
    Effect = effect;
  }

}

public struct Reaction {
  public string Negative;
  public string Neutral;
  public string Positive;
  public string Perfect;

  public Reaction(string negative, string neutral, string positive, string perfect) {
    Negative = negative;
    Neutral = neutral;
    Positive = positive;
    Perfect = perfect;
  }

  /// <summary>
  /// Maps 0, 1, 2 and 3 onto Negative, Neutral, Positive and Perfect; any other index, such as -1
  /// or 4, falls back to Neutral.
  /// </summary>
  public string IndexToReaction(int index) {
    switch (index) {
        case 0:
            return Negative;
        case 1:
            return Neutral;
        case 2:
            return Positive;
        case 3:
            return Perfect;
        default:
            return Neutral;
    }
  }
}
