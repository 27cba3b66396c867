/*
 * List button for a debug event picker that shows either a fight, with enemy sprites and a name,
 * or a named event. A click reports its index and the button itself to the callback set at
 * initialisation, and Select and DeSelect swap the background sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
public class DebugGameEventButton : MonoBehaviour {

    public Image Background;
    public Sprite Selected;
    public Sprite NotSelected;

    [Header("--- Fight")]
    [Space(5)]
    public GameObject FightPanel;
    public Image[] VisualEnemies;
    public TextMeshProUGUI TextFightName;

    [Header("--- Event")]
    [Space(5)]
    public GameObject EventPanel;
    public TextMeshProUGUI TextEventName;


    private int m_index;
    private System.Action<int, DebugGameEventButton> OnClickAcion;

    public void InitializeFight(int index, System.Action<int, DebugGameEventButton> callBack, params EnemyType[] enemies) {
        FightPanel.SetActive(true);
        EventPanel.SetActive(false);
        Initialize(index, callBack);
        // Images past the last enemy are hidden, and i only advances on a filled slot: with two
        // enemies and four images, images three and four are hidden.
        int i = 0;
        foreach (var image in VisualEnemies) {
            if (i >= enemies.Length) {
                image.gameObject.SetActive(false);
            } else {
                var enemy = EnemyInformations.Instance.EnemiesDic[enemies[i]];
                var visual = enemy.GetOrLoadVisual();
                image.sprite = visual.GetComponent<ActorView>().GetBaseSprite();
                i++;
            }
        }
        // The fight is named after its first enemy, so enemies needs at least one entry.
        TextFightName.text = EnemyInformations.Instance.EnemiesDic[enemies[0]].name;

    }

    public void Select() {
        Background.sprite = Selected;
    }
    public void DeSelect() {
        Background.sprite = NotSelected;
    }
    public void InitalizeEvent(int index, System.Action<int, DebugGameEventButton> callBack, string eventName) {
        FightPanel.SetActive(false);
        EventPanel.SetActive(true);
        Initialize(index, callBack);

        TextEventName.text = eventName;
    }
    public void Initialize(int index, System.Action<int, DebugGameEventButton> callBack) {
        m_index = index;
        OnClickAcion = callBack;
    }

    public void OnClick() {
        // A click before initialisation is ignored.
        if (OnClickAcion != null) {
            OnClickAcion.Invoke(m_index, this);
        }
    }
}
