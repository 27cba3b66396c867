using Endless;
using UnityEngine;

/// <summary>
/// Reads UnityEngine.Input once per frame into InputScreen0, the state of the first finger (or of
/// the mouse, which Unity also drives from the first touch). It must update before the scripts
/// that read it.
/// </summary>
public class InputsManager : MonoBehaviour
{
	public static InputsManager Instance;

	public InputScreen InputScreen0 = new InputScreen();

	private void Awake()
	{
		Instance = this;
	}

	private void Update()
	{
		InputScreen0.UpdateState(Input.GetMouseButtonDown(0), Input.GetMouseButtonUp(0), Input.mousePosition);
	}
}
