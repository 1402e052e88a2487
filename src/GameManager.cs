/*
 * Central scene controller kept alive across scene loads as a single instance. Instance creates a
 * bare one on first access if none exists, and Awake destroys any later copy so only the first
 * survives. Each frame it hides the system cursor, moves a cursor sprite to the mouse's world
 * position, and swaps that sprite while the left button is held; pressing E spawns a random item
 * prefab at the spawn point. Other classes read the table position, the loser transforms and the
 * loser prefab through its properties.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public sealed class GameManager : MonoBehaviour {
  public enum GameState { Default, Loading, Running, Exiting }
  public enum LevelType { Default, Titlescreen, Menu, Settings, Lobby, Game }

  private static GameManager _instance;

  public GameObject[] items;
  public Transform itemSpawnTransform;
  [SerializeField] private Transform topOfTable;
  [SerializeField] private Transform bottomOfTable;
  public GameObject notificationObject;

  public UISettings uiSettings;

  public GameObject notificationPrefab;
  public GameObject popupPrefab;

  public GameObject popupObject;

  public GameObject questionColorButton;
  public GameObject questionEffectButton;

  public TMP_Text scoreTextObject;
  public TMP_Text dayTextObject;
  public GameObject transistionImageObject;

  public GameObject cursor;
  public Sprite cursor_Default;
  public Sprite cursor_Grab;
  public Sprite cursor_Give;

  public string scoreStartingText = "Score: ";
  [SerializeField] string dataFileLocation = "Assets/Dialogue/DialogueTable.csv";

  [SerializeField] private Transform loserSpawnTransform;
  [SerializeField] private Transform loserEnterTransform;
  [SerializeField] private Transform loserExitTransform;

  [SerializeField] private GameObject loserPrefab;
  private GameObject currentlyheldItem;

  public static GameManager Instance {
    get {
      // A self-generated manager has none of the inspector references set, so fields such as items
      // or cursor are null on it.
      if (_instance == null) {
        GameObject gameManager = new GameObject ("Game Manager (self generated)");
        gameManager.AddComponent<GameManager> ();
        DontDestroyOnLoad (gameManager);
        _instance = gameManager.GetComponent<GameManager> ();
        return _instance;
      } else {
        return _instance;
      }
    }
  }

  public GameObject CurrentlyHeldItem { get => currentlyheldItem; set => currentlyheldItem = value; }
  public GameObject LoserPrefab { get => loserPrefab; }
  public Transform LoserExitTransform { get => loserExitTransform; }
  public Transform LoserEnterTransform { get => loserEnterTransform; }
  public Transform LoserSpawnTransform { get => loserSpawnTransform; }
  public string GlobalDataFileLocation {
    get {
      return dataFileLocation;
    }
  }

  private void Awake () {
    // A second manager, for example one placed in a newly loaded scene, destroys its whole
    // GameObject and returns before DontDestroyOnLoad.
    if (_instance != null && _instance != this) {
      Destroy (this.gameObject);
      return;
    } else {
      _instance = this;
    }
    DontDestroyOnLoad (this.gameObject);
  }

  // Start is called before the first frame update
  void Start () {
    Game.UI.DrawNotification ("Press E to debug spawn an item!");
    Game.UI.DrawNotification ("Press Q to debug start a shift!");

    Cursor.visible = false;
  }

  public void TransitionDay (string dayText) {
    dayTextObject.text = dayText;
  }

  // Update is called once per frame
  void Update () {

    if (Input.GetKeyDown (KeyCode.E)) {
      Instantiate (items[UnityEngine.Random.Range (0, items.Length)], itemSpawnTransform.position, Quaternion.identity);
    }
    Cursor.visible = false;
    // Converting to Vector2 and back to a position sets z to 0, keeping the cursor off the
    // camera's own z.
    Vector2 p = Camera.main.ScreenToWorldPoint (Input.mousePosition);
    cursor.transform.position = p;

    // Press and release are checked separately, so the grab sprite stays from press until release.
    if (Input.GetMouseButtonDown (0)) {
      print ("MOUSE DOWN");
      cursor.GetComponentInChildren<SpriteRenderer> ().sprite = cursor_Grab;
    }
    if (Input.GetMouseButtonUp (0)) {
      print ("MOUSE UP");
      cursor.GetComponentInChildren<SpriteRenderer> ().sprite = cursor_Default;
    }
  }

  /// <summary>
  /// index must lie within items; the prefab appears at the same spawn point that the E key uses.
  /// </summary>
  public GameObject SpawnItemWithIndex(int index) {
        return Instantiate(items[index], itemSpawnTransform.position, Quaternion.identity);
    }

    public Vector3 GetTabletopPosition()
    {
        return topOfTable.position;
    }

}
