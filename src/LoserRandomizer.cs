/*
 * Builds a random character from sprite parts. A seed feeds Unity's global Random, which then
 * picks a skin colour and a hair colour, a sprite for each plain part, a tinted sprite for each
 * coloured part and an emotion group for each emotive part. The chosen emotion-group index is
 * stored on each part, so SetEmotion can later swap only the expression sprites without rerolling.
 * The same seed with the same configuration gives the same character, because the random calls
 * always happen in the same order.
 */
using UnityEngine;

[System.Serializable]
public struct EmotionGroup
{
    public Sprite Bad;
    public Sprite Good;
    public Sprite Neutral;

    /// <summary>
    /// Parameters come in good, neutral, bad order, unlike the field order.
    /// </summary>
    public EmotionGroup(Sprite goodEyes, Sprite neutralEyes, Sprite badEyes)
    {
        Good = goodEyes;
        Neutral = neutralEyes;
        Bad = badEyes;
    }

    public Sprite GetSpriteFromEmotion(Emotion emotion)
    {
        switch (emotion)
        {
            case Emotion.Good:
                return Good;

            case Emotion.Neutral:
                return Neutral;

            case Emotion.Bad:
                return Bad;

            // Any Emotion value other than the three listed falls back to the neutral sprite.
            default:
                return Neutral;
        }
    }
}

[System.Serializable]
public struct EmotiveBodyPartGroup
{
    public string Name;
    public SpriteRenderer BodyPart;
    public EmotionGroup[] EmotionGroups;
    /// <summary>
    /// Index into EmotionGroups picked by RandomizeAllBodyParts; the constructor sets it to -1, and
    /// SetEmotion expects a generation to have set a real index first.
    /// </summary>
    private int currentEmotionGroupIndex;

    public EmotiveBodyPartGroup(string name, SpriteRenderer bodyPart, EmotionGroup[] emotionGroups)
    {
        Name = name;
        BodyPart = bodyPart;
        EmotionGroups = emotionGroups;
        currentEmotionGroupIndex = -1;
    }

    public int EmotiveIndex
    {
        get
        {
            return currentEmotionGroupIndex;
        }

        set
        {
            currentEmotionGroupIndex = value;
        }
    }
}

[System.Serializable]
public struct BodyPartGroup
{
    public string Name;
    public SpriteRenderer BodyPart;
    public Sprite[] Sprites;
    public BodyPartGroup(string name, SpriteRenderer bodyPart, Sprite[] sprites)
    {
        Name = name;
        BodyPart = bodyPart;
        Sprites = sprites;
    }
}

[System.Serializable]
public struct ColoredBodyPartGroup
{
    public BodyPartGroup BodyPartGroup;
    /// <summary>
    /// Chooses which of the two generated colours tints the part: the hair colour when true, the
    /// skin colour otherwise.
    /// </summary>
    public bool IsHair;

    public ColoredBodyPartGroup(BodyPartGroup bodyPartGroup, bool isHair)
    {
        BodyPartGroup = bodyPartGroup;
        IsHair = isHair;
    }
}

[System.Serializable]
public struct RandomColorPalette
{
    [Range(0, 1)]
    public float HueMin;
    [Range(0, 1)]
    public float HueMax;
    [Range(0, 1)]
    public float SaturationMin;
    [Range(0, 1)]
    public float SaturationMax;
    [Range(0, 1)]
    public float ValueMin;
    [Range(0, 1)]
    public float ValueMax;

    public RandomColorPalette(float hueMin, float hueMax, float saturationMin, float saturationMax, float valueMin, float valueMax)
    {
        HueMin = hueMin;
        HueMax = hueMax;
        SaturationMin = saturationMin;
        SaturationMax = saturationMax;
        ValueMin = valueMin;
        ValueMax = valueMax;
    }

    public Color Generate()
    {
        // Each of hue, saturation and value is drawn between its min and max, and alpha is left at
        // 1.
        return Random.ColorHSV(HueMin, HueMax, SaturationMin, SaturationMax, ValueMin, ValueMax);
    }
}

public class LoserRandomizer : MonoBehaviour
{

    [SerializeField]
    private int seed;

    [Header("Loser Configuration")]
    [SerializeField]
    private RandomColorPalette randomSkinColor;
    [SerializeField]
    private RandomColorPalette randomHairColor;
    [SerializeField]
    private BodyPartGroup[] bodyPartGroups;
    [SerializeField]
    private ColoredBodyPartGroup[] coloredBodyPartGroups;
    [SerializeField]
    private EmotiveBodyPartGroup[] emotiveBodyPartGroups;
    public Emotion emotion = Emotion.Neutral;

    private void CallRandomizeSeed()
    {
        // Integer Random.Range excludes the upper bound, so seeds run from 0 to 99999.
        seed = Random.Range(0, 100000);
    }

    private void CallGenerateLoser()
    {
        // Uses the stored seed field, so running CallRandomizeSeed first gives a new character,
        // and the logged number reproduces it.
        Generate(seed);
        Debug.Log("Generated Loser: #" + seed.ToString());
    }

    private void CallSetEmotion()
    {
        SetEmotion(emotion);
    }

    public void Generate(int seed)
    {
        // Set the random state to the value passed in
        Random.InitState(seed);
        // Unity's shared random state has just been reset, so any other code that draws from
        // UnityEngine.Random afterwards continues this same sequence.
        RandomizeAllBodyParts();
    }

    private void RandomizeAllBodyParts()
    {
        // Randomize character
        Color characterSkinColor = randomSkinColor.Generate();
        // Colours are drawn before any sprite, so adding or reordering Random calls in this method
        // changes the character that every existing seed produces.
        Color characterHairColor = randomHairColor.Generate();

        // Body part randomization
        for (int i = 0; i < bodyPartGroups.Length; i++)
        {
            bodyPartGroups[i].BodyPart.sprite = bodyPartGroups[i].Sprites[Random.Range(0, bodyPartGroups[i].Sprites.Length)];
        }

        // Colored body part randomization
        for (int i = 0; i < coloredBodyPartGroups.Length; i++)
        {
            coloredBodyPartGroups[i].BodyPartGroup.BodyPart.sprite = coloredBodyPartGroups[i].BodyPartGroup.Sprites[Random.Range(0, coloredBodyPartGroups[i].BodyPartGroup.Sprites.Length)];
            if (coloredBodyPartGroups[i].IsHair)
            {
                coloredBodyPartGroups[i].BodyPartGroup.BodyPart.color = characterHairColor;
            }
            else
            {
                coloredBodyPartGroups[i].BodyPartGroup.BodyPart.color = characterSkinColor;
            }
        }

        // Emotive body part randomization
        for (int i = 0; i < emotiveBodyPartGroups.Length; i++)
        {
            int randomEmotiveIndex = Random.Range(0, emotiveBodyPartGroups[i].EmotionGroups.Length);
            // The groups are structs; indexing the array element writes to it in place, whereas
            // copying it to a local first would lose the stored index.
            emotiveBodyPartGroups[i].EmotiveIndex = randomEmotiveIndex;
            emotiveBodyPartGroups[i].BodyPart.sprite = emotiveBodyPartGroups[i].EmotionGroups[randomEmotiveIndex].GetSpriteFromEmotion(emotion);
        }
    }

    public void SetEmotion(Emotion setEmotion)
    {
        emotion = setEmotion;
        for (int i = 0; i < emotiveBodyPartGroups.Length; i++)
        {
            // Reuses each part's stored group index, so only the expression changes. Example: a
            // part that rolled group 2 shows EmotionGroups[2].Bad after SetEmotion(Emotion.Bad).
            emotiveBodyPartGroups[i].BodyPart.sprite = emotiveBodyPartGroups[i].EmotionGroups[emotiveBodyPartGroups[i].EmotiveIndex].GetSpriteFromEmotion(emotion);
        }
    }

}
