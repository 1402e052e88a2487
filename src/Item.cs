/*
 * Drives one breakable item sprite that has a colour, a health of 1 to 3 and an optional effect
 * overlay. Start picks the good-state sprite, from the colour given by SetItemStats if one was set
 * and at random otherwise. It then reads health and colour back from that sprite's name, loads the
 * matching good, damaged and destroyed sprites, and finds the audio scripts. DamageItem lowers
 * health, and ChangeState swaps the sprite and plays sounds. SetItemStats stores colour and effect
 * and lays out the three child effect sprites, so calling it before Start fixes the colour Start
 * uses.
 */
using UnityEngine;
using FMODUnity;

public class Item : MonoBehaviour
{
    /// <summary>
    /// Prefix matched against sprite names in AssignStats, and compared with "Radio" in ChangeState
    /// to decide whether the radio audio is told the new condition.
    /// </summary>
    public string name;
    /// <summary>
    /// colour is 1 red, 2 blue, 3 green, and 0 before any is set; health is 3 good, 2 damaged, 1
    /// destroyed; effect is 0 none, 1 blessed, 2 floral, 3 cosmic.
    /// </summary>
    public int health, colour, effect;
    [Header("Effects Sprites")]
    public Sprite e1Sprite;
    public Sprite e2Sprite;
    public Sprite e3Sprite;
    [Header("State Sprites")]
    public Sprite good;
    public Sprite damaged;
    public Sprite destroyed;
    /// <summary>
    /// Cached in Start; AssignStats and ChangeState read it, so they need Start to have run, while
    /// SetItemStats only touches the child renderers.
    /// </summary>
    private SpriteRenderer sR;

    //Audio
    public RadioAudioScript _radioAudio;
    public ItemAudioScript _itemAudio;

    // Start is called before the first frame update
    [ExecuteAlways]
    void Start()
    {
       sR = GetComponent<SpriteRenderer>();

        // Gives an index from 0 to 2, since Random.Range with int bounds excludes the upper bound
        // and variations holds three entries.
        int randomVariation = Random.Range(0, variations.Length);

        // variations holds the good-state sprite of each colour at index colour - 1.
        variations[0] = red[0];
        variations[1] = blue[0];
        variations[2] = green[0];

        // A colour already given through SetItemStats keeps its sprite; otherwise it is random.
        if (variations.Length > 1)
        {
            // Example: SetItemStats(2, x) before Start leaves colour 2, so variations[1], the
            // first blue sprite, is shown; colour 0 uses the random index instead.
            sR.sprite = variations[colour > 0 ? colour - 1 : randomVariation];
        }

        // Must follow the sprite choice, since AssignStats parses the chosen sprite's name, and
        // must come before AssignSprites, which needs the colour AssignStats sets.
        AssignStats(); //to set up the health and colour.
        AssignSprites();

        // Searched on this object and its parents; ChangeState calls into both, so damage must
        // come after Start.
        _radioAudio = GetComponentInParent<RadioAudioScript>();
        _itemAudio = GetComponentInParent<ItemAudioScript>();
    }

    //setter for the item spaw in with built in effect
    public void SetItemStats(int _color, int _effect)
    {
        // Only stores the values and places the effect overlay; the body sprite is picked from
        // colour in Start, so a call after Start changes colour without changing the visible
        // sprite.
        colour = _color;
        effect = _effect;
        EffectSprites(effect);
    }

    //function to check starting colour and health
    void AssignStats()
    {
        // Each check compares the whole sprite name with name plus a colour and state suffix.
        // Example: name "Lamp" and sprite "Lamp_Blue_Damaged" give health 2 and colour 2. A sprite
        // name matching none of the nine leaves health and colour as they were.
        if (sR.sprite.name == name + "_Red_Good")
        {
            health = 3;
            colour = 1;
        }

        if (sR.sprite.name == name + "_Blue_Good")
        {
            health = 3;
            colour = 2;
        }

        if (sR.sprite.name == name + "_Green_Good")
        {
            health = 3;
            colour = 3;
        }

        if (sR.sprite.name == name + "_Red_Damaged")
        {
            health = 2;
            colour = 1;
        }

        if (sR.sprite.name == name + "_Blue_Damaged")
        {
            health = 2;
            colour = 2;
        }

        if (sR.sprite.name == name + "_Green_Damaged")
        {
            health = 2;
            colour = 3;
        }

        if (sR.sprite.name == name + "_Red_Destroyed")
        {
            health = 1;
            colour = 1;
        }

        if (sR.sprite.name == name + "_Blue_Destroyed")
        {
            health = 1;
            colour = 2;
        }

        if (sR.sprite.name == name + "_Green_Destroyed")
        {
            health = 1;
            colour = 3;
        }
    }

    void AssignSprites()
    {
        // colour 0, or any value outside 1 to 3, leaves good, damaged and destroyed as set in the
        // Inspector.
        if (colour == 1)
        {
            good = red[0];
            damaged = red[1];
            destroyed = red[2];
        }

        if (colour == 2)
        {
            good = blue[0];
            damaged = blue[1];
            destroyed = blue[2];
        }

        if (colour == 3)
        {
            good = green[0];
            damaged = green[1];
            destroyed = green[2];
        }
    }
   /// <summary>
   /// Maps health to a sprite: 3 good, 2 damaged, 1 destroyed. Health 2 and 1 also play the rubble
   /// sound, and for the radio all three pass the health to SetCondition. Any other health, such as
   /// 0 after a third hit from full, changes nothing.
   /// </summary>
   void ChangeState() //change the sprite based on health
    {
        if(health == 3) {
            sR.sprite = good;

            if (name == "Radio")
            {
                _radioAudio.SetCondition(health);
            }
        }

        if (health == 2){
            sR.sprite = damaged;
            //Play audio
            _itemAudio.ItemRubble();

            if (name == "Radio")
            {
                _radioAudio.SetCondition(health);
            }
        }
        if (health == 1)
        {
            sR.sprite = destroyed;
            //Play audio
            _itemAudio.ItemRubble();

            if (name == "Radio")
            {
                _radioAudio.SetCondition(health);
            }
        }

    }

    /// <summary>
    /// Example: health 3 becomes 2, so ChangeState shows the damaged sprite and plays the rubble
    /// sound. Each call lowers health by one, with no lower limit.
    /// </summary>
    public void DamageItem()
    {
        health -= 1;
        ChangeState();
    }

    private void EffectSprites(int eff)
    {
        // Expects at least three children, each with EffectSprite, Transform and SpriteRenderer
        // components, to serve as slots for the three overlay pieces.
        EffectSprite e1 = (transform.GetChild(0).gameObject.GetComponent<EffectSprite>()); //effects and their tranforms saved locally
        EffectSprite e2 = (transform.GetChild(1).gameObject.GetComponent<EffectSprite>());
        EffectSprite e3 = (transform.GetChild(2).gameObject.GetComponent<EffectSprite>());
        Transform e1Transform = (transform.GetChild(0).gameObject.GetComponent<Transform>());
        Transform e2Transform = (transform.GetChild(1).gameObject.GetComponent<Transform>());
        Transform e3Transform = (transform.GetChild(2).gameObject.GetComponent<Transform>());

        effect = eff;

        // 0 sets all three slot sprites to null, which hides them. Values outside 0 to 3 match no
        // branch, so the previously held e1Sprite to e3Sprite are applied again unchanged.
        if (eff == 0)
        {
            e1Sprite = null;
            e2Sprite = null;
            e3Sprite = null;
        }

        if (eff == 1) //blessed is effect 1
        {
            //e1
            e1Sprite = blessed[0];
            // Each EffectSprite stores its layout per effect: a sorting order, and a vector array
            // with local position at [0], Euler rotation in degrees at [1] and scale at [2].
            transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().sortingOrder = transform.GetChild(0).gameObject.GetComponent<EffectSprite>().blessedSortingOrder;
            e1Transform.localPosition = e1.blessedVectors[0];
            e1Transform.localRotation = Quaternion.Euler(e1.blessedVectors[1].x, e1.blessedVectors[1].y, e1.blessedVectors[1].z);
            e1Transform.localScale = e1.blessedVectors[2];
            //e2
            e2Sprite = blessed[1];
            transform.GetChild(1).gameObject.GetComponent<SpriteRenderer>().sortingOrder = transform.GetChild(1).gameObject.GetComponent<EffectSprite>().blessedSortingOrder;
            e2Transform.localPosition = e2.blessedVectors[0];
            e2Transform.localRotation = Quaternion.Euler(e2.blessedVectors[1].x, e2.blessedVectors[1].y, e2.blessedVectors[1].z);
            e2Transform.localScale = e2.blessedVectors[2];
            //e3
            e3Sprite = blessed[2];
            transform.GetChild(2).gameObject.GetComponent<SpriteRenderer>().sortingOrder = transform.GetChild(2).gameObject.GetComponent<EffectSprite>().blessedSortingOrder;
            e3Transform.localPosition = e3.blessedVectors[0];
            e3Transform.localRotation = Quaternion.Euler(e3.blessedVectors[1].x, e3.blessedVectors[1].y, e3.blessedVectors[1].z);
            e3Transform.localScale = e3.blessedVectors[2];
        }

        if (eff == 2) //floral is effect 2
        {
            //e1
            e1Sprite = floral[0];
            transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().sortingOrder = transform.GetChild(0).gameObject.GetComponent<EffectSprite>().floralSortingOrder;
            e1Transform.localPosition = e1.floralVectors[0];
            e1Transform.localRotation = Quaternion.Euler(e1.floralVectors[1].x, e1.floralVectors[1].y, e1.floralVectors[1].z);
            e1Transform.localScale = e1.floralVectors[2];
            //e2
            e2Sprite = floral[1];
            transform.GetChild(1).gameObject.GetComponent<SpriteRenderer>().sortingOrder = transform.GetChild(1).gameObject.GetComponent<EffectSprite>().floralSortingOrder;
            e2Transform.localPosition = e2.floralVectors[0];
            e2Transform.localRotation = Quaternion.Euler(e2.floralVectors[1].x, e2.floralVectors[1].y, e2.floralVectors[1].z);
            e2Transform.localScale = e2.floralVectors[2];
            //e3
            e3Sprite = floral[2];
            transform.GetChild(2).gameObject.GetComponent<SpriteRenderer>().sortingOrder = transform.GetChild(2).gameObject.GetComponent<EffectSprite>().floralSortingOrder;
            e3Transform.localPosition = e3.floralVectors[0];
            e3Transform.localRotation = Quaternion.Euler(e3.floralVectors[1].x, e3.floralVectors[1].y, e3.floralVectors[1].z);
            e3Transform.localScale = e3.floralVectors[2];
        }

        if (eff == 3) //cosmic is effect 3
        {
            //e1
            e1Sprite = cosmic[0];
            transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().sortingOrder = transform.GetChild(0).gameObject.GetComponent<EffectSprite>().cosmicSortingOrder;
            e1Transform.localPosition = e1.cosmicVectors[0];
            e1Transform.localRotation = Quaternion.Euler(e1.cosmicVectors[1].x, e1.cosmicVectors[1].y, e1.cosmicVectors[1].z);
            e1Transform.localScale = e1.cosmicVectors[2];
            //e2
            e2Sprite = cosmic[1];
            transform.GetChild(1).gameObject.GetComponent<SpriteRenderer>().sortingOrder = transform.GetChild(1).gameObject.GetComponent<EffectSprite>().cosmicSortingOrder;
            e2Transform.localPosition = e2.cosmicVectors[0];
            e2Transform.localRotation = Quaternion.Euler(e2.cosmicVectors[1].x, e2.cosmicVectors[1].y, e2.cosmicVectors[1].z);
            e2Transform.localScale = e2.cosmicVectors[2];
            //e3
            e3Sprite = cosmic[2];
            transform.GetChild(2).gameObject.GetComponent<SpriteRenderer>().sortingOrder = transform.GetChild(2).gameObject.GetComponent<EffectSprite>().cosmicSortingOrder;
            e3Transform.localPosition = e3.cosmicVectors[0];
            e3Transform.localRotation = Quaternion.Euler(e3.cosmicVectors[1].x, e3.cosmicVectors[1].y, e3.cosmicVectors[1].z);
            e3Transform.localScale = e3.cosmicVectors[2];
        }

        //sprites of effects (exept blanks) have been selected for this effect, updating these sprites:

        transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().sprite = e1Sprite;
        transform.GetChild(1).gameObject.GetComponent<SpriteRenderer>().sprite = e2Sprite;
        transform.GetChild(2).gameObject.GetComponent<SpriteRenderer>().sprite = e3Sprite;     
    }

    /// <summary>
    /// Entry i of each effect array goes to child slot i, so each array needs three sprites.
    /// </summary>
    [Header("Effect Sprite arrays")]
    public Sprite[] blessed = new Sprite[3]; //initializes arrays for each effect type
    public Sprite[] floral = new Sprite[3];
    public Sprite[] cosmic = new Sprite[3];

    /// <summary>
    /// Each colour array is ordered good, damaged, destroyed: index 0 fills variations, and indices
    /// 0 to 2 feed AssignSprites.
    /// </summary>
    [Header("Item Sprite arrays")]
    public Sprite[] red = new Sprite[3];
    public Sprite[] blue = new Sprite[3];
    public Sprite[] green = new Sprite[3];

    /// <summary>
    /// Rebuilt in Start from index 0 of each colour array; its length of 3 sets the random range.
    /// </summary>
    private Sprite[] variations = new Sprite[3];

}
