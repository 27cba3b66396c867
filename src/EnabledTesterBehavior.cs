/*
 * Logs "enable" or "disable" to the console whenever the component becomes enabled or disabled.
 */
using UnityEngine;

public class EnabledTesterBehavior : MonoBehaviour
{
    void OnEnable()
    {
        Debug.Log("enable");
    }

    void OnDisable()
    {
        Debug.Log("disable");
    }
}
