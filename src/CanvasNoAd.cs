/*
 * Closes the no-advert notice by destroying its object.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CanvasNoAd : MonoBehaviour
{
    public void OnClickQuit()
    {
        Destroy(gameObject);
    }

}
