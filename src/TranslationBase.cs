/*
 * Holds per-language dictionaries and applies them to TextMeshPro labels. One TranslationBase
 * survives scene loads as Instance. Each Encyclopedia has pages of key and translation pairs,
 * searched in order, with the first differing result winning. A miss returns the input text
 * unchanged, which is how callers detect it. SetText looks a key up in the current language, then
 * EN, then FR, formats it and applies the CH name table. It then hands the label to
 * ConvertTextIfNeeded, which swaps in a legacy Text through TextMeshConverter for languages
 * outside fr, en, it, sp, ge and pt.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;
using TMPro;
using UnityEngine.UI;

public class TranslationBase : MonoBehaviour
{
    /// <summary>
    /// Set only in Awake, by an instance that passes the duplicate check; SetText and
    /// SetTextAlreadyTranslated return null while it is unset.
    /// </summary>
    static TranslationBase m_instance;
    [SerializeField, HideInInspector]
	public List<Encyclopedia> Encyclopedias;
	/// <summary>
	/// Codes that CheckValidity creates encyclopedias for when the list is empty.
	/// </summary>
	public string[] LangageUsed = { "FR", "EN", "IT", "SP", "GE", "CH", "JP", "RU", "PT" };
	[HideInInspector]
	public Encyclopedia current;
	[HideInInspector]
	public Encyclopedia previous;
	public string FilePath;
    /// <summary>
    /// Instantiated by ConvertTextIfNeeded for a label that needs a legacy Text and has no
    /// converter yet.
    /// </summary>
    public TextMeshConverter TextConverterPrefab;

    public static TranslationBase Instance
    {
        get
        {
            return m_instance;
        }
    }

    public void Awake()
    {
        // check for another localisation object
        GameObject[] objs = GameObject.FindGameObjectsWithTag("LocalisationPrefab");
        // When more than one object carries the tag, this one removes itself before setting
        // m_instance, so Instance is left as it was.
        if (objs.Length > 1)
        {
            Destroy(this.gameObject);
            return;    // kill ourselves
        }
        // otherwise
        m_instance = this;
        // Codes are upper-cased here, and GetEncyclopedia compares them case-insensitively anyway.
        // A code with no encyclopedia, such as "KO", ends up on FR or EN through the
        // GetEncyclopedia fallback.
        ChangeLangage(LanguageCode().ToUpper());

        //move the root object
        this.transform.SetParent(null);
        // DontDestroyOnLoad only applies to root objects, which is why the object is detached from
        // its parent on the line above.
        DontDestroyOnLoad(this.gameObject);
    }

    // Return the language code used by the encyclopedias for the current system language.
    public static string LanguageCode()
    {

        // Chinese simplified and traditional share CH, and any system language not listed falls
        // back to en.
        switch (Application.systemLanguage)
        {
            case SystemLanguage.French:
                return "fr";
            case SystemLanguage.German:
                return "GE";
            case SystemLanguage.ChineseSimplified:
                return "CH";
            case SystemLanguage.ChineseTraditional:
                return "CH";

            case SystemLanguage.Italian:
                return "it";
                
            case SystemLanguage.Japanese:
                return "JP";

            case SystemLanguage.Korean:
                return "KO";

            case SystemLanguage.Portuguese:
                return "pt";

            case SystemLanguage.English:
                return "en";
            case SystemLanguage.Spanish:
                return "sp";

			default:
                return "en";
        }
    }

    /// <summary>
    /// Returns the converter in use, or null when the label or Instance is missing, or when no
    /// converter exists and none is needed. The translation is fetched unformatted by passing a
    /// null string array, then formatted here with the object parameters. additionalText is
    /// appended afterwards, so braces in it are not read as placeholders: translation 'Score: {0}',
    /// parameter 12 and additionalText '!' give 'Score: 12!'.
    /// </summary>
    public static TextMeshConverter SetText(TextMeshProUGUI textMeshComponent, string key, string additionalText = "", params object[] parameters)
    {
        if (textMeshComponent == null)
            return null;

		if (Instance == null)
		{
			Debug.Log("There's no TranslationBase instance");
			return null;
		}

		textMeshComponent.text = string.Format(Instance.GetTranslationFor(key, (string[])null), parameters) + additionalText;

	    Debug.Log("TXT++" + textMeshComponent.text);

	    // These exact-match replacements run on the whole final string; from "Manatol" on, only when
	    // the current language is CH. Only a label that is exactly one of these names is changed, and the first
	    // match decides the value it is compared against next.
	    if (textMeshComponent.text == "是")
	    {
		    textMeshComponent.text = "  ";
	    }

	    // Instance.current must be set by now; the comparison ignores case, so a current code of
	    // ch also takes this branch.
	    if (string.Compare(Instance.current.Langage, "CH", true) == 0)
	    {
	    if (textMeshComponent.text == "Manatol")
	    {
		    textMeshComponent.text = "玛尼托";
	    }

	    if (textMeshComponent.text == "Manalfred")
	    { 
		    textMeshComponent.text = "玛尼付";
	    }

	    if (textMeshComponent.text == "Manana")
	    { 
		    textMeshComponent.text = "马娜娜";
	    }

	    if (textMeshComponent.text == "Managast")
	    { 
		    textMeshComponent.text = "马娜盖";
	    }

	    if (textMeshComponent.text == "Saru Mana")
	    { 
		    textMeshComponent.text = "马娜萨努";
	    }

	    if (textMeshComponent.text == "Manalf")
	    { 
		    textMeshComponent.text = "马娜力飞";
	    }

	    if (textMeshComponent.text == "Morgan")
	    { 
		    textMeshComponent.text = "摩根";
	    }

	    if (textMeshComponent.text == "Morrey")
	    { 
		    textMeshComponent.text = "莫瑞";
	    }

	    if (textMeshComponent.text == "Moriarty")
	    { 
		    textMeshComponent.text = "莫里亚蒂";
	    }

	    if (textMeshComponent.text == "Mordecai")
	    { 
		    textMeshComponent.text = "莫德才";
	    }

	    if (textMeshComponent.text == "Mordred")
	    { 
		    textMeshComponent.text = "莫德雷德";
	    }

	    if (textMeshComponent.text == "Mortimer")
	    { 
		    textMeshComponent.text = "莫蒂默";
	    }

	    if (textMeshComponent.text == "Valeriu")
	    { 
		    textMeshComponent.text = "瓦列留";
	    }

	    if (textMeshComponent.text == "Vali")
	    { 
		    textMeshComponent.text = "土库";
	    }

	    if (textMeshComponent.text == "Velkan")
	    { 
		    textMeshComponent.text = "莫德闻华";
	    }

	    if (textMeshComponent.text == "Virgil")
	    { 
		    textMeshComponent.text = "维吉尔";
	    }

	    if (textMeshComponent.text == "Von Pyre")
	    { 
		    textMeshComponent.text = "冯皮雷";
	    }

	    if (textMeshComponent.text == "Vlad")
	    { 
		    textMeshComponent.text = "弗拉德";
	    }

	    if (textMeshComponent.text == "Tristan")
	    {
		    textMeshComponent.text = "特里斯坦";
	    }

	    if (textMeshComponent.text == "Gauvain")
	    { 
		    textMeshComponent.text = "高文";
	    }

	    if (textMeshComponent.text == "Gareth")
	    { 
		    textMeshComponent.text = "加雷斯";
	    }

	    if (textMeshComponent.text == "Galahad")
	    { 
		    textMeshComponent.text = "加拉哈特";
	    }

	    if (textMeshComponent.text == "Lancelot")
	    { 
		    textMeshComponent.text = "兰斯洛特";
	    }

	    if (textMeshComponent.text == "Perceval")
	    { 
		    textMeshComponent.text = "珀西瓦尔";
	    }

	    if (textMeshComponent.text == "Norbert")
	    { 
		    textMeshComponent.text = "诺贝特";
	    }

	    if (textMeshComponent.text == "Albert")
	    { 
		    textMeshComponent.text = "艾伯特";
	    }

	    if (textMeshComponent.text == "Robert")
	    { 
		    textMeshComponent.text = " 罗伯特";
	    }

	    if (textMeshComponent.text == "Prospert")
	    { 
		    textMeshComponent.text = "罗尔罗多";
	    }

	    if (textMeshComponent.text == "Filibert")
	    { 
		    textMeshComponent.text = "菲利贝尔";
	    }

	    if (textMeshComponent.text == "Hubert")
	    { 
		    textMeshComponent.text = "休伯特";
	    }

	    if (textMeshComponent.text == "Granpapa")
	    { 
		    textMeshComponent.text = "爷爷";
	    }

	    if (textMeshComponent.text == "Oliver")
	    { 
		    textMeshComponent.text = "奥利弗";
	    }

	    if (textMeshComponent.text == "Traxe")
	    { 
		    textMeshComponent.text = "特冉谢";
	    }

	    if (textMeshComponent.text == "Mirfara")
	    { 
		    textMeshComponent.text = "马尔马拉";
	    }

	    if (textMeshComponent.text == "Asylvan")
	    { 
		    textMeshComponent.text = "阿斯亚";
	    }

	    if (textMeshComponent.text == "Majikin")
	    { 
		    textMeshComponent.text = "马吉侃";
	    }

	    if (textMeshComponent.text == "Livda")
	    { 
		    textMeshComponent.text = "吕达";
	    }

	    if (textMeshComponent.text == "Rohta")
	    { 
		    textMeshComponent.text = "罗塔克";
	    }

	    if (textMeshComponent.text == "Gimis")
	    { 
		    textMeshComponent.text = "宝石人";
	    }

	    if (textMeshComponent.text == "Von Spas")
	    { 
		    textMeshComponent.text = "冯.罗帕斯";
	    }

	    if (textMeshComponent.text == "Rolma")
	    { 
		    textMeshComponent.text = "蓉欧马";
	    }

	    if (textMeshComponent.text == "Amox")
	    { 
		    textMeshComponent.text = "啊摸西";
	    }

	    if (textMeshComponent.text == "Olaf Gulr")
	    { 
		    textMeshComponent.text = "奥拉夫.古力";
	    }

	    if (textMeshComponent.text == "Bendik Gronn")
	    { 
		    textMeshComponent.text = "戈隆.班迪克";
	    }

	    if (textMeshComponent.text == "Erik Brunn")
	    { 
		    textMeshComponent.text = "艾瑞克.巴纳";
	    }

	    if (textMeshComponent.text == "Ulrik Blar")
	    { 
		    textMeshComponent.text = "布莱尔.乌尔克里";
	    }

	    if (textMeshComponent.text == "Harald Rahor")
	    { 
		    textMeshComponent.text = "热哈尔.哈拉尔德";
	    }

	    if (textMeshComponent.text == "Björn Hitre")
	    { 
		    textMeshComponent.text = "比约恩.赫特尔";
	    }


	    if (textMeshComponent.text == "Marco")
	    { 
		    textMeshComponent.text = "马尔茨";
	    }

	    if (textMeshComponent.text == "Polo")
	    { 
		    textMeshComponent.text = "保罗";
	    }

	    if (textMeshComponent.text == "Fabiano")
	    { 
		    textMeshComponent.text = "法比亚诺";
	    }

	    if (textMeshComponent.text == "Alfredo")
	    { 
		    textMeshComponent.text = "艾尔弗雷多";
	    }

	    if (textMeshComponent.text == "Decimo")
	    { 
		    textMeshComponent.text = "德奇摩";
	    }

	    if (textMeshComponent.text == "Emilio")
	    { 
		    textMeshComponent.text = "埃米利奥";
	    }

	    if (textMeshComponent.text == "Raxel Oz")
	    { 
		    textMeshComponent.text = "瑞安.奥兹";
	    }

	    if (textMeshComponent.text == "Mina Mover")
	    { 
		    textMeshComponent.text = "米娜.摩尔";
	    }

	    if (textMeshComponent.text == "Lindy Copper")
	    { 
		    textMeshComponent.text = "林迪.从佩尔";
	    }

	    if (textMeshComponent.text == "Pelvis Esley")
	    { 
		    textMeshComponent.text = "骨盆.艾斯利";
	    }

	    if (textMeshComponent.text == "Chalice Harper")
	    { 
		    textMeshComponent.text = "哈珀.酒杯";
	    }

	    if (textMeshComponent.text == "Duke")
	    { 
		    textMeshComponent.text = "杜克";
	    }

	    if (textMeshComponent.text == "Koniro")
	    { 
		    textMeshComponent.text = "科尼罗";
	    }

	    if (textMeshComponent.text == "Noukon")
	    { 
		    textMeshComponent.text = "努肯";
	    }

	    if (textMeshComponent.text == "Murasaki")
	    { 
		    textMeshComponent.text = "村上春树";
	    }

	    if (textMeshComponent.text == "Aoi")
	    { 
		    textMeshComponent.text = "艾欧";
	    }

	    if (textMeshComponent.text == "Kuro")
	    { 
		    textMeshComponent.text = "库罗";
	    }

	    if (textMeshComponent.text == "Shiro")
	    { 
		    textMeshComponent.text = "雪罗";
	    }

	    if (textMeshComponent.text == "Grimald")
	    { 
		    textMeshComponent.text = "格里马尔德";
	    }

	    if (textMeshComponent.text == "Gueth")
	    { 
		    textMeshComponent.text = "格特";
	    }

	    if (textMeshComponent.text == "Galdelard")
	    { 
		    textMeshComponent.text = "加尔德拉";
	    }

	    if (textMeshComponent.text == "Gropar")
	    { 
		    textMeshComponent.text = "格罗帕";
	    }

	    if (textMeshComponent.text == "Galfin")
	    { 
		    textMeshComponent.text = "加尔芬";
	    }

	    if (textMeshComponent.text == "Grufus")
	    { 
		    textMeshComponent.text = "格鲁福斯";
	    }

        // Unlike the exact matches above, this replaces every occurrence of the substring ' Gems'
        // anywhere in the text, so '50 Gems' keeps '50' and gets the replacement suffix.
        if (textMeshComponent.text.Contains(" Gems"))
        {
            textMeshComponent.text = textMeshComponent.text.Replace(" Gems", " 宝石");
        }
	    }
		
		// Conversion runs last so the legacy Text copies the final string, including any
		// replacement.
		return Instance.ConvertTextIfNeeded(textMeshComponent);
    }

    /// <summary>
    /// Same null checks and conversion as SetText, but the text is set as given, with no lookup,
    /// formatting or name replacement.
    /// </summary>
    public static TextMeshConverter SetTextAlreadyTranslated(TextMeshProUGUI textMeshComponent, string text)
    {
        if (textMeshComponent == null)
            return null;

        if (Instance == null)
        {
            Debug.Log("There's no TranslationBase instance");
            return null;
        }
        textMeshComponent.text = text;
            
        return Instance.ConvertTextIfNeeded(textMeshComponent);
    }

    public TextMeshConverter ConvertTextIfNeeded(TextMeshProUGUI textMeshComponent)
    {
        TextMeshConverter converter = null;
        // Assumes the label has a parent. After a first conversion the label sits under a
        // converter renamed TextConverter, so that converter is found here and reused instead of
        // instantiating another.
        if (textMeshComponent.transform.parent.name.StartsWith("TextConverter"))
        {
            converter = textMeshComponent.transform.parent.gameObject.GetComponent<TextMeshConverter>();
        }
         if (NeedConvertion())
         {
            if (converter == null)
                 converter = Instantiate(TextConverterPrefab, textMeshComponent.transform.parent);
             // Convert on a reused converter skips Snap, so only text, alignment, size, colour and
             // raycast settings are refreshed.
             converter.Convert(textMeshComponent);
         }
         else if (converter != null)
         {
            // When the language no longer needs conversion, the converter is kept but its Text is
            // hidden and the label shown again. The label stays parented under the converter.
            converter.TextUnity.gameObject.SetActive(false);
            textMeshComponent.transform.gameObject.SetActive(true);

         }

         return converter;
    }

    public bool NeedConvertion()
    {
        // An empty code resets current through ChangeLangage before it is read, so previous
        // changes too.
        if (string.IsNullOrEmpty(current.Langage))
        {
            ChangeLangage("en");
        }

        string lowerCaseText = current.Langage.ToLower();
        // Codes are compared lower-cased: JP, CH, RU or any other unlisted code returns true,
        // while FR or fr returns false.
        switch (lowerCaseText)
        {
            case "fr":
            case "en":
            case "it":
            case "sp":
            case "ge":
            case "pt":
            return false;

            default:
            return true;
        }
    }

    public void NotifyLabelLangageChanged()
	{

	}

	public void ChangeLangage(string extention)
	{
		// Null or empty falls back to en, which GetEncyclopedia matches to the EN entry ignoring
		// case.
		if (string.IsNullOrEmpty(extention))
		{
			extention = "en";
		}

		previous = current;
		current = GetEncyclopedia(extention);

		NotifyLabelLangageChanged();
	}

	public string GetTranslationFor(string txtToTranslate, params string[] parameters)
	{
		// Only carriage returns, spaces and line feeds at both ends are trimmed, and each fallback
		// compares against the trimmed key. A result equal to that key, or empty, counts as a
		// miss. A key missing in JP but translated in EN returns the EN text, and a key missing
		// everywhere returns the trimmed key.
		txtToTranslate = txtToTranslate.Trim('\r', ' ', '\n'); 
		string res = GetTradInBase(current, txtToTranslate, parameters);

		//If we can't find the trad in the current language we will look at the key in english by default
		if (res == txtToTranslate || string.IsNullOrEmpty(res))
		{
			Encyclopedia enc = GetEncyclopedia("EN");
			res = GetTradInBase(enc, txtToTranslate, parameters);
		}

		if (res == txtToTranslate || string.IsNullOrEmpty(res))
		{
			Encyclopedia enc = GetEncyclopedia("FR");
			res = GetTradInBase(enc, txtToTranslate, parameters);
		}

		return res;
	}

	private string GetTradInBase(Encyclopedia lang, string txtToTranslate, params string[] parameters)
	{
		string res = lang.GetTranslationFor(txtToTranslate);
		if (parameters == null)
		{
			return res;
		}

		try
		{
			// The string array passes to Format's object array by array covariance, so each
			// element fills its own placeholder: 'x{0}{1}' with "a" and "b" gives 'xab'. A format
			// error returns the unformatted text.
			return string.Format(res, parameters);
		}
		catch (FormatException)
		{
			return res;
		}
	}

	public Encyclopedia GetEncyclopedia(string lang, bool forceLanguage = false)
	{
        foreach (Encyclopedia enc in Encyclopedias)
		{
			// Matching ignores case, and the first matching entry is returned.
			if (string.Compare(lang, enc.Langage, true) == 0)
			{
				return enc;
			}
		}

		// With forceLanguage, a miss returns null instead of any fallback.
		if (forceLanguage)
		{
			return null;
		}

		//We must always find the englishVersion which is set by default
		if (string.Compare(lang, "EN", true) == 0)
		{
			Debug.LogError("Translation must have an English Version");
			return Encyclopedias[0];
		}

		// Any other miss retries with FR on a French system and EN otherwise, so RU on an English
		// system resolves to the EN entry.
		return GetEncyclopedia(GetLangExtension());
	}

	string GetLangExtension()
	{
		if (Application.systemLanguage == SystemLanguage.French)
		{
			return "FR";
		}
		else
		{
			return "EN";
		}
	}

	//Add an encyclopedia for the chosen language
	public void AddEncyclopedia(string extention)
	{
		Encyclopedias.Add(new Encyclopedia(extention));
	}

	public void RenamePage(string oldName, string pageName)
	{
		// Renames the page in every language so page names stay aligned across encyclopedias.
		foreach (Encyclopedia encyclopedia in Encyclopedias)
		{
			encyclopedia.RenamePage(oldName, pageName);
		}
	}

	//Create an encyclopedia for every used language when there is none
	public void CheckValidity()
	{
		// Only an absent or empty list is filled; a non-empty list missing some of LangageUsed is
		// left as is.
		if (Encyclopedias == null || Encyclopedias.Count == 0)
		{
			Encyclopedias = new List<Encyclopedia>();
			foreach (string lang in LangageUsed)
			{
				AddEncyclopedia(lang);
			}
		}
	}
}


[Serializable]
public class Encyclopedia
{
	public string Langage;

	public List<EncyclopediaPages> Pages;

	public Encyclopedia(string extention)
	{
		Langage = extention;
		Pages = new List<EncyclopediaPages>();
	}

	public string GetTranslationFor(string txtToTranslate)
	{
		// Pages are searched in list order. A translation identical to its key counts as a miss,
		// so the search moves on to later pages.
		foreach (EncyclopediaPages p in Pages)
		{
			string t = p.GetTranslationFor(txtToTranslate);
			if (t != txtToTranslate)
			{
				return t;
			}
		}

		return txtToTranslate;
	}

    public string GetKeyFromText(string TranslatedTxt)
    {
        // Reverse lookup with the same rule: the first page whose definition's translation equals
        // the text returns that key, otherwise the text itself.
        foreach (EncyclopediaPages p in Pages)
        {
            string t = p.GetKeyFromText(TranslatedTxt);
            if (t != TranslatedTxt)
            {
                return t;
            }
        }

        return TranslatedTxt;
    }

    public EncyclopediaPages GetPage(string name)
	{
		foreach (EncyclopediaPages ep in Pages)
		{
			// Page names match by exact, case-sensitive equality.
			if (ep.PageName == name)
			{
				return ep;
			}
		}

		return null;
	}

	public void RenamePage(string oldName, string pageName)
	{
		foreach (EncyclopediaPages ep in Pages)
		{
			// Every page with the old name is renamed, not just the first.
			if (ep.PageName == oldName)
			{
				ep.PageName = pageName;
			}
		}
	}

	public EncyclopediaPages TryAddPage(string pageName)
	{
		// Returns the existing page of that name rather than adding a duplicate.
		EncyclopediaPages page = GetPage(pageName);
		if (page != null)
		{
			return page;
		}

		page = new EncyclopediaPages(pageName);
		Pages.Add(page);
		return page;
	}

}


[Serializable]
public class EncyclopediaPages
{
	public string PageName;
	public List<Definition> Translation;
	/// <summary>
	/// Private and without SerializeField, so Unity does not save this count with the page.
	/// </summary>
	int m_deleteCount;
	
	public EncyclopediaPages(string name)
	{
		PageName = name;
		Translation = new List<Definition>();
	}

	public void Add(Definition newDef)
	{
		Definition d = newDef;
		Translation.Add(d); 
	}

	public Definition GetDefinitionFromKey(string key)
	{
		foreach (Definition d in Translation)
		{
			// CompareTo is culture-sensitive, while GetTranslationFor uses ordinal ==, so the two
			// lookups can disagree on some keys.
			if (d.Key.CompareTo(key) == 0)
			{
				return d;
			}
		}

		return null;
	}

	public string GetTranslationFor(string txtToTranslate)
	{
		foreach (Definition def in Translation)
		{
			// The first definition with an exact key wins; a miss returns the input unchanged,
			// which Encyclopedia uses to detect it.
			if (def.Key == txtToTranslate)
			{
				return def.Trad;
			}
		}

		return txtToTranslate;
	}

    public string GetKeyFromText(string translatedTxt)
    {
        foreach (Definition def in Translation)
        {
            if (def.Trad == translatedTxt)
            {
                return def.Key;
            }
        }

        return translatedTxt;
    }

    public int tryToDelete { get { return m_deleteCount; } set { m_deleteCount = value; } }
}
