using System;

/// <summary>
/// A character skin, kept in its own scene that the start scene loads additively and pools.
/// </summary>
[Serializable]
public class CharacterSkin
{
	public string SceneName;
}
