/*
 * Fills one bestiary slot. An enemy with kills shows its base sprite, the name found under
 * "ENEMY_" plus its numeric EnemyType, and the kill count. An enemy with none shows a blacked-out
 * sprite, a placeholder name and no count.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class EnemyInventoryContent : MonoBehaviour
{
    public Image Image;
    public TextMeshProUGUI Text;
    public TextMeshProUGUI TextDeathCount;

    public void Initialize(EnemyData data, int deathcount)
    {
        GameObject l_monster = data.GetOrLoadVisual();
        Image.sprite = l_monster.GetComponent<ActorView>().GetBaseSprite();
        if (deathcount > 0)
        {
            TextDeathCount.text = deathcount.ToString();
            TranslationBase.SetText(Text, "ENEMY_" + (int)data.EnemyType, string.Empty);
        }
        else
        {
            TextDeathCount.text = string.Empty;
            Image.color = Color.black;
            TranslationBase.SetText(Text, "(??????)", string.Empty);
        }
    }
}
