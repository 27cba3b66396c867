// Stand-in for Unity UI (UnityEngine.EventSystems.UIBehaviour): the base of the UI components; its Start message is
// virtual so that subclasses of the UI types can override it.
namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
		protected virtual void Start()
		{
		}
	}
}
