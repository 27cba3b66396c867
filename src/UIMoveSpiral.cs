/*
 * Moves a UI element along a shrinking spiral toward EndPosition, then fires OnEndAnim and
 * destroys itself. StartAnim or Initialize sets the radius to the start-to-end distance and the
 * shrink rate from SizeSpeedFactor. AnimSpiral then advances the angle each frame, eases the
 * position toward a point on the current circle around the end, shrinks the radius, and fades the
 * image out near the end.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIMoveSpiral : MonoBehaviour
{
    public Image ImageComponent;
    [HideInInspector]
    public float CircleValueOffset = 120f;
    public Vector3 StartPosition;
    public Vector3 EndPosition;
    public float Speed;
    [HideInInspector]
    public float SizeSpeed;
    public float SizeSpeedFactor;
    public bool ClockWise;
    public Action OnEndAnim;

    private float m_circleSize;
    private bool m_alphaChange;

    public void SetAlpha(float targetAlpha)
    {
        ImageComponent.CrossFadeAlpha(targetAlpha, 0f, true);
    }
    
    public void StartAnim()
    {
        // Example: a distance of 200 with SizeSpeedFactor 2 gives SizeSpeed 100 per second, so the
        // spiral lasts about 2 s, and CircleValueOffset becomes 17.5.
        m_circleSize = (StartPosition - EndPosition).magnitude;
        SizeSpeed = m_circleSize / SizeSpeedFactor;
        CircleValueOffset = SizeSpeed * 17.5f / 100f;
        StartCoroutine(AnimSpiral());
    }
    
    public void Initialize(Vector3 startPos, Vector3 endPos)
    {
        EndPosition = endPos;
        StartPosition = startPos;
        m_circleSize = (StartPosition - EndPosition).magnitude;
        SizeSpeed =  m_circleSize / SizeSpeedFactor;
        CircleValueOffset = SizeSpeed * 17.5f / 100f;
        StartCoroutine(AnimSpiral());
    }

    IEnumerator AnimSpiral()
    {
        float offset = GetOffSet();
        float spriralsInterpolation = 0;
        int clockWise = ClockWise ? 1 : -1;
        
        // Fading starts once the radius drops below 25% of the starting distance.
        float size = m_circleSize * 25 / 100;
        
        LeanTween.scale(gameObject, new Vector3(0.2f, 0.2f, 0.2f), Speed / 2f);

        for (int i = 0; i < 2; i++)
        {
            while (m_circleSize > 0)
            {
                // ClockWise picks the sign; the angle advances by Speed radians per second.
                spriralsInterpolation += clockWise * Speed * Time.deltaTime;
                float posX = Mathf.Sin(offset + spriralsInterpolation) * m_circleSize;
                float posY = Mathf.Cos(offset + spriralsInterpolation) * m_circleSize;
                // Lerping by 0.2 each frame smooths the move toward the spiral point, so the
                // element trails the circle instead of snapping to it.
                transform.position = Vector3.Lerp(transform.position, EndPosition + new Vector3(posX, posY, 0), 0.2f);
                
                m_circleSize -= SizeSpeed * Time.deltaTime;

                if (!m_alphaChange && m_circleSize < size)
                {
                    m_alphaChange = true;
                    ImageComponent.CrossFadeAlpha(0, 0.5f, false);
                }
                
                yield return new WaitForEndOfFrame();
            }

            m_circleSize -= CircleValueOffset;
        }

        if (OnEndAnim != null)
        {
            OnEndAnim.Invoke();
        }
        Destroy(gameObject);
    }
    
    private  float GetOffSet()
    {
        //Calculate the Angle base on vector2 (2D vector)
        var vector2Zero = new Vector3(-1,0,0);
        var between = StartPosition - EndPosition;
        // This is the angle from (-1,0,0) to the start offset, in radians, shifted by -π/2 so the
        // sin/cos spiral begins on the start side. A start to the left gives -π/2, putting the
        // first point at x = -r. Vector3.Angle is unsigned, so starts directly above or below the
        // end give the same offset.
        return Vector3.Angle(vector2Zero, between) * Mathf.PI / 180 - Mathf.PI/2;
    }
}
