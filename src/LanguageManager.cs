using System;
using System.Collections.Generic;

namespace Com.Pelnerix.Stores
{
	/// <summary>
	/// The languages the player can have: the encyclopedias of TranslationBase that match a
	/// dtsLanguage, in TranslationBase's order. SetLanguage switches TranslationBase to one of them.
	/// </summary>
	public class LanguageManager
	{
		public class AvailableLanguage
		{
			public dtsLanguage Language;

			/// <summary>The encyclopedia's language code, as TranslationBase.ChangeLangage takes it.</summary>
			public string Code;
		}

		public static readonly LanguageManager Instance = new LanguageManager();

		/// <summary>
		/// TranslationBase's codes ("SP" for Spanish, "PT" for Portuguese, "CH" for Chinese) and the
		/// system codes of TranslationBase.LanguageCode.
		/// </summary>
		private static readonly Dictionary<string, dtsLanguage> s_codes = new Dictionary<string, dtsLanguage>(StringComparer.OrdinalIgnoreCase)
		{
			{ "FR", dtsLanguage.Fr },
			{ "EN", dtsLanguage.En },
			{ "PL", dtsLanguage.Pl },
			{ "CH", dtsLanguage.Zhcn },
			{ "ZH-CN", dtsLanguage.Zhcn },
			{ "ZH-TW", dtsLanguage.Zhtw },
			{ "RU", dtsLanguage.Ru },
			{ "SP", dtsLanguage.Es },
			{ "PT", dtsLanguage.Ptbr },
		};

		/// <summary>
		/// Read from TranslationBase on each call, so TranslationBase must be awake.
		/// </summary>
		public List<AvailableLanguage> AvailableLanguages
		{
			get
			{
				List<AvailableLanguage> languages = new List<AvailableLanguage>();
				foreach (Encyclopedia encyclopedia in TranslationBase.Instance.Encyclopedias)
				{
					dtsLanguage language;
					if (s_codes.TryGetValue(encyclopedia.Langage, out language))
					{
						languages.Add(new AvailableLanguage { Language = language, Code = encyclopedia.Langage });
					}
				}
				return languages;
			}
		}

		public void SetLanguage(int index)
		{
			TranslationBase.Instance.ChangeLangage(AvailableLanguages[index].Code);
		}
	}
}
