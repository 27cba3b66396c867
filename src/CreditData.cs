/*
 * Asset holding one credits category: its label and sprites, plus the lines listed under it. Each
 * line has its own label, sprites and a leader id, with a flag to use that leader that defaults to
 * true.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "CreditData_Label", menuName = "Credit/Data", order = 1)]
[System.Serializable]
public class CreditData : ScriptableObject
{
    public string CategoryLabel;
    public Sprite[] CategorySprites;
    public LineInformation[] LinesInformation;

    [System.Serializable]
    public class LineInformation
    {
        public string LineLabel;
        public Sprite[] Sprites;
        public int LeaderID;
        public bool UseLeader = true;
    }
}
