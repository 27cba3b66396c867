/*
 * Implements an ice prison that stuns its group until the player breaks it by clicking. Applying
 * it spawns a "click here" arrow, starts the stun and plays a sound. Each click scatters
 * particles. Clicks one and two remove the arrow and advance the view to "State1" and "State2";
 * the third click stops the effect, which ends the stun through StopInternal and destroys the
 * object.
 */
using UnityEngine;

public class IceBlockGroupEffect : GroupEffect
{
    public ActorViewStandAlone View;
    public int ParticleCountOnClick;
    public GameObject Particle;
    public Sprite[] ParticlesSprites;
    public float ParticleRadius = 0.05f;

    private int m_clickCount = 0;
    private GameObject m_arrow;


    /// <summary>
    /// This is cleared on the breaking click, because Destroy only takes effect at the end of the
    /// frame and further clicks could otherwise call Stop again.
    /// </summary>
    private bool canClick = true;

    protected override void ApplyInternal()
    {
        m_arrow = ResourcesManager.Instance.Instantiate(ResourcesCollection.Fight, ResourcesFight.ArrowClickHere);
        m_arrow.transform.position = new Vector3(transform.position.x, transform.position.y + 0.1f, 0f);
        m_group.StartStun();
        SoundsManager.PlaySound("event:/SFX/Player/player_gen/SFX_gen_Player_IcePrison_01");
    }

    public override void Click()
    {
        if (!canClick)
        {
            return;
        }
        m_clickCount++;
        SpawnParticle();

        // The count reaches 3 on the third click, which breaks the block.
        if (m_clickCount > 2)
        {
            canClick = false;
            SoundsManager.PlaySound("event:/SFX/Player/player_gen/SFX_gen_Player_iceBlock_crush_01");
            Stop();
        }
        else
        {
            if (m_arrow != null) Destroy(m_arrow);

            SoundsManager.PlaySound("event:/SFX/Player/player_gen/SFX_gen_Player_iceBlock_tap_01");
            View.SetState("State" + m_clickCount);
            View.PlayAction("State" + m_clickCount, false);
        }
    }

    protected void SpawnParticle()
    {
        GameObject l_particle;
        float l_distance;
        Vector3 l_force;

        for (int i = 0; i < ParticleCountOnClick; i++)
        {
            l_distance = Random.Range(0.1f, 0.3f);
            // Each particle gets a random direction scaled to a length between 0.1 and 0.3. It
            // starts at that vector times ParticleRadius (0.05 gives 0.005 to 0.015 from the
            // center) and then travels the full vector outward in 0.3 s.
            l_force = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0).normalized * l_distance;

            l_particle = Instantiate(Particle);
            // ParticlesSprites must not be empty, or the index range fails.
            l_particle.GetComponent<SpriteRenderer>().sprite = ParticlesSprites[Random.Range(0, ParticlesSprites.Length)];
            l_particle.transform.position = transform.position + l_force * ParticleRadius;
            LeanTween.move(l_particle, l_force + l_particle.transform.position, 0.3f).setEaseOutCubic();
            LeanTween.alpha(l_particle, 0f, 0.2f).setDelay(0.1f);
            Destroy(l_particle, 0.3f);
        }
    }

    protected override void StopInternal()
    {
        m_group.StopStun();
    }

    /// <summary>
    /// This clears the arrow even when the object is destroyed without reaching the second click.
    /// </summary>
    private void OnDestroy()
    {
        if (m_arrow != null) Destroy(m_arrow);
    }
}
