/*
 * Serves localized strings looked up by key from an XML text asset loaded on demand. CreateContent
 * parses the asset and AddContent fills two dictionaries, one for the current language and one for
 * English, which GetText consults in that order. Changing the language through SetLanguage reloads
 * the file, and the first lookup loads it while the dictionaries are still empty. All state is
 * static and shared by every caller.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// This class helps sorting out different language labels depending on the initial language.
/// Basically this solution has XML files which handle different language label IDs.
/// </summary>
public class Localization
{
	public const string LANGUAGE_ENGLISH = "EN";
	public const string LANGUAGE_SIMPLIFIED_CHINESE = "CN";
	public const string LANGUAGE_JAPANESE = "JP";
	public const string LANGUAGE_FRENCH = "FR";
	public const string LANGUAGE_GERMAN = "GE";
	public const string LANGUAGE_ITALY = "IT";
	public const string LANGUAGE_KOREA = "KR";
	public const string LANGUAGE_RUSSIA = "RU";
	public const string LANGUAGE_SPANISH = "SP";
	public const string LANGUAGE_DEFAULT = LANGUAGE_ENGLISH;

	private const string CONTENT_FILE_NAME = "LocalizationText";
	private const string XML_NODE_KEY = "TextKey";
	private const string XML_ATTRIBUTE_NAME = "name";
	private const string ALERT_DUMPLACATION = " has been found multiple times in the XML allowed only once!";
	private const string ALERT_KEY_MISSING = " No Text defined";

	/// <summary>
	/// Texts for the current language, keyed by the TextKey name attribute; cleared and refilled by
	/// CreateContent.
	/// </summary>
	private static IDictionary<string, string> _content = new Dictionary<string, string>();

	/// <summary>
	/// English texts for the same keys, used by GetText when a key has no entry for the current
	/// language.
	/// </summary>
	private static IDictionary<string, string> _defaultContent = new Dictionary<string, string>();

	private static string _language = Localization.LANGUAGE_DEFAULT;
	static string Language {
		get {
			return _language;
		}
		// Setting the same code again does nothing; a new code clears and reloads both
		// dictionaries from the asset.
		set {
			if (_language != value) {
				_language = value;
				CreateContent();
			}
		}
	}
	/// <summary>
	/// Gets the localized text from a key.
	/// </summary>
	/// <returns>The text.</returns>
	/// <param name="key">Key.</param>
	public static string GetText(string key)
	{
		string returnString = string.Empty;
		// TryGetValue sets returnString to null when the key is absent, which the null test below
		// relies on; an entry present with empty text returns an empty string with no fallback.
		Localization.Content.TryGetValue(key, out returnString);

		if (returnString == null)
		{
			Localization.DefaultContent.TryGetValue(key, out returnString);
			if (returnString == null) {
				// E.g. key "Title" found in neither dictionary returns "Title No Text defined".
				return key + ALERT_KEY_MISSING;
			}
		}

		return returnString;
	}

	/// <summary>
	/// Gets the language.
	/// </summary>
	/// <returns>The language.</returns>
	public static string GetLanguage()
	{
		return Language;
	}

	/// <summary>
	/// Languages the enum to string.
	/// </summary>
	/// <returns>The enum to string.</returns>
	/// <param name="pEnum">P enum.</param>
	public static string LanguageEnumToString(SystemLanguage pEnum)
	{
		// Only Chinese and ChineseSimplified, French, German, Italian, Japanese, Korean, Russian
		// and Spanish get their own codes; every other value, ChineseTraditional and Unknown
		// included, maps to English.
		switch(pEnum)
		{
		case SystemLanguage.Afrikaans:
		case SystemLanguage.Arabic:
		case SystemLanguage.Basque:
		case SystemLanguage.Belarusian:
		case SystemLanguage.Bulgarian:
		case SystemLanguage.Catalan:
			return LANGUAGE_DEFAULT;
		case SystemLanguage.Chinese:
		case SystemLanguage.ChineseSimplified:
			return LANGUAGE_SIMPLIFIED_CHINESE;
		case SystemLanguage.Czech:
		case SystemLanguage.Danish:
		case SystemLanguage.Dutch:
		case SystemLanguage.English:
		case SystemLanguage.Estonian:
		case SystemLanguage.Faroese:
		case SystemLanguage.Finnish:
			return LANGUAGE_DEFAULT;
		case SystemLanguage.French:
			return LANGUAGE_FRENCH;
		case SystemLanguage.German:
			return LANGUAGE_GERMAN;
		case SystemLanguage.Greek:
		case SystemLanguage.Hebrew:
		case SystemLanguage.Icelandic:
		case SystemLanguage.Indonesian:
			return LANGUAGE_DEFAULT;
		case SystemLanguage.Italian:
			return LANGUAGE_ITALY;
		case SystemLanguage.Japanese:
			return LANGUAGE_JAPANESE;
		case SystemLanguage.Korean:
			return LANGUAGE_KOREA;
		case SystemLanguage.Latvian:
		case SystemLanguage.Lithuanian:
		case SystemLanguage.Norwegian:
		case SystemLanguage.Polish:
		case SystemLanguage.Portuguese:
		case SystemLanguage.Romanian:
			return LANGUAGE_DEFAULT;
		case SystemLanguage.Russian:
			return LANGUAGE_RUSSIA;
		case SystemLanguage.SerboCroatian:
		case SystemLanguage.Slovak:
		case SystemLanguage.Slovenian:
			return LANGUAGE_DEFAULT;
		case SystemLanguage.Spanish:
			return LANGUAGE_SPANISH;
		case SystemLanguage.Swedish:
		case SystemLanguage.Thai:
		case SystemLanguage.Turkish:
		case SystemLanguage.Ukrainian:
		case SystemLanguage.Vietnamese:
		case SystemLanguage.ChineseTraditional:
		case SystemLanguage.Unknown:
			return LANGUAGE_DEFAULT;
		default:
			return LANGUAGE_DEFAULT;
		}
	}

	/// <summary>
	/// Sets the language.
	/// </summary>
	/// <param name="language">Language.</param>
	public static void SetLanguage(SystemLanguage language)
	{
		SetLanguage(LanguageEnumToString(language));
	}

	/// <summary>
	/// Sets the list language.
	/// </summary>
	/// <param name="language">Language.</param>
	public static void SetLanguage(string language)
	{
		Language = language;
	}

	/// <summary>
	/// Gets the content.
	/// </summary>
	/// <value>The content.</value>
	private static IDictionary<string, string> Content
	{
		get
		{
			// Loads lazily; if loading leaves the dictionary empty, the load runs again on the
			// next access.
			if (Localization._content == null || Localization._content.Count == 0)
			{
				Localization.CreateContent();
			}

			return Localization._content;
		}
	}

	private static IDictionary<string, string> DefaultContent
	{
		get
		{
			if(_defaultContent == null || _defaultContent.Count == 0)
			{
				CreateContent();
			}
			return _defaultContent;
		}
	}

	/// <summary>
	/// Gets the content.
	/// </summary>
	/// <returns>The content.</returns>
	private static IDictionary<string, string> GetContent()
	{
		if (Localization._content == null || Localization._content.Count == 0)
		{
			Localization.CreateContent();
		}

		return Localization._content;
	}

	/// <summary>
	/// Adds the content.
	/// </summary>
	/// <param name="xNode">X node.</param>
	private static void AddContent(XmlNode xNode)
	{
		string key;
		string value;

		foreach (XmlNode node in xNode.ChildNodes)
		{
			if (node.LocalName == XML_NODE_KEY)
			{
				// Each TextKey element must carry a name attribute; GetNamedItem returns null
				// otherwise and reading Value throws.
				key = node.Attributes.GetNamedItem(XML_ATTRIBUTE_NAME).Value;
				value = string.Empty;

				foreach (XmlNode childNode in node)
				{
					// A child element named after the current language code, e.g. <FR>, supplies
					// the localized text.
					if (childNode.LocalName == _language)
					{
						value = string.IsNullOrEmpty(childNode.InnerText) ? (string.Empty) : (childNode.InnerText);

						// A repeated key keeps no text: its value becomes the key followed by the
						// duplication alert, e.g. "Title has been found multiple times...".
						if (_content.ContainsKey(key))
						{
							_content.Remove(key);
							_content.Add(key, key + ALERT_DUMPLACATION);
						}
						else
						{
							_content.Add(key, value);
						}
					}
					// Checked separately rather than as an else, so when the current language is
					// English the same child fills both dictionaries.
					if(childNode.LocalName == LANGUAGE_DEFAULT)
					{
						value = string.IsNullOrEmpty(childNode.InnerText) ? (string.Empty) : (childNode.InnerText);
						if(_defaultContent.ContainsKey(key))
						{
							_defaultContent.Remove(key);
							_defaultContent.Add(key, key + ALERT_DUMPLACATION);
						}
						else
						{
							_defaultContent.Add(key, value);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Creates the content.
	/// </summary>
	private static void CreateContent()
	{
		TextAsset textAsset = (TextAsset)Resources.Load(CONTENT_FILE_NAME, typeof(TextAsset));

		XmlDocument xml = new XmlDocument();
		// With no resolver, external DTDs and entities referenced by the XML are not fetched.
		xml.XmlResolver = null;

        try
        {
            // A missing asset or malformed XML lands in the catch, which logs and returns, leaving
            // the existing dictionaries untouched.
            xml.LoadXml(textAsset.text);
        }
        catch (System.Exception error)
        {
            Debug.LogError(error);
            return;
        }

		if (_content != null)
		{
			_content.Clear();
		}
		if (_defaultContent != null)
		{
			_defaultContent.Clear();
		}

		// Takes the document's second top-level node (with a leading XML declaration, the root
		// element) and its first child, which must hold the TextKey elements.
		XmlNode root = xml.ChildNodes.Item(1).ChildNodes.Item(0);

		AddContent(root);
	}
}
