/*
 * Fills a dropdown with event names; SetEvent hands the selected option index to the callback
 * stored by Initialise, so Initialise must run first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DebugEventCanvas : MonoBehaviour {
    public Dropdown Drop;

    private System.Action<int> OnValueChange;
    public void Initialise(List<SimpleGameEventInformation> events, System.Action<int> OnValueAction) {
        OnValueChange = OnValueAction;
        Drop.options.Clear();
        foreach (var e in events) {
            Dropdown.OptionData data = new Dropdown.OptionData(e.Name);
            Drop.options.Add(data);
        }
        Drop.value = 0;
    }

    public void SetEvent() {
        OnValueChange.Invoke(Drop.value);
    }
}
