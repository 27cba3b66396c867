using System;
using UnityEngine;

/// <summary>
/// Use this on the root object you want to have invokes. It will persist through scene loads.
/// </summary>
public class MainThread : MonoBehaviour
{
    public static MainThread Instance;

    public static InvokePump Pump { get; private set; }

    private void Awake()
    {
        if (Instance != null)
        {
            Debug.LogWarning("Multiple MainThread InvokePumps were added to the scene.");
            // Destroy(this) removes only this duplicate component; its GameObject stays, and the
            // first instance keeps serving as the pump.
            Destroy(this);
            return;
        }

        DontDestroyOnLoad(gameObject);
        Pump = new InvokePump();
        Instance = this;
    }

    /// <summary>
    /// Arranges for a function to execute on the Unity main thread in the next frame
    /// </summary>
    /// <param name="func">a function to execute</param>
    public static void Call(Action<object> func, object obj)
    {
        // Calls made before any MainThread has run Awake are dropped without error.
        if (Pump == null) { return; }

        Pump.BeginInvoke(() => { func(obj); });
    }

    /// <summary>
    /// Arranges for a function to execute on the Unity main thread in the next frame
    /// </summary>
    /// <param name="func">a function to execute</param>
    public static void Call(Action func)
    {
        if (Pump == null) { return; }

        Pump.BeginInvoke(func);
    }

    private void Update()
    {
        // The pump is driven once per frame from this component's Update.
        if (Pump == null) { return; }

        Pump.Update();
    }
}
