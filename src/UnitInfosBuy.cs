/*
 * Tavern card for one hero. Initialize fills in class, life, attack and cost, Start slides the
 * card in, and Buy checks gold, adds the hero, deducts its cost and runs BuyEnumerator. The
 * enumerator sets the global UIManager animation flag so other buys are refused, steps the coin
 * animation, invokes OnBuy partway through, slides the card out and destroys it.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UnitInfosBuy : MonoBehaviour
{
    public Image ImageHero;
    public Image HeroColor;
    public TextMeshProUGUI TextClass;
    public TextMeshProUGUI TextLife;
    public TextMeshProUGUI TextDamage;
    public TextMeshProUGUI TextCost;
    public HeroInformation Infos;

    public System.Action<HeroInformation> OnBuy;

    public GameObject BuyButton;
    public GameObject Moveable;

    public AnimationCurve spawnCurve;
    public AnimationCurve buyCurve;

    private HeroInformation m_infos;
    private bool m_bought;

    private const float distance = 150f;
    private const float animTime = 0.5f;

    private CanvasTavern m_canvasTavern;

    internal void Start()
    {
        SpawnAnim();
    }
    
    internal void Initialize(HeroInformation hero, bool hideBuy = false)
    {
        Infos = hero;
        HeroColor.color = MainGameplay.Instance.Datas.GetClassColor(hero.ClassType);
        ImageHero.sprite = HeroInformations.Instance.GetDefaultSprite(hero.ClassType);

        TranslationBase.SetTextAlreadyTranslated(TextClass,HeroesTranslation.GetClassName(hero.ClassType));
        // Life and attack come from the player's group instance for the class, not from the hero
        // record.
        TranslationBase.SetTextAlreadyTranslated(TextLife, PlayerGameplay.Instance.GroupInstances[hero.ClassType].GetLifeMax().ToString());
        TranslationBase.SetTextAlreadyTranslated(TextDamage, PlayerGameplay.Instance.GroupInstances[hero.ClassType].GetAttack().ToString());
        TranslationBase.SetTextAlreadyTranslated(TextCost, hero.Cost.ToString());

        if (hideBuy)
        {
            BuyButton.SetActive(false);
        }
        m_infos = hero;
    }

    internal void SetCanvasTavern(CanvasTavern canvas)
    {
        m_canvasTavern = canvas;
    }
    
    internal void SpawnAnim()
    {
        // Offsets the card left by distance and tweens it back to local x 0, so it ends at x 0
        // whatever its editor x was.
        Moveable.transform.localPosition += new Vector3(-distance, 0f, 0f);
        LeanTween.moveLocalX(Moveable, 0f, animTime).setEase(spawnCurve);
    }

    internal void BoughtAnim(bool destroy = false)
    {
    }

    public void UpdateCost(HeroInformation hero)
    {
        if (m_bought)
        {
            return;
        }
        TextCost.text = hero.Cost.ToString();
    }
    
    public void Buy()
    {
        // m_bought blocks a second purchase of this card; the UIManager flag blocks buys while any
        // card's buy animation is running.
        if (m_bought || UIManager.Instance.IsPlayingAnimation())
            return;
        
        // Gold equal to the cost is enough; only a cost strictly above the gold is refused.
        if (m_infos.Cost > PlayerGameplay.Instance.Gold)
        {
            if(m_canvasTavern != null)
                m_canvasTavern.ShakeGold();

            return;
        }
        
        PlayerGameplay.Instance.Heroes.Add(m_infos);
        // Marked as bought before the coroutine starts, so clicks during the animation are
        // ignored.
        m_bought = true;
        StartCoroutine(BuyEnumerator());
        PlayerGameplay.Instance.RemoveGold(m_infos.Cost, false);
    }
    
    IEnumerator BuyEnumerator()
    {
        LeanTween.moveLocalY(ImageHero.gameObject, ImageHero.transform.localPosition.y + 30, 0.2f);
        ImageHero.CrossFadeAlpha(0f, 0.2f, true);
        UIManager.Instance.PlayAnimation();
        
        var goldCoinRoutine = GameTools.PiecesAnimation(MainGameplayUI.Instance.TransformGoldImage, MainGameplayUI.Instance.TransformGoldImage.transform.position,TextCost.transform.position, new Vector3(1,0,0), m_infos.Cost, false);
        bool isInvoked = false;
        float timer = 0f;
        // The coin enumerator is advanced once per frame by hand instead of being run as a
        // coroutine, so any values it yields are ignored and this loop sets the timing.
        while (goldCoinRoutine.MoveNext())
        {
            timer += Time.deltaTime;
            // OnBuy fires once 0.2 s of frame time has passed; if the coin animation ends sooner,
            // it fires after the loop instead, so it runs exactly once.
            if (timer > 0.2f && !isInvoked)
            {
                isInvoked = true;
                OnBuy?.Invoke(m_infos);
            }
            yield return new WaitForEndOfFrame();
        }

        if (!isInvoked)
        {
            OnBuy?.Invoke(m_infos);
        }
        
        yield return new WaitForSeconds(0.25f);
        
        LeanTween.moveLocalX(Moveable, distance, animTime).setEase(buyCurve);
        
        // The flag is cleared as the slide-out starts, so other cards can be bought before this
        // one is destroyed.
        UIManager.Instance.StopPlayAnimation();
        yield return new WaitForSeconds(animTime);

        Destroy(gameObject);
    }
}
