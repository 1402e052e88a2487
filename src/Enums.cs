public enum Emotion { Good, Neutral, Bad }

public enum LoserMood { Neutral }

/// <summary>
/// The work week in order; DialogueSystem steps through it by adding one.
/// </summary>
public enum CurrentDay { Monday, Tuesday, Wednesday, Thursday, Friday }

/// <summary>
/// UI buttons pass these as ints to DialogueSystem.AskQuestion.
/// </summary>
public enum QuestionType { Color = 0, Effect = 1 }
