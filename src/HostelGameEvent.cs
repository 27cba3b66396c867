/*
 * Opens the tavern by swapping to the tavern background and creating the tavern canvas with the
 * history manager. Start returns at once without calling ShowNextLocation itself. OnExit restores
 * the normal background.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

class HostelGameEvent : BaseGameEvent
{

    public override EventTypeIcon Icon
    {
        get
        {
            return EventTypeIcon.Tavern;
        }
    }

    public override IEnumerator Start(GameHistoryManager manager)
    {
        SoundsManager.PlayMusic(MusicListManager.Instance.MusicTavern);

        MainGameplay.Instance.Background.SetActive(false);
        MainGameplay.Instance.BackgroundTavern.SetActive(true);

        var tavernCanvas = ResourcesManager.Instance.Instantiate<CanvasTavern>(ResourcesCollection.UI, ResourcesUI.CanvasTavern);
        tavernCanvas.Initialize(manager);

        yield break;
         
    }
    public override void OnExit()
    {
        MainGameplay.Instance.Background.SetActive(true);
        MainGameplay.Instance.BackgroundTavern.SetActive(false);
    }

}
