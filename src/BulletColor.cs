/*
 * Moves along Direction until LifeTime ends and follows the cemetery boss's color changes. Its
 * MagicBarrier damager is active only while the bullet's own color differs from the boss's current
 * one. The view shows a matching Active or Disabled state for blue or pink.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class BulletColor : BulletBase, IPooledObject
{
    public float Speed = 3f;
    public float LifeTime = 3f;

    public ActorViewStandAlone View;

    public Vector3 Direction;
    public MagicBarrier Damager;

    [HideInInspector]
    public bool IsBlue;

    Color m_blueColor;
    Color m_purpleColor;

    AIBossCemetery m_bossAI;

    public void Initialize(AIBossCemetery bossAI, bool isBlue)
    {
        m_bossAI = bossAI;
        // Applied once at once, so IsBlue has to be set before Initialize.
        OnSwitchColor(isBlue);

        m_bossAI.OnColorChange += OnSwitchColor;
    }

    private void OnSwitchColor(bool isBlue)
    {
        Damager.CanUpdate = IsBlue == isBlue ? false : true;
        string state = "Idle";
        // Example: IsBlue true and boss color pink (false) gives "IdleActiveBlue" with the damager
        // on.
        if(IsBlue != isBlue)
        {
            state += "Active";
        }
        else
        {
            state += "Disabled";
        }

        if (IsBlue)
        {
            state += "Blue";
        }
        else
        {
            state += "Pink";
        }

        View.SetState(state);
    }

    private void Start()
    {
        Destroy(gameObject, LifeTime);
    }

    private void Update()
    {
        float delta = Speed * Time.deltaTime;
        transform.position += Direction * delta;
    }

    private void OnDestroy()
    {
        // Unsubscribing stops the boss from calling back into a destroyed bullet.
        m_bossAI.OnColorChange -= OnSwitchColor;
    }

    public void ResetPooledObject()
    {
    }
}
