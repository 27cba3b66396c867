/*
 * Plays its queued coroutines strictly in order, with pause support and a done flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SequentialRoot {

  public string Name;
  private List<SequentialCommand> m_commands = new List<SequentialCommand> (); 
  private int m_currentIndex;
  public bool Done;
  public bool Paused;

  public bool IsAlive { get { return !Done; } }

  public IEnumerator Start () {
    // Count is checked on every pass, so commands added while playing still run.
    for (m_currentIndex = 0; m_currentIndex < m_commands.Count; m_currentIndex++) {
      var function = m_commands [m_currentIndex].Function;
      var enumerator = function;
      // While Paused it yields null each frame without advancing the command. Otherwise the
      // command's Current value is yielded through.
      while (Paused || enumerator.MoveNext()) {
        if (Paused)
          yield return null;
        else
          yield return enumerator.Current;
      }
      // A frame-end wait separates consecutive commands.
      yield return new WaitForEndOfFrame ();
    }

    Done = true;
  }

  public void AddCommand (SequentialCommand command) {
    m_commands.Add (command);
  }
}
