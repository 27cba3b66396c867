using TMPro;
using UnityEngine;

/// <summary>
/// Small helpers called as methods on engine types.
/// </summary>
public static class ExtensionMethods
{
	/// <summary>Sets the world x position, keeping y and z.</summary>
	public static void SetX(this Transform transform, float x)
	{
		Vector3 position = transform.position;
		position.x = x;
		transform.position = position;
	}

	/// <summary>Sets the world y position, keeping x and z.</summary>
	public static void SetY(this Transform transform, float y)
	{
		Vector3 position = transform.position;
		position.y = y;
		transform.position = position;
	}

	/// <summary>Sets the local x position, keeping y and z.</summary>
	public static void SetLocalX(this Transform transform, float x)
	{
		Vector3 position = transform.localPosition;
		position.x = x;
		transform.localPosition = position;
	}

	/// <summary>Sets the local y position, keeping x and z.</summary>
	public static void SetLocalY(this Transform transform, float y)
	{
		Vector3 position = transform.localPosition;
		position.y = y;
		transform.localPosition = position;
	}

	/// <summary>
	/// Shows text that is already translated; see TranslationBase.SetTextAlreadyTranslated.
	/// </summary>
	public static void SetTextAlreadyTranslated(this TextMeshProUGUI textMeshComponent, string text)
	{
		TranslationBase.SetTextAlreadyTranslated(textMeshComponent, text);
	}

	/// <summary>Writes the number to the log.</summary>
	public static void Log(this int value)
	{
		Debug.Log(value);
	}
}
