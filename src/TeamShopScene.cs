/*
 * Shop that lists every composition, sorted by CompositionComparer, with one buy entry each;
 * unlocked ones are marked as bought. It shows the gem total, refreshes it whenever a buy entry
 * calls back, and loads TeamBuilding or MainMenu on request.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class TeamShopScene : MonoBehaviour {
    public GameObject PrefabCompositionBuy;
    public Transform Content;
    public TextMeshProUGUI TextGem;
    private void Start() {
        TextGem.text =PlayerGameplay.Instance.Gems.ToString();
        // Sorting a copy leaves the list in CompositionInformations in its original order.
        List<CompositionInformation> compositions = new List<CompositionInformation>(CompositionInformations.Instance.CompositionInfos);
        compositions.Sort(new CompositionComparer());
        foreach (var composition in compositions) {
            var go = Instantiate(PrefabCompositionBuy, Content);
            go.GetComponent<CompositionBuyUI>().Initialize(OnBuy, composition);
            if (PlayerGameplay.Instance.CompositionsUnlocked.Contains(composition.ID)) {
                go.GetComponent<CompositionBuyUI>().SetBought();
            }
        }
    }

    public void OnBuy(CompositionInformation composition, Transform button) {
        // Only refreshes the gem label from PlayerGameplay.
        TextGem.text = PlayerGameplay.Instance.Gems.ToString();
    }
    public void ClickGo() {
        UnityEngine.SceneManagement.SceneManager.LoadScene("TeamBuilding");
    }

    public void ClickHome() {
        UnityEngine.SceneManagement.SceneManager.LoadScene("MainMenu");
    }

}
