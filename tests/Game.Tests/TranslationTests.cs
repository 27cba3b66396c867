using System.Collections.Generic;
using Com.Pelnerix.Stores;
using TMPro;
using UnityEngine;
using Xunit;

/// <summary>Words of the game's encyclopedias, as the TranslationBase asset holds them.</summary>
internal static class Words
{
	/// <summary>Adds key/text pairs to a page of the language's encyclopedia, added if missing.</summary>
	public static void Add(string language, params string[] keysAndTexts)
	{
		Encyclopedia encyclopedia = TranslationBase.Instance.GetEncyclopedia(language, true);
		if (encyclopedia == null)
		{
			TranslationBase.Instance.AddEncyclopedia(language);
			encyclopedia = TranslationBase.Instance.GetEncyclopedia(language, true);
		}
		EncyclopediaPages page = encyclopedia.TryAddPage("Tests");
		for (int i = 0; i < keysAndTexts.Length; i += 2)
		{
			page.Add(new Definition(keysAndTexts[i], keysAndTexts[i + 1], string.Empty, string.Empty));
		}
	}
}

/// <summary>
/// Translations and the language: TranslationBase (awake among RunScene's managers, on English)
/// with English, French and Spanish words, and the labels that show them.
/// </summary>
public class TranslationTests
{
	public TranslationTests()
	{
		RunScene.Fresh();
		RunScene.Managers(HeroClass.Warrior);
		Words.Add("EN", "SETTINGS_TITLE", "Settings", "ONLY_EN", "Only in English", "GOLD_WON", "{0} gold won");
		Words.Add("FR", "SETTINGS_TITLE", "Réglages");
		Words.Add("SP", "SETTINGS_TITLE", "Ajustes");
	}

	[Fact]
	public void LanguageChosenAmongTheAvailableOnesReachesTheLabels()
	{
		// As the start scene picks a language; then a label whose TextTranslator translates it as
		// it starts.
		List<LanguageManager.AvailableLanguage> languages = LanguageManager.Instance.AvailableLanguages;
		LanguageManager.Instance.SetLanguage(languages.FindIndex(l => l.Language == dtsLanguage.Es));
		TextTranslator translator = RunScene.Build<TextTranslator>("Title", t => t.TranslationKey = "SETTINGS_TITLE");
		EngineLoop.Step();

		Assert.Equal("SP", TranslationBase.Instance.current.Langage);
		Assert.Equal("Ajustes", translator.Text.text);
		Assert.Empty(RunScene.Exceptions);
	}

	[Fact]
	public void KeyMissingInTheLanguageFallsBackToEnglishThenToTheKey()
	{
		TranslationBase.Instance.ChangeLangage("FR");

		Assert.Equal("Only in English", TranslationBase.Instance.GetTranslationFor("ONLY_EN"));
		Assert.Equal("NO_SUCH_KEY", TranslationBase.Instance.GetTranslationFor(" NO_SUCH_KEY\r\n"));
	}

	[Fact]
	public void LanguageWithoutEncyclopediaFallsBackToEnglish()
	{
		TranslationBase.Instance.ChangeLangage("KO");

		Assert.Equal("EN", TranslationBase.Instance.current.Langage);
	}

	[Fact]
	public void TranslatedTextShowsTheTranslationOfWhatItIsGiven()
	{
		// A label with the TranslatedText script.
		TranslatedText label = RunScene.Build<TranslatedText>("Label");

		label.text = "SETTINGS_TITLE";
		Assert.Equal("Settings", label.text);
		label.SetTextParameter("GOLD_WON", "12");
		Assert.Equal("12 gold won", label.text);
	}

	[Fact]
	public void EnglishLabelKeepsAHeroNameAndShowsEscapedBracesOnce()
	{
		// A label on a canvas; a hero's name, which only Chinese renames, and a text showing braces.
		Words.Add("EN", "LEADER_MANATOL", "Manatol", "TAP_NEXT", "Tap {{Next}}");
		TextMeshProUGUI label = RunScene.Build<TextMeshProUGUI>("Label", null, new GameObject("Canvas").transform);

		TranslationBase.SetText(label, "LEADER_MANATOL");
		Assert.Equal("Manatol", label.text);
		TranslationBase.SetText(label, "TAP_NEXT");
		Assert.Equal("Tap {Next}", label.text);
	}

	[Fact]
	public void NonLatinLanguageShowsTheLabelThroughAPlainTextUntilALatinOneIsBack()
	{
		// TranslationBase's converter prefab (a TextMeshConverter holding its plain Text) and a
		// canvas with a label.
		Words.Add("JP", "SETTINGS_TITLE", "設定");
		TranslationBase.Instance.TextConverterPrefab = RunScene.Build<TextMeshConverter>("TextConverter", null, RunScene.Prefabs);
		TextMeshProUGUI label = RunScene.Build<TextMeshProUGUI>("Title", null, new GameObject("Canvas").transform);

		TranslationBase.Instance.ChangeLangage("JP");
		TextMeshConverter converter = TranslationBase.SetText(label, "SETTINGS_TITLE");
		Assert.Equal("設定", converter.TextUnity.text);
		Assert.True(converter.TextUnity.gameObject.activeSelf);
		Assert.False(label.gameObject.activeSelf);

		TranslationBase.Instance.ChangeLangage("EN");
		Assert.Same(converter, TranslationBase.SetText(label, "SETTINGS_TITLE"));
		Assert.Equal("Settings", label.text);
		Assert.True(label.gameObject.activeSelf);
		Assert.False(converter.TextUnity.gameObject.activeSelf);
		Assert.Empty(RunScene.Exceptions);
	}

	[Fact]
	public void LeaderSpellNameComesFromItsRankOrItsCommonIndex()
	{
		Words.Add("EN", "CLASS_WARRIOR_RARE2_SPELL_NAME", "Shield Wall", "CLASS_COMMON1_SPELL_NAME", "Second Wind");

		Assert.Equal("Shield Wall", HeroesTranslation.GetLeaderSpellName(HeroClass.Warrior, CapacityType.BaseLeaderSecondCapacity));
		Assert.Equal("Second Wind", HeroesTranslation.GetLeaderSpellName(HeroClass.Warrior, CapacityType.LeaderCommon1));
	}
}
