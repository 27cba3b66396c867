namespace Com.Pelnerix.Stores
{
	/// <summary>
	/// Languages the start scene can pick from the system language. LanguageManager pairs each
	/// with the code of its TranslationBase encyclopedia.
	/// </summary>
	public enum dtsLanguage
	{
		Fr,
		En,
		Pl,
		Zhcn,
		Zhtw,
		Ru,
		Es,
		Ptbr
	}
}
