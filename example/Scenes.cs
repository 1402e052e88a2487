// The two scenes of the build, built in code as the engine's scene files would hold them: scene 0
// the main menu, scene 1 the shop. Prefabs sit under an inactive holder, and private
// [SerializeField] fields are set as a scene file sets them. Sprites are blank placeholders that
// carry only the names the scripts read.
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    public static readonly string[] ItemKinds = { "Radio", "Lamp" };

    public static void Register()
    {
        SceneManager.scenes.Clear();
        SceneManager.scenes.Add(Menu);
        SceneManager.scenes.Add(Shop);
    }

    static void Menu()
    {
        var navigation = Make("Menu").AddComponent<MainMenuNavigation>();
        navigation.mainMenu = Label("MainMenu", null, Game.Name());
        navigation.settings = Label("Settings", null, "Settings");
        navigation.credits = Label("Credits", null, "Credits");
    }

    static void Shop()
    {
        GameObject prefabs = Make("Prefabs");
        prefabs.SetActive(false);
        GameObject camera = Make("Camera", null, 0, 0, -10);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();

        GameManager manager = Make("GameManager").AddComponent<GameManager>();
        manager.items = ItemKinds.Select(kind => Item(kind, prefabs)).ToArray();
        manager.itemSpawnTransform = Make("ItemSpawn", null, 4, 2).transform;
        Set(manager, "topOfTable", Make("TableTop").transform);
        Set(manager, "bottomOfTable", Make("TableBottom", null, 0, -4).transform);
        Set(manager, "loserSpawnTransform", Make("CustomerSpawn", null, -12, 3).transform);
        Set(manager, "loserEnterTransform", Make("CustomerEnter", null, 0, 3).transform);
        Set(manager, "loserExitTransform", Make("CustomerExit", null, 12, 3).transform);
        Set(manager, "loserPrefab", Customer(prefabs));

        GameObject canvas = Make("Canvas");
        manager.notificationObject = Make("Notifications", canvas);
        manager.popupObject = Make("Popups", canvas);
        manager.notificationPrefab = Label("Notification", prefabs, "");
        Notification notification = manager.notificationPrefab.AddComponent<Notification>();
        Set(notification, "image", manager.notificationPrefab.AddComponent<Image>());
        Set(notification, "text", manager.notificationPrefab.GetComponent<TMP_Text>());
        manager.popupPrefab = Label("Popup", prefabs, "");
        Set(manager.popupPrefab.AddComponent<Popup>(), "text", manager.popupPrefab.GetComponent<TMP_Text>());
        GameObject buttons = Make("QuestionButtons", canvas);
        manager.questionColorButton = Label("ColorButton", buttons, "What colour is it?");
        manager.questionEffectButton = Label("EffectButton", buttons, "Does it have an effect?");
        buttons.AddComponent<TextMeshGroupAutoSize>();
        manager.scoreTextObject = Label("Score", canvas, "").GetComponent<TMP_Text>();
        manager.dayTextObject = Label("Day", canvas, "Monday").GetComponent<TMP_Text>();
        manager.transistionImageObject = Make("Transition", canvas);
        manager.transistionImageObject.AddComponent<Image>();
        manager.cursor = Make("Cursor");
        manager.cursor_Default = Blank("Cursor_Default");
        manager.cursor_Grab = Blank("Cursor_Grab");
        manager.cursor_Give = Blank("Cursor_Give");
        Make("CursorSprite", manager.cursor).AddComponent<SpriteRenderer>().sprite = manager.cursor_Default;

        DialogueSystem dialogue = Make("DialogueSystem").AddComponent<DialogueSystem>();
        dialogue.startSpawningOnLoad = true;
        dialogue.pointsForCorrectModifier = 10;
        Make("Drag").AddComponent<DragObject>();
        Make("Controller").AddComponent<ControllerManager>();
        GameObject progress = Make("Progress", canvas);
        RadialProgress radial = progress.AddComponent<RadialProgress>();
        radial.LoadingBar = progress.AddComponent<Image>();
        radial.LoadingBar.fillAmount = 0;
        radial.speed = 50;

        GameObject bombObject = Make("Bomb", null, -4, -1);
        bombObject.AddComponent<SpriteRenderer>().sprite = Blank("Bomb");
        bombObject.AddComponent<CircleCollider2D>().isTrigger = true;
        Bomb bomb = bombObject.AddComponent<Bomb>();
        bomb.range = 2;
        bomb.animator = bombObject.AddComponent<Animator>();
        bomb.bombAnim = bombObject.AddComponent<Animation>();
        bomb.bombAnim.clip = new AnimationClip { name = "Bomb", length = 1 };

        GameObject note = Make("StickyNote", null, -7, -2);
        note.tag = "StickyNote";
        note.layer = LayerMask.NameToLayer("DragableObject");
        note.AddComponent<SpriteRenderer>().sprite = Blank("StickyNote");
        note.AddComponent<CircleCollider2D>();
    }

    static GameObject Item(string kind, GameObject prefabs)
    {
        GameObject prefab = Make(kind, prefabs);
        prefab.tag = "PhysicsObject";
        prefab.layer = LayerMask.NameToLayer("DragableObject");
        prefab.AddComponent<SpriteRenderer>();
        Item item = prefab.AddComponent<Item>();
        item.name = kind;
        item.red = Blanks(kind + "_Red", "Good", "Damaged", "Destroyed");
        item.blue = Blanks(kind + "_Blue", "Good", "Damaged", "Destroyed");
        item.green = Blanks(kind + "_Green", "Good", "Damaged", "Destroyed");
        item.blessed = Blanks(kind + "_Blessed", "1", "2", "3");
        item.floral = Blanks(kind + "_Floral", "1", "2", "3");
        item.cosmic = Blanks(kind + "_Cosmic", "1", "2", "3");
        prefab.AddComponent<CircleCollider2D>();
        prefab.AddComponent<Rigidbody2D>();
        prefab.AddComponent<TargetJoint2D>().enabled = false;
        prefab.AddComponent<DepthMover>();
        prefab.AddComponent<ItemAudioScript>();
        if (kind == "Radio")
            prefab.AddComponent<RadioAudioScript>();
        for (int i = 0; i < 3; i++)
        {
            GameObject child = Make("Effect" + (i + 1), prefab);
            child.AddComponent<SpriteRenderer>();
            EffectSprite layout = child.AddComponent<EffectSprite>();
            layout.blessedVectors = EffectLayout(i, 1);
            layout.floralVectors = EffectLayout(i, 2);
            layout.cosmicVectors = EffectLayout(i, 3);
        }
        return prefab;
    }

    // Position, Euler rotation and scale of one effect sprite, as a designer saves them.
    static Vector3[] EffectLayout(int child, int effect) =>
        new[] { new Vector3(0.3f * (child - 1), 0.2f * effect), new Vector3(0, 0, 15 * effect * child), new Vector3(0.5f, 0.5f, 1) };

    static GameObject Customer(GameObject prefabs)
    {
        GameObject prefab = Make("Customer", prefabs);
        LoserRandomizer randomizer = prefab.AddComponent<LoserRandomizer>();
        prefab.AddComponent<NPCAudioScript>();
        prefab.AddComponent<CircleCollider2D>().radius = 1;
        SpriteRenderer Part(string name) => Make(name, prefab).AddComponent<SpriteRenderer>();
        Set(randomizer, "randomSkinColor", new RandomColorPalette(0, 0.1f, 0.2f, 0.6f, 0.5f, 1));
        Set(randomizer, "randomHairColor", new RandomColorPalette(0, 1, 0.3f, 1, 0.2f, 0.9f));
        Set(randomizer, "bodyPartGroups", new[] { new BodyPartGroup("Body", Part("Body"), Blanks("Body", "Coat", "Jumper", "Dress")) });
        Set(randomizer, "coloredBodyPartGroups", new[]
        {
            new ColoredBodyPartGroup(new BodyPartGroup("Head", Part("Head"), Blanks("Head", "Round", "Long")), false),
            new ColoredBodyPartGroup(new BodyPartGroup("Hair", Part("Hair"), Blanks("Hair", "Short", "Curly", "Bun")), true)
        });
        Set(randomizer, "emotiveBodyPartGroups", new[]
        {
            new EmotiveBodyPartGroup("Eyes", Part("Eyes"), new[] { Moods("Eyes_Round"), Moods("Eyes_Narrow") }),
            new EmotiveBodyPartGroup("Mouth", Part("Mouth"), new[] { Moods("Mouth_Small"), Moods("Mouth_Wide") })
        });
        return prefab;
    }

    static EmotionGroup Moods(string part) => new EmotionGroup(Blank(part + "_Good"), Blank(part + "_Neutral"), Blank(part + "_Bad"));

    static Sprite Blank(string name) => new Sprite { name = name };

    static Sprite[] Blanks(string prefix, params string[] names) => names.Select(name => Blank(prefix + "_" + name)).ToArray();

    static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
    {
        var gameObject = new GameObject(name, typeof(RectTransform));
        gameObject.transform.parent = parent?.transform;
        gameObject.transform.localPosition = new Vector3(x, y, z);
        return gameObject;
    }

    static GameObject Label(string name, GameObject parent, string text)
    {
        GameObject gameObject = Make(name, parent);
        ((RectTransform)gameObject.transform).sizeDelta = new Vector2(160, 30);
        gameObject.AddComponent<TMP_Text>().text = text;
        return gameObject;
    }

    // Sets a private [SerializeField] field, as a scene file does.
    public static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
}
