/*
 * Static entry point that hands out the GameManager singleton and lazily created UI and
 * DialogueManager instances, plus list helpers for shuffling and chunking.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Game {
  private static UI _UIHook = null;
  private static DialogueManager _dialogueHook = null;

  public static GameManager Manager {
  get { return GameManager.Instance; }
  }


  public static UI UI {
    get {
      if (_UIHook == null)
        return _UIHook = new UI();
      return _UIHook;
    }
  }

  public static DialogueManager Dialogue {
    get {
      if (_dialogueHook == null)
        return _dialogueHook = new DialogueManager();
      return _dialogueHook;
    }
  }

  public static string Name()
  {
    return "Lost & Found" ;
  }

  /// <summary>
  /// Shuffles in place, and the returned list is the argument itself. Range's upper bound is
  /// exclusive, so each index i swaps with one from i to Count-1.
  /// </summary>
  public static List<T> Shuffle<T> (List<T> _list) {
    for (int i = 0; i < _list.Count; i++) {
      T temp = _list[i];
      int randomIndex = Random.Range (i, _list.Count);
      _list[i] = _list[randomIndex];
      _list[randomIndex] = temp;
    }
    return _list;
  }

/// <summary>
/// Lazy and re-enumerates source at each step; five items in chunks of 2 give 2, 2, 1.
/// </summary>
public static IEnumerable<IEnumerable<T>> Chunk<T> (this IEnumerable<T> source, int chunksize) {
    while (source.Any ()) {
      yield return source.Take (chunksize);
      source = source.Skip (chunksize);
    }
  }
}
