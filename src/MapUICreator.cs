/*
 * Builds the run map from PlayerGameplay's GameHistoryData.NodesByDepth. Initialize hides the seed
 * text and finds a ScrollRect if none is assigned. BuildLocationView then creates one view per
 * node, row by row; m_currentDepth tells AddNode which row it is placing. BuildNextNodes draws a
 * link prefab between each view and its next-row views. The party is placed on the first node of
 * row 0 and dressed from the team composition. m_nodesByDepth indexes the views by row, and Clean
 * destroys all views and links so the map can be built again.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MapUICreator : MonoBehaviour
{
    public GameObject PrefabNode;
    public GameObject PrefabNodeHardFight;
    public GameObject PrefabNodeTavern;
    public GameObject PrefabNodeShop;
    public GameObject PrefabNodeFountain;
    public GameObject PrefabNodeEvent;
    public GameObject PrefabNodeBoss;
    public GameObject PrefabNodeSanctuary;
    public GameObject PrefabLinkClose;
    public GameObject PrefabLinkNormal;
    public GameObject PrefabLinkStraight;
    public GameObject PrefabDestination;

    public Transform     Start;
    public Transform     End;

    public GameObject    PlayerGroup;
    public GameObject    ParentNode;
    public GameObject    ParentLink;
    public Text          TextSeed;
    public ScrollRect    ScrollRect;
    public RectTransform TrueContent;
    public RectTransform ScrollContent;

    public float SpacingY                     = 50.0f;

    /// <summary>
    /// This is the row being built. AddNode reads it for the vertical position and as the
    /// dictionary key, so it must be set before each AddNode call.
    /// </summary>
    int m_currentDepth                        = 0;
    public int SpacingX2                      = 15;

    private Dictionary<int, List<LocationNodeView>> m_nodesByDepth = new Dictionary<int, List<LocationNodeView>>();

    public void Initialize(int seed)
    {
        TextSeed.gameObject.SetActive(false);
        if (ScrollRect == null)
        {
            ScrollRect = GetComponentInChildren<ScrollRect>();
        }
        BuildLocationView();
        BuildNextNodes();

        // Row 0 must contain at least one node; the party starts on its first view.
        PlayerGroup.transform.position = m_nodesByDepth[0][0].transform.position;

        SetPlayerGroup();
    }

    public void SetMapFocus(float groupPosition, float startNodePosition, float lastNodePosition)
    {
        // Turns the group position into a 0..1 vertical scroll value. For example, groupPosition 3
        // with lastNodePosition 11 gives 3/10 + 0.06 = 0.36, which is then clamped. The scroll
        // tweens from its current value to this over one second.
        groupPosition = groupPosition / (lastNodePosition - 1) + groupPosition * 0.02f;
        groupPosition = Mathf.Clamp01(groupPosition);
        LeanTween.value(gameObject, SetTweenedMapFocus, ScrollRect.verticalNormalizedPosition, groupPosition, 1).setEaseInOutQuad();
    }

    public void SetContentSize(int nodeCount)
    {
        // Height grows linearly with node count: 10 nodes give 10 × 35.56 + 46.67 ≈ 402.2 units.
        // The width is kept.
        ScrollContent.sizeDelta = new Vector2(ScrollContent.sizeDelta.x, nodeCount * 35.555557f + 46.666668f);
    }

    public void OnScroll(Vector2 pos)
    {
        TrueContent.position = ScrollContent.position;
    }

    void SetTweenedMapFocus(float point)
    {
        ScrollRect.verticalNormalizedPosition = point;
    }

    void BuildLocationView()
    {
        m_currentDepth = 0;

        while (m_currentDepth < PlayerGameplay.Instance.GameHistoryData.NodesByDepth.Count)
        {
            List<LocationNode> nodesByDepth = PlayerGameplay.Instance.GameHistoryData.NodesByDepth[m_currentDepth];

            // Horizontal offset per node: a single node sits at 0; two nodes sit at -SpacingX2 and
            // +SpacingX2; three sit at -2, 0 and +2 times SpacingX2. With the default of 15 that
            // is -15/15 and -30/0/30. In rows of four or more, every node sits at 0.
            int currentOffset = 0;
            foreach (LocationNode node in nodesByDepth)
            {
                int offset = 0;
                if (nodesByDepth.Count == 2)
                {
                    offset = -SpacingX2 + (currentOffset) * (SpacingX2 * 2);
                }
                else if (nodesByDepth.Count == 3)
                {
                    if (currentOffset == 0)
                    {
                        offset = -SpacingX2 * 2;
                    }
                    else if (currentOffset == 1)
                    {
                        offset = 0;
                    }
                    if (currentOffset == 2)
                    {
                        offset = SpacingX2 * 2;
                    }
                }

                AddNode(node, offset);
                ++currentOffset;
            }

            ++m_currentDepth;
        }
    }

    void BuildNextNodes()
    {
        // Each row is linked to the row numbered one higher. Reaching a row with no successor
        // returns from the whole method.
        foreach (int key in m_nodesByDepth.Keys)
        {
            //if key exist
            List<LocationNodeView> nodes;
            if (!m_nodesByDepth.TryGetValue(key, out nodes))
            {
                return;
            }

            List<LocationNodeView> nextNodes;
            if (!m_nodesByDepth.TryGetValue(key + 1, out nextNodes))
            {
                return; // This is the end
            }

            foreach (LocationNodeView nodeView in nodes)
            {
                foreach (LocationNode nextNode in nodeView.Node.NextNodes)
                {
                    foreach (LocationNodeView nextNodeView in nextNodes)
                    {
                        // Views are matched by node reference, so a link is drawn only for a next
                        // node that has a view in the following row.
                        if (nextNode == nextNodeView.Node)
                        {
                            // The horizontal gap picks the link shape: under 5 units gives a
                            // straight link, up to 15 a close one, and anything larger a normal
                            // one. Nodes at -15 and 15 differ by 30 and get a normal link.
                            float ecart = nodeView.transform.localPosition.x - nextNodeView.transform.localPosition.x;

                            GameObject linkPrefab = null;
                            if (Mathf.Abs(ecart) < 5)
                            {
                                linkPrefab = PrefabLinkStraight;
                            }
                            else if (Mathf.Abs(ecart) <= 15)
                            {
                                linkPrefab = PrefabLinkClose;
                            }
                            else
                            {
                                linkPrefab = PrefabLinkNormal;
                            }

                            GameObject link = Instantiate(linkPrefab);

                            link.transform.SetParent(ParentLink.transform, false);
                            link.transform.localPosition = nodeView.transform.localPosition;
                            link.transform.SetSiblingIndex(2);

                            // A negative gap means the next node lies to the right, so the link is
                            // mirrored horizontally; its y scale takes the same magnitude as x.
                            if (ecart < 0)
                            {
                                float scaleX = Mathf.Abs(link.transform.localScale.x);
                                link.transform.localScale = new Vector3(-scaleX, scaleX, 1);
                            }

                            nodeView.Links.Add(link);

                            // Links that touch a disabled node stay in the lists but are hidden.
                            if (!nextNode.Enabled || !nodeView.Node.Enabled)
                            {
                                link.gameObject.SetActive(false);
                            }

                            nodeView.NextNodes.Add(nextNodeView);
                        }
                    }
                }
            }
        }
    }

    void AddNode(LocationNode node, int offsetX = 0)
    {
        GameObject nodeView = null;
        float particularOffsetY = 0f;

        // Plain fights, and events whose icon is none of those below, use the hard-fight prefab
        // when enemies are harder. Boss nodes are raised by 7 units.
        if (node.GameEvent == null) //Classic fight
        {
            if (MainGameplay.Instance.EnemyHarder)
            {
                nodeView = Instantiate(PrefabNodeHardFight);
            }
            else
            {
                nodeView = Instantiate(PrefabNode);
            }
        }
        else if (node.GameEvent.Icon == BaseGameEvent.EventTypeIcon.Boss)
        {
            nodeView = Instantiate(PrefabNodeBoss);
            particularOffsetY = 7;
        }
        else if (node.GameEvent.Icon == BaseGameEvent.EventTypeIcon.HardFight)
        {
            nodeView = Instantiate(PrefabNodeHardFight);
        }
        else if (node.GameEvent.Icon == BaseGameEvent.EventTypeIcon.Event)
        {
            nodeView = Instantiate(PrefabNodeEvent);
        }
        else if (node.GameEvent.Icon == BaseGameEvent.EventTypeIcon.Tavern)
        {
            nodeView = Instantiate(PrefabNodeTavern);
        }
        else if (node.GameEvent.Icon == BaseGameEvent.EventTypeIcon.Shop)
        {
            nodeView = Instantiate(PrefabNodeShop);
        }
        else if (node.GameEvent.Icon == BaseGameEvent.EventTypeIcon.Foutain)
        {
            nodeView = Instantiate(PrefabNodeFountain);
        }
        else if (node.GameEvent.Icon == BaseGameEvent.EventTypeIcon.Sanctuary)
        {
            nodeView = Instantiate(PrefabNodeSanctuary);
        }
        else if (MainGameplay.Instance.EnemyHarder)
        {
            nodeView = Instantiate(PrefabNodeHardFight);
        }
        else
        {
            nodeView = Instantiate(PrefabNode);
        }

        nodeView.transform.SetParent(ParentNode.transform, false);
        // Row 3 with SpacingY 50 sits 150 units higher in y than Start, or 157 for a boss.
        nodeView.transform.localPosition = Start.localPosition + new Vector3(offsetX, (m_currentDepth * SpacingY) + particularOffsetY, 0);
        nodeView.transform.SetSiblingIndex(3);
        node.View = nodeView.GetComponent<LocationNodeView>();
        node.View.Node = node;

        List<LocationNodeView> nodeList = null;

        if (!m_nodesByDepth.TryGetValue(m_currentDepth, out nodeList))
        {
            nodeList = new List<LocationNodeView>();
            m_nodesByDepth[m_currentDepth] = nodeList;
        }

        // A disabled node still gets a view and an entry in its row list; the view is just
        // inactive.
        if (!node.Enabled) 
        {
            node.View.gameObject.SetActive(false);
        }

        nodeList.Add(node.View);
    }

    void SetPlayerGroup()
    {
        // PlayerGroup needs at least three children and the composition at least three classes,
        // matched one to one in order.
        for (int i = 0; i < 3; ++i)
        {
            Transform currentPlayer = PlayerGroup.transform.GetChild(i);
            currentPlayer.GetComponent<Image>().sprite = HeroInformations.Instance.GetDefaultSprite   (PlayerGameplay.Instance.Composition.Classes[i]);
            currentPlayer.GetComponent<SpriteAnimation>().Sprites = HeroInformations.Instance.GetIdleSprite      (PlayerGameplay.Instance.Composition.Classes[i]).ToArray();
        }
    }

    public void Clean()
    {
        foreach (KeyValuePair<int, List<LocationNodeView>> item in m_nodesByDepth)
        {
            foreach (LocationNodeView node in item.Value)
            {
                Destroy(node.gameObject);
            }
        }

        // Destroy is deferred to the end of the frame, so childCount stays stable while this loop
        // runs.
        for (int i = 0; i < ParentLink.transform.childCount; ++i)
        {
            Destroy(ParentLink.transform.GetChild(i).gameObject);
        }

        m_nodesByDepth.Clear();
        m_currentDepth = 0;
    }
}
