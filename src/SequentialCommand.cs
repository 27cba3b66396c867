/*
 * Wraps one coroutine enumerator as a step queued on a sequence.
 */
using System.Collections.Generic;
using System.Collections;

public class SequentialCommand {

  public IEnumerator Function; 

  public SequentialCommand (IEnumerator function) {
    Function = function;
  }	
}
