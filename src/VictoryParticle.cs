/*
 * Moves along Direction at Speed per second. After three seconds it fades its image out over 0.2 s
 * and destroys itself.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class VictoryParticle : MonoBehaviour
{
    public Vector3      Direction;
    public Image        Image;
    public float        Speed                   = 20;

    IEnumerator         Start()
    {
        yield return new WaitForSeconds(3);
        Image.CrossFadeAlpha(0, 0.2f, true);
        yield return new WaitForSeconds(0.2f);
        Destroy(gameObject);
    }

    void                Update()
    {
        transform.localPosition += Direction * Time.deltaTime * Speed;
    }
}
