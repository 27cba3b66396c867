/*
 * Buys a random leader for 100 gems. If the player can afford it, the gems are removed, the new
 * total is written into the main menu's gem text, the leader info panel is shown, and a leader
 * generated from random data is added to the unlocked list and saved.
 */
using UnityEngine;
using TMPro;

    public class ShopPanel : MonoBehaviour
    {

        public LeaderInformationsUI LeaderInfo;

        /// <summary>
        /// Awake hides the leader info panel, so it appears only after a purchase.
        /// </summary>
        void Awake()
        {
            Initialize();
        }

        internal void Initialize()
        {
            LeaderInfo.gameObject.SetActive(false);
        }

        public void OnClickBuy()
        {
            // With fewer than 100 gems the click does nothing and gives no feedback.
            if (PlayerGameplay.Instance.Gems < 100)
                return;
            PlayerGameplay.Instance.RemoveGems(100);
            MainMenuScene.Instance.TextGem.text = PlayerGameplay.Instance.Gems.ToString();

            LeaderInfo.gameObject.SetActive(true);

            LeadersGenerator t = new LeadersGenerator();
            LeaderData leaderDat = null;
                leaderDat = LeaderInformations.Instance.GetRandomLeader(0f, 0f);

            LeaderInstance li= t.GenerateLeader(leaderDat);
            PlayerGameplay.Instance.LeadersUnlocked.Add(li);
                SaveManager.Instance.SaveGlobal();

        }
    }
