// Stand-in for the Unity engine (UnityEngine.KeyCode): the keys the game asks about, with the engine's values.
namespace UnityEngine
{
	public enum KeyCode
	{
		Escape = 27,
		KeypadMultiply = 268,
		KeypadMinus = 269,
		KeypadPlus = 270,
		F1 = 282,
		F2 = 283,
		F3 = 284,
		F4 = 285,
		F5 = 286,
		F6 = 287,
		F7 = 288,
		F8 = 289,
		F9 = 290,
		F10 = 291,
		F11 = 292,
		F12 = 293,
	}
}
