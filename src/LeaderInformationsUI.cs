/*
 * Card view for one leader instance. Initialize stores the leader and the scene, and keeps the
 * select callback only when CanBeClicked. It then fills the rarity sprite, an optional podium
 * sprite, the portrait and the translated texts, skipping any optional text that is unassigned.
 * Select toggles the highlight and reports the card to the callback. CanBeSelected greys or
 * whitens the visible graphics and toggles the button. ShowLeaderInformation spawns a detail
 * canvas from the scene's prefab.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LeaderInformationsUI : MonoBehaviour
{
    public bool                 CanBeClicked         = true;
    public Image                ImageLeader;
    public Image                ImageRarity;
    public TextMeshProUGUI      TextClass;
    public TextMeshProUGUI      TextName;
    public TextMeshProUGUI      TextLife;
    public TextMeshProUGUI      TextAttack;
    public TextMeshProUGUI      TextLevel;
    public TextMeshProUGUI      TextCapacity;
    public GameObject           SpriteSelected;
    public Button               ButtonComponent;

    public Image                PodiumImage;
    public Sprite[]             PodiumSprites;

    TeamBuildingLeaderScene     m_sceneScript;
    LeaderInstance              m_infos;
    Action<LeaderInformationsUI>  m_onSelect;

    public LeaderInstance       LeaderDatas { get { return m_infos; } }

    public void                 Initialize(TeamBuildingLeaderScene sceneScript, LeaderInstance infos, Action<LeaderInformationsUI> onSelect)
    {
        m_infos = infos;
        m_sceneScript = sceneScript;
        if (CanBeClicked)
            m_onSelect = onSelect;
        LeaderRarity leaderRarity = LeaderInformations.Instance.GetRarity(infos);
        // The rarity enum value is used directly as an array index, so RaritySprites needs an
        // entry for every rarity value.
        ImageRarity.sprite = sceneScript.RaritySprites[(int)leaderRarity];

        // The podium sprite is set only when exactly three sprites are assigned, indexed by the
        // same rarity value.
        if (PodiumImage != null && PodiumSprites.Length == 3)
        {
            PodiumImage.sprite = PodiumSprites[(int)leaderRarity];
        }

        GameTools.SetLeaderImage(ImageLeader, infos);
        if (TextClass != null)
        {
            TranslationBase.SetTextAlreadyTranslated(TextClass, (HeroesTranslation.GetClassName(infos.HeroClass)));
        }

        if (TextName != null)
        {
            TranslationBase.SetText(TextName, infos.Name);
        }

        if (TextLevel != null)
        {
            TranslationBase.SetTextAlreadyTranslated(TextLevel, infos.Level.ToString());
        }

        if (TextCapacity != null)
        {
            string tmpTextCapacity = HeroesTranslation.GetSpellName(infos.HeroClass);
            tmpTextCapacity += "\n" + HeroesTranslation.GetLeaderSpellName(infos.HeroClass, infos.LeaderCapacity);
            TranslationBase.SetTextAlreadyTranslated(TextCapacity, tmpTextCapacity);
        }

        TranslationBase.SetTextAlreadyTranslated(TextLife, infos.LifeMax.ToString()); 
        TranslationBase.SetTextAlreadyTranslated(TextAttack, infos.Attack.ToString());
    }

    internal void CanBeSelected(bool state)
    {
        ButtonComponent.interactable = state;

        List<Graphic> listOfColor = new List<Graphic>(GetComponentsInChildren<Graphic>());

        foreach (Graphic graph in listOfColor)
        {
            // Graphics with alpha at or below 0.5 are left alone, so faint or hidden parts keep
            // their transparency. The others get fully opaque white or grey, which replaces their
            // alpha too.
            if (graph.color.a > 0.5f)
            {
                if (state)
                {
                    graph.color = Color.white;
                }
                else
                {
                    graph.color = Color.gray;
                }
            }
        }
    }

    internal void UnSelect()
    {
        SpriteSelected.SetActive(false);
    }

    public void Select()
    {
        if (!CanBeClicked)
            return;
        // Each click flips the highlight rather than forcing it on; UnSelect clears it explicitly
        // from outside.
        SpriteSelected.SetActive(!SpriteSelected.activeSelf);
        if (m_onSelect != null)
            m_onSelect(this);
    }

    public void                 ShowLeaderInformation()
    {
        //Classic check in one
        if (m_sceneScript == null || m_infos == null || m_sceneScript.PrefabLootLeaderInfo == null)
        {
            // Nothing happens when the card was never initialized or the scene has no info prefab
            // assigned.
            return;
        }

        GameObject    prefabInstance = Instantiate(m_sceneScript.PrefabLootLeaderInfo);
        LeaderInfoCanvas infoScript        = prefabInstance.GetComponent<LeaderInfoCanvas>();
        infoScript.Initialize(m_infos, m_sceneScript);
    }
}
