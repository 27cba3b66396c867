/*
 * Destroys its GameObject once Duration, counted down each frame, drops below zero.
 */
using UnityEngine;

public class DestroyTimer : MonoBehaviour
{
    public float Duration = 0.3f;

    private void Start ()
    {

    }

    private void Update ()
    {
        Duration -= Time.deltaTime;
        if (Duration < 0f)
        {
            Destroy (this.gameObject);
        }
    }
}
