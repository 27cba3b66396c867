/// <summary>
/// Updates itself each frame instead of waiting for an outside caller.
/// </summary>
public class ActorViewUIStandAlone : ActorViewUI {
    public void Update() {
        UpdateView();
        UpdateAnimation();
    }
}
