/*
 * Runs named queues of coroutines one after another on a host object created on first access.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SequentialManager : MonoBehaviour {

  private static SequentialManager s_instance;
  private Dictionary<string, SequentialRoot> m_roots = new Dictionary<string, SequentialRoot> ();

  public static SequentialManager Instance { 
    get {
      if (s_instance == null) {
        GameObject go = new GameObject ("SequentialManager");
        s_instance = go.AddComponent<SequentialManager> ();
      }

      return s_instance;
    }
  }

  /// <summary>
  /// A name already playing appends the coroutine to that queue; a new name creates a root and
  /// starts it. The entry is removed when the root finishes, so a later call with that name starts
  /// a fresh queue.
  /// </summary>
  public SequentialRoot PlaySequence (string name, IEnumerator method) {
    SequentialRoot root = null;
    var newRoot = true;
    if (m_roots.TryGetValue (name, out root)) {
      newRoot = false;
    } else {
      root = new SequentialRoot ();
      root.Name = name;
      m_roots.Add (name, root);
    }

    root.AddCommand (new SequentialCommand (method));

    if (newRoot)
      StartCoroutine (PlayRoot (root));

    return root;
  }

  IEnumerator PlayRoot (SequentialRoot root) {
    yield return root.Start ();
    m_roots.Remove (root.Name);
  }
}
