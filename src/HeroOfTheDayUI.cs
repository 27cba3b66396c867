/*
 * Fills a panel for one leader type with its image, its class flag icon and a spell description
 * built from the leader's class and capacity.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;


public class HeroOfTheDayUI : MonoBehaviour
{
    public TextMeshProUGUI TextContent;
    public TextMeshProUGUI TextTimer;
    public Image ImageLeader;
    public Image ImageFlagClass;

    public void Initialize(int leaderType)
    {
        GameTools.SetLeaderImage(ImageLeader, leaderType);
        LeaderData leader = LeaderInformations.Instance.GetLeaderFromType(leaderType);
        TextContent.text = HeroesTranslation.GetLeaderSpellDesc(leader.Class, leader.LeaderCapacity);
        ImageFlagClass.sprite = MainMenuScene.Instance.Datas.GetClassIcon(leader.Class, false);
    }
}
