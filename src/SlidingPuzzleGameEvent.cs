/*
 * Sets up a sliding puzzle board for an event. Start hides every player group but the first,
 * places that group on board case 2 and lays a piece on each other case except 6 and 8, then
 * offers the next location at once. OnExit shows the hidden groups again, and the constructor
 * ignores its event information.
 */
using System.Collections;

internal class SlidingPuzzleGameEvent : BaseGameEvent
{
    public SlidingPuzzleGameEvent(SimpleGameEventInformation infos) : base()
    {
        
    }

    public override IEnumerator Start(GameHistoryManager manager)
    {
        int num = 0;
        foreach (HeroGroupView view in MainGameplay.Instance.PlayerGroups)
        {
            // The first group stays visible; the others are hidden and moved to the origin.
            if (num != 0)
            {
                view.HideRenderer();
                view.HideBars();
                view.MoveFly(UnityEngine.Vector3.zero, 0);
            }
            ++num;
        }
        MainGameplay.Instance.PlayerGroups[0].SetCase(MainGameplay.Instance.Board.Cases[2]);
        for (int i = 0; i < 9; i++)
        {
            // Cases 2, 6 and 8 stay empty, giving six pieces on cases 0, 1, 3, 4, 5 and 7; each
            // piece uses the sprite at its case's index.
            if (i != 2 && i != 8 && i != 6)
            {
                SlidingPuzzleBoardItem coin = ResourcesManager.Instance.Instantiate<SlidingPuzzleBoardItem>(ResourcesCollection.Fight, ResourcesFight.SlidingPuzzleBoardItem);
                coin.GetComponent<UnityEngine.SpriteRenderer>().sprite = coin.Sprites[i];
                coin.Initialize(MainGameplay.Instance.Board.Cases[i], false);
                coin.transform.position = MainGameplay.Instance.Board.Cases[i].transform.position;
            }
        }

        // The puzzle has no goal to check, so the way on is offered at once, as the base event
        // does.
        manager.ShowNextLocation();
        yield break;
    }

    /// <summary>
    /// Shows again the groups Start hid.
    /// </summary>
    public override void OnExit()
    {
        foreach (HeroGroupView view in MainGameplay.Instance.PlayerGroups)
        {
            view.ShowRenderer();
        }
    }
}
