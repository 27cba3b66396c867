/*
 * Editor context-menu tools that number the listed leaders by their list position and give them
 * capacities in a repeating cycle.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class LeaderIndexTool : MonoBehaviour {
    public List<LeaderData> leaders;

    [ContextMenu("Set Leader index")]
    private void SetLeaderIndex() {
        int i = 0;
        foreach (var lead in leaders) {
            lead.LeaderType = i;
            i++;
        }
    }
    [ContextMenu("Set Leader Capacity")]
    private void SetLeaderCapacity() {
        int i = -2; ;
        foreach (var lead in leaders) {
            int defaultValue = 36;
            // The offset runs from -2 to 3, so capacities cycle through the values 34 to 39, and
            // the seventh leader gets 34 again.
            lead.LeaderCapacity = ((CapacityType)(defaultValue + i));
            i++;
            if (i > 3) {
                i = -2;
            }
        }
    }
}
