using System;
using System.Collections;
using System.Collections.Generic;
using System.Security;

using TelraTia;
using TelraTia.Configurations;
using TelraTia.Localization;

using UnityEngine;

/// <summary>
/// Localization manager used to obtain localized strings
/// </summary>
public class LocalizationManager
{
  public enum eCountryCodes {
    US,
    ES,
    PT,
    EU,
    CA,
    LA,
    RU,
    DE,
    IT,
    JA,
    KO,
    TR,
    NL,
    CS,
    UK,
    CN,
    HK
  }

  public enum eSpecialLanguageCode {
    NONE,
    ZH_HANT,
    ZH,
    JA
  };

  public class LanguageDialectOverride
  {
    public LanguageDialectOverride(string languageCode, string countryCode)
    {
      LanguageCode = languageCode;
      CountryCode = countryCode;
    }

    public string Locale
    {
      get
      {
        // Example: ("ZH-HANT", "HK") gives "ZH-HANT_HK"; the underscore matches the separator
        // SetupLocalization splits on.
        return (LanguageCode + "_" + CountryCode).ToUpper();
      }
    }

    public string LanguageCode;
    public string CountryCode;
  };

  /// <summary>
  /// Keys are upper-case hardware language codes with hyphens; SetupLocalization upper-cases before
  /// lookup. "ES-419" maps to country "LA"; plain "ZH-CN" and "ZH-SG" keep the simplified ZH
  /// language code, the other plain Chinese regions take ZH-HANT.
  /// </summary>
  static readonly Dictionary<string, LocalizationManager.LanguageDialectOverride> LANGUAGE_DIALECT_OVERRIDE
    = new Dictionary<string, LanguageDialectOverride>()
    {
      { "EN-AU", new LanguageDialectOverride("EN", "AU") },
      { "EN-CA", new LanguageDialectOverride("EN", "CA") },
      { "EN-GB", new LanguageDialectOverride("EN", "GB") },
      { "EN-IN", new LanguageDialectOverride("EN", "IN") },
      { "ES-MX", new LanguageDialectOverride("ES", "MX") },
      { "ES-419", new LanguageDialectOverride("ES", "LA") },
      { "FR-CA", new LanguageDialectOverride("FR", "CA") },
      { "FR-FR", new LanguageDialectOverride("FR", "FR") },
      { "PT-BR", new LanguageDialectOverride("PT", "BR") },
      { "ZH-CN", new LanguageDialectOverride("ZH", "CN") },
      { "ZH-HANT-CN", new LanguageDialectOverride("ZH-HANT", "CN") },
      { "ZH-HANT-HK", new LanguageDialectOverride("ZH-HANT", "HK") },
      { "ZH-HANT-MO", new LanguageDialectOverride("ZH-HANT", "MO") },
      { "ZH-HANT-SG", new LanguageDialectOverride("ZH-HANT", "SG") },
      { "ZH-HANT-TW", new LanguageDialectOverride("ZH-HANT", "TW") },
      { "ZH-HK", new LanguageDialectOverride("ZH-HANT", "HK") },
      { "ZH-MO", new LanguageDialectOverride("ZH-HANT", "MO") },
      { "ZH-SG", new LanguageDialectOverride("ZH", "SG") },
      { "ZH-TW", new LanguageDialectOverride("ZH-HANT", "TW") }
    };

  //==================================================================================================================
  // CONSTRUCTOR
  //++++++++++++++++

  private LocalizationManager()
  {
    // The constructor registers itself, so the Instance getter only needs to construct one.
    m_Instance = this;
  }

  //==================================================================================================================
  // PRIVATE
  //++++++++++++++++

  private const string CUSTOM_LOCALE_DIALECT_KEY = "LOCALIZATION_CUSTOM_LOCALE_DIALECT";
  private const string CUSTOM_LOCALE_KEY = "LOCALIZATION_CUSTOM_LOCALE";
  private const string DEBUDGE_TAG = "LOCALIZATION";
  private const string DEFAULT = "EN";
  private const string FILE = "Strings";
  private const string LANGUAGE_KEY_FORMAT = "{0}_{1}";
  private const string MODULE_KEY = "LocalizationManager";
  private const string PATH = "XML/LocalizedStrings/";
  private const string SAVE_LANG_KEY = "LOCALIZATION_LANGUAGE";
  private const string SETTING_FILE = "Localization_Settings";

  private const string PLATFORM_SUFFIX = "_GOOGLEPLAY";
  private const string FALLBACK_SUFFIX = "_ANDROID";
  private static LocalizationManager m_Instance = null;
  private Hashtable m_StringsList = null;
  private bool m_UseCustomLocale = false;
  private string m_CustomLocale = null;
  private string m_CustomLocaleDialect = null;

  private TelraTia.Localization.LocalizationManagerConfiguration m_Configuration = null;
  private char[] SpecialLanguagesPunctuation = new char[] { '。', '、', 'ー', '，' };

  //==================================================================================================================
  // ACTIONS
  //++++++++++++++++

  private event Action m_LocaleChanged;
  public event Action LocaleChanged
  {
    add
    {
      // Prevent repeat references so no method ever gets invoked
      // more than once when the event gets triggered
      // for ensuring a method is only ever called for the event once
      m_LocaleChanged -= value;
      // Removing first makes adding idempotent: a handler added twice still runs once per
      // LocaleChanged, and removing it once fully unsubscribes it.
      m_LocaleChanged += value;
    }
    remove
    {
      m_LocaleChanged -= value;
    }
  }

  //==================================================================================================================
  // GETTERS/SETTERS
  //++++++++++++++++

  #region GETTERS/SETTERS

  /// <summary>
  /// Gets the default base language
  /// </summary>
  public string DefaultLanguage
  {
    get
    {
      return m_DefaultLanguage;
    }
  }

  /// <summary>
  /// Gets the base language (two-digit ISO 639-1 standard) of the important global strings, etc
  /// </summary>
  public string BaseLanguage
  {
    get
    {
      return m_BaseLanguage;
    }
  }

  /// <summary>
  /// Gets the base language (two-digit ISO 639-1 standard) of the main localized strings
  /// </summary>
  public string BaseLanguageFallback
  {
    get
    {
      return m_BaseLanguageFallback;
    }
  }

  /// <summary>
  /// Gets the language (two-digit for ISO 639-1 standard or ECMAScript for the presentation)
  /// </summary>
  public string Language
  {
    get
    {
      return m_Language;
    }
  }

  /// <summary>
  /// Gets a value indicating whether use custom locale is enabled
  /// </summary>
  public bool UseCustomLocale
  {
    get
    {
      return m_UseCustomLocale;
    }
    set
    {
      m_UseCustomLocale = value;
    }
  }

  /// <summary>
  /// Gets an instance of LocalizationManager
  /// </summary>
  public static LocalizationManager Instance
  {
    get
    {
      if (m_Instance == null)
      {
        new LocalizationManager();
      }

      return m_Instance;
    }
  }

  /// <summary>
  /// Gets a value indicating whether the instance is null.
  /// </summary>
  /// <value>Whether the instance is null.</value>
  public static bool IsInstanceNull
  {
    get
    {
      return m_Instance == null;
    }
  }

  /// <summary>
  /// Gets or sets the custom locale (like EN-US).
  /// Changes will update on playerprefs
  /// </summary>
  /// <value>The locale string</value>
  public string CustomLocale
  {
    get
    {
      if (m_CustomLocale == null)
      {
        // First read falls back to the hardware locale when nothing is saved, and assigning
        // through the setter writes that value back to PlayerPrefs.
        CustomLocale = PlayerPrefs.GetString(CUSTOM_LOCALE_KEY, HardwareManager.Instance.HardwareLocale);
      }
      return m_CustomLocale;
    }
    protected set
    {
      // Null is stored as an empty string so the getter does not reload from PlayerPrefs on every
      // read.
      m_CustomLocale = value;
      if (m_CustomLocale == null)
      {
        m_CustomLocale = string.Empty;
      }

      PlayerPrefs.SetString(CUSTOM_LOCALE_KEY, m_CustomLocale);
    }
  }

  /// <summary>
  /// Gets or sets the custom locale dialect.
  /// Changes will update on playerprefs
  /// </summary>
  /// <value>The locale dialect, if any, otherwise the first two digits from HardwareLanguage</value>
  public string CustomLocaleDialect
  {
    get
    {
      if (m_CustomLocaleDialect == null)
      {
        // As with CustomLocale, the first read seeds the field from PlayerPrefs or the hardware
        // language and persists it.
        CustomLocaleDialect = PlayerPrefs.GetString(CUSTOM_LOCALE_DIALECT_KEY, HardwareManager.Instance.HardwareLanguage);
      }
      return m_CustomLocaleDialect;
    }
    protected set
    {
      m_CustomLocaleDialect = value;
      if (m_CustomLocaleDialect == null)
      {
        m_CustomLocaleDialect = string.Empty;
      }

      PlayerPrefs.SetString(CUSTOM_LOCALE_DIALECT_KEY, m_CustomLocaleDialect);
    }
  }

  protected SystemLanguage m_CurrentSystemLanguage = SystemLanguage.Unknown;
  public SystemLanguage CurrentSystemLanguage
  {
    get {
      return m_CurrentSystemLanguage;
    }
  }

  /// <summary>
  /// These start as "zh" until SetupLocalization runs; reading them before an Init call returns
  /// these values.
  /// </summary>
  protected string m_BaseLanguage = "zh";
  protected string m_BaseLanguageFallback = string.Empty;
  protected string m_DefaultLanguage = "zh";
  protected string m_Language = "zh";

  #endregion

  //==================================================================================================================
  // DESTRUCTOR
  //++++++++++++++++

  /// <summary>
  /// Finalizes an instance of the <see cref="LocalizationManager"/> class.
  /// </summary>
  ~LocalizationManager()
  {
    // Prevent future direct access to the destructed instance
    m_Instance = null;
  }

  //==================================================================================================================
  // PUBLIC
  //++++++++++++++++

  #region PUBLIC

  /// <summary>
  /// Inits the localization manager with the device language
  /// </summary>
  public void InitWithDeviceLanguage()
  {
    // Language is applied before the configuration is loaded, so the first LocaleChanged and
    // string load happen without overrides in place.
    ChangeLanguageTo(GetApplicationSystemLanguage());
    
    LoadConfiguration();
  }

  /// <summary>
  /// Inits the localization manager with the saved language
  /// </summary>
  public void InitWithSavedLanguage()
  {
    // The saved value is the SystemLanguage stored as an int by ChangeLanguageTo; the device
    // language is used when nothing is saved.
    ChangeLanguageTo((SystemLanguage)SaveManager.Instance.Load(SAVE_LANG_KEY, (int)GetApplicationSystemLanguage()));
    
    LoadConfiguration();
  }

  /// <summary>
  /// Sets the default language.
  /// </summary>
  /// <param name="defaultLanguage">Default language.</param>
  public void SetDefaultLanguageAndLocale(SystemLanguage defaultLanguage, string defaultLocale)
  {
    // Only applied on first run; a saved language choice always wins over the default passed here.
    if (!SaveManager.Instance.ContainsKey(SAVE_LANG_KEY))
    {
      ChangeLanguageTo(defaultLanguage, defaultLocale);
    }

    if (!PlayerPrefs.HasKey(CUSTOM_LOCALE_KEY)) {
      PlayerPrefs.SetString(CUSTOM_LOCALE_KEY,defaultLocale);
      // Set directly rather than through CustomLocale to avoid writing PlayerPrefs twice.
      m_CustomLocale = defaultLocale;
    }
  }

  /// <summary>
  /// Retrieves the current system language
  /// </summary>
  public SystemLanguage GetApplicationSystemLanguage()
  {
    return Application.systemLanguage;
  }

  /// <summary>
  /// Changes the language to the desired language
  /// </summary>
  /// <param name="language">Language to change to</param>
  public void ChangeLanguageTo(SystemLanguage language)
  {
    // Must be set before SetupLocalization, which reads it through GetLanguageCode.
    m_CurrentSystemLanguage = language;

    // Every change is persisted, so InitWithSavedLanguage restores it on the next launch.
    SaveManager.Instance.Save(SAVE_LANG_KEY, (int)language);

    SetupLocalization();
    
    // Strings are reloaded after m_Language and m_BaseLanguage are resolved, and listeners are
    // notified only after the new table is in place.
    LoadStrings();

    SafeInvoke(m_LocaleChanged);
  }

  /// <summary>
  /// Changes the language to the desired language.
  /// For improved support of special language codes
  /// like Chinese traditional/simplified
  /// using hardware locales detection
  /// </summary>
  /// <param name="language">Language to change to</param>
  /// <param name="locale">Locale to change to</param>
  public void ChangeLanguageTo(SystemLanguage language, string locale)
  {
    // Assigned before the language change so SetupLocalization sees the new locale when
    // UseCustomLocale is on.
    CustomLocale = locale;

    ChangeLanguageTo(language);
  }

  /// <summary>
  /// Returns the localized string for the argument key
  /// </summary>
  /// <param name="key">Key to return</param>
  public string GetLocalizedString(string key)
  {
    // When no string is found the key itself is returned, which LocalizedText uses to detect a
    // missing entry.
    string retVal = key != null ? key : string.Empty;

    if (m_StringsList == null)
    {
      Debudge.LogWarning(MODULE_KEY, "No file loaded!");

      return retVal;
    }

    // Example: language "ZH_HANT" and key "TITLE" give the override key "ZH_HANT_TITLE".
    string langKey = string.Format(LANGUAGE_KEY_FORMAT, m_Language, key);

    // Lookup order: language-specific override, general override, project-suffixed key, platform
    // key, fallback-platform key, then the plain key; the first hit wins.
    if (m_Configuration != null && m_Configuration.Overrides.ContainsKey(langKey))
    {
      retVal = m_Configuration.Overrides[langKey];
    }
    else if (m_Configuration != null && m_Configuration.Overrides.ContainsKey(key))
    {
      retVal = m_Configuration.Overrides[key];
    }
    else if (!string.IsNullOrEmpty(UniqueProjectIdentifier.GlobalIdentifier) && m_StringsList.ContainsKey(key + "_" + UniqueProjectIdentifier.GlobalIdentifier.ToUpper()))
    {
      retVal = (string)m_StringsList[key + "_" + UniqueProjectIdentifier.GlobalIdentifier.ToUpper()];
    }
    else if (m_StringsList.ContainsKey(key + PLATFORM_SUFFIX))
    {
      retVal = (string) m_StringsList[key + PLATFORM_SUFFIX];
    }
    else if (m_StringsList.ContainsKey(key + FALLBACK_SUFFIX))
    {
      retVal = (string) m_StringsList[key + FALLBACK_SUFFIX];
    }
    else if (m_StringsList.ContainsKey(key))
    {
      retVal = (string) m_StringsList[key];
    }
    else
    {
      Debudge.LogWarningFormat(MODULE_KEY, "String not found for key: {0}", key);
    }

    // Applied to every result, including a returned key or override.
    SpaceSpecialLanguages(ref retVal);

    return retVal;
  }

  /// <summary>
  /// Adds localization strings from a xml text asset that was generated
  /// using the Localization Editor functionality.
  /// This method will add onto the Strings file that is already loaded
  /// </summary>
  /// <param name="xmlTextAsset">Xml text asset</param>
  public void AddStringsFromLocalizedXMLFile(TextAsset xmlTextAsset)
  {
    AddStringsFromLocalizedXMLFile(xmlTextAsset.text);
  }

  /// <summary>
  /// Adds localization strings from a xml string that was generated
  /// using the Localization Editor functionality.
  /// This method will add onto the Strings file that is already loaded
  /// </summary>
  /// <param name="xmlFile">Xml file</param>
  public void AddStringsFromLocalizedXMLFile(string xmlFile)
  {
    if (m_StringsList == null)
    {
      m_StringsList = new Hashtable();
    }

    LoadKeyValuePairs(xmlFile, true);
  }

  /// <summary>
  /// Gets the language code from a (SystemLanguage).
  /// For 2-char codes that can show multiple locales (ie, en for "en-us" and "en-uk"),
  /// We want to break down to a 4-char code.
  /// Additionally, for special long codes (ie, zh-hant for "zh-hant-cn"), we want to pass locale.
  /// </summary>
  /// <returns>The language code from system language.</returns>
  /// <param name="language">Language enum.</param>
  /// <param name="detectedLanguageCode">Detected language code (ie, from NSLocale).</param>
  public string GetLanguageCodeFromSystemLanguage(SystemLanguage language, string detectedLanguageCode = "") {
    switch (language) {
    case SystemLanguage.Arabic:
      return "AR";
    case SystemLanguage.Chinese:
      string langCode = string.Empty;
      // Both spellings are accepted because the dialect table yields "ZH-HANT" while the enum name
      // is "ZH_HANT".
      if (detectedLanguageCode == "ZH-HANT" || detectedLanguageCode == eSpecialLanguageCode.ZH_HANT.ToString()) {
        langCode = eSpecialLanguageCode.ZH_HANT.ToString();
      } else {
        langCode = "ZH";
      }
      return langCode;
    case SystemLanguage.Dutch:
      return "NL";
    case SystemLanguage.Danish:
      return "DA";
    case SystemLanguage.English:
      return DEFAULT;
    case SystemLanguage.French:
      return "FR";
    case SystemLanguage.German:
      return "DE";
    case SystemLanguage.Italian:
      return "IT";
    case SystemLanguage.Japanese:
      return "JA";
    case SystemLanguage.Korean:
      return "KO";
    case SystemLanguage.Polish:
      return "PL";
    case SystemLanguage.Portuguese:
      return "PT";
    case SystemLanguage.Russian:
      return "RU";
    case SystemLanguage.Spanish:
      return "ES";
    case SystemLanguage.Swedish:
      return "SV";
    case SystemLanguage.Turkish:
      return "TR";
    case SystemLanguage.ChineseSimplified:
      return "ZH";
    case SystemLanguage.ChineseTraditional:
      return eSpecialLanguageCode.ZH_HANT.ToString();
    case SystemLanguage.Unknown:
      break;
    default:
      break;
    }

    // Unknown and unlisted languages fall back to English.
    return DEFAULT;
  }

  /// <summary>
  /// Static method used to safely invoke events
  /// </summary>
  private static void SafeInvoke(Action action)
  {
    if (action != null)
    {
      action();
    }
  }

  #endregion
  
  #region PRIVATE FUNCTIONS

  private void LoadConfiguration()
  {
    // Configuration is created and loaded only once; later Init calls keep the first one.
    if (m_Configuration == null)
    {
      m_Configuration = DynamicConfiguration.Create<LocalizationManagerConfiguration>();
      m_Configuration.Load();
    }
  }

  private void SpaceSpecialLanguages(ref string oldText)
  {
    foreach (var value in Enum.GetValues(typeof(eSpecialLanguageCode))) {
      eSpecialLanguageCode code = (eSpecialLanguageCode) value;
      // Only the language code is compared, so a regional code such as one mapped through a
      // country entry gets no spacing.
      if (LocalizationManager.Instance.Language == code.ToString()) {
        string newText = string.Empty;
        char c;
        for (int i = 0; i < oldText.Length; i++) {
          c = oldText[i];
          // A space is appended after each listed punctuation mark, presumably so text can wrap at
          // it; the string is rebuilt by concatenation, so cost grows with length squared.
          newText += c;
          foreach (char punctuation in SpecialLanguagesPunctuation) {
            if (c == punctuation) {
              newText += " ";
            }
          }
        }
        if (newText != null) {
          oldText = newText;
        }
        break;
      }
    }
  }

  private void SetupLocalization()
  {
    var locale = HardwareManager.Instance.HardwareLocale;
    var languageCode = HardwareManager.Instance.HardwareLanguage;
    
    if (UseCustomLocale)
    {
      // locale based on what we know exists (ISO-639-1 or ECMAScript standard)
      locale = CustomLocale; // "zh-HK"

      // languageCode based on what we want supported
      languageCode = CustomLocaleDialect; // "zh-hant"
    }
    
    string localeLanguageCode = locale; // "zh"
    string localeCountryCode = locale; // "HK"

    // Splits on the last underscore: "ZH-HANT_HK" gives "ZH-HANT" and "HK". Without an underscore
    // both parts keep the whole locale unconverted.
    int pos = locale.LastIndexOf("_");
    if (pos >= 0)
    {
      localeLanguageCode = locale.Substring(0, pos).ToUpper();
      localeCountryCode = locale.Substring(pos + 1).ToUpper();
    }

    // A known dialect overrides the parsed locale and is written back to the persisted custom
    // locale and dialect.
    if (LANGUAGE_DIALECT_OVERRIDE.ContainsKey(languageCode.ToUpper()))
    {
      localeLanguageCode = LANGUAGE_DIALECT_OVERRIDE[languageCode.ToUpper()].LanguageCode;
      localeCountryCode = LANGUAGE_DIALECT_OVERRIDE[languageCode.ToUpper()].CountryCode;
      this.CustomLocale = LANGUAGE_DIALECT_OVERRIDE[languageCode.ToUpper()].Locale;
      this.CustomLocaleDialect = localeLanguageCode;
    }

    // reset the possibly previously set base language fallback
    m_BaseLanguageFallback = string.Empty;

    //check for usable language
    m_Language = GetLanguageCode(localeLanguageCode);

    string localizationSettingsPath = PATH + SETTING_FILE;
    TextAsset localizationSettings = Resources.Load(localizationSettingsPath) as TextAsset;

    if (localizationSettings != null)
    {
      Mono.Xml.SecurityParser parser = new Mono.Xml.SecurityParser();
      parser.LoadXml(localizationSettings.text);
      SecurityElement xmlFiles = parser.ToXml();

      bool foundLangCode = false;

      if (xmlFiles.Children != null)
      {
        // iterate through the languages searching for the one that matches the one we got from the device
        int childNumber = 0;
        foreach (SecurityElement child in xmlFiles.Children)
        {
          // The first child is always treated as default, in addition to any child with
          // default="true"; bool.Parse throws on any other non-empty value.
          bool isDefault = (childNumber == 0)
            || (!string.IsNullOrEmpty(child.Attribute("default")) && bool.Parse(child.Attribute("default")));
          
          string baseLanguageFallback = string.IsNullOrEmpty(child.Attribute("fallback")) ? string.Empty : child.Attribute("fallback");
          // m_BaseLanguage is overwritten for every child visited; if no child matches, it is
          // replaced by the default below.
          m_BaseLanguage = child.Attribute("code");
          foundLangCode = m_BaseLanguage == m_Language;

          switch (child.Tag)
          {
            case "lang":
              if (foundLangCode || isDefault)
              {
                if (isDefault)
                {
                  m_DefaultLanguage = m_BaseLanguage;
                }

                if (!string.IsNullOrEmpty(baseLanguageFallback))
                {
                  m_BaseLanguageFallback = baseLanguageFallback;
                }

                if (child.Children != null)
                {
                  // iterate through the other language tags
                  foreach (SecurityElement e in child.Children)
                  {
                    if (e.Tag == "defaultcode")
                    {
                      if (isDefault)
                      {
                        m_DefaultLanguage = e.Text;
                      }

                      if (foundLangCode)
                      {
                        m_Language = e.Text;
                      }
                    }

                    // A matching country entry wins over defaultcode, and stops the scan of that
                    // language's children.
                    if (e.Tag == "country" && e.Attribute("code") == localeCountryCode)
                    {
                      if (isDefault)
                      {
                        m_DefaultLanguage = e.Text;
                      }

                      if (foundLangCode)
                      {
                        m_Language = e.Text;
                      }
                      break;
                    }
                  }
                }

                // break from the loop if we have the match we need
                if (foundLangCode)
                {
                  break;
                }
              }
              break;

            default:
              break;
          }

          // Stops at the first matching lang element, so later duplicates for the same code are
          // ignored.
          if (foundLangCode && child.Tag == "lang")
          {
            break;
          }

          childNumber++;
        }
      }

      // if the detected language code is not in Localization_Settings whitelisted,
      // use the base/default language code defined in the Localization_Settings file
      if (!foundLangCode && !string.IsNullOrEmpty(m_DefaultLanguage))
      {
        m_BaseLanguage = m_DefaultLanguage;
        m_Language = m_DefaultLanguage;
      }
    }
  }

  /// <summary>
  /// Loads the strings file on memory
  /// </summary>
  private void LoadStrings()
  {
    if (m_StringsList != null)
    {
      m_StringsList.Clear();
    }
    else
    {
      m_StringsList = new Hashtable();
    }

    // start with the base language strings (zh) as the initial set of strings
    LoadStrings(m_BaseLanguage);

    // if the language to switch to is different than the base language, override with more specific strings (zh-HANT)
    if (m_Language != m_BaseLanguage)
    {
      LoadStrings(m_Language, false);
    }
  }

  private void LoadStrings(string language, bool overwriteVerbose = true)
  {
    // files that contain the complete localization string file
    string assetPathToLoad = PATH + language + "/" + FILE;
    var textAssetToLoad = Resources.Load(assetPathToLoad) as TextAsset;

    // Tries the two-letter prefix before English, for example "ZH_HANT" falls back to "ZH".
    if (textAssetToLoad == null && language.Length > 2)
    {
      string terseLanguage = language.Substring(0, 2);
      assetPathToLoad = PATH + terseLanguage + "/" + FILE;
      textAssetToLoad = Resources.Load(assetPathToLoad) as TextAsset;
    }

    if(textAssetToLoad == null)
    {
        assetPathToLoad = PATH + DEFAULT + "/" + FILE;
        textAssetToLoad = Resources.Load(assetPathToLoad) as TextAsset;
    }

    string assetDirectory = PATH + language;
    // Every asset in the language folder is merged, with the main Strings file loaded last so its
    // entries take precedence.
    object[] localizedXMLAssets = Resources.LoadAll(assetDirectory);

    if (localizedXMLAssets != null && localizedXMLAssets.Length > 0)
    {
      foreach (TextAsset xmlTextAsset in localizedXMLAssets)
      {
        if (xmlTextAsset != null)
        {
          if (textAssetToLoad != null)
          {
            if (xmlTextAsset != textAssetToLoad)
            {
              LoadKeyValuePairs(xmlTextAsset, overwriteVerbose);
            }
          }
          else
          {
            LoadKeyValuePairs(xmlTextAsset, overwriteVerbose);
          }
        }
      }
    }

    // Load the complete localization string file
    LoadKeyValuePairs(textAssetToLoad, overwriteVerbose);
  }

  private string GetLanguageCode(string detectedLanguageCode)
  {
    return GetLanguageCodeFromSystemLanguage(m_CurrentSystemLanguage, detectedLanguageCode);
  }

  /// <summary>
  /// Fills in the string vault with key value pairs from the parsed xml string
  /// </summary>
  /// <param name="xmlText">Xml text.</param>
  /// <param name="overwriteVerbose">If set to <c>true</c> overwrite verbose.</param>
  private void LoadKeyValuePairs(string xmlText, bool overwriteVerbose = true)
  {
    if (xmlText != null)
    {
      Mono.Xml.SecurityParser parser = new Mono.Xml.SecurityParser();
      parser.LoadXml(xmlText);
      SecurityElement xmlFile = parser.ToXml();

      int nextIndex = -1;
      SecurityElement element = xmlFile.GetNextElementWithTag("LocalizedString", ref nextIndex);

      while (element != null)
      {
        SecurityElement key = element.SearchForChildByTag("Key");
        SecurityElement value = element.SearchForChildByTag("Value");

        if (key != null && value != null)
        {
          string keyText = key.Text;
          string valueText = value.Text;

          if (!string.IsNullOrEmpty(valueText))
          {
            // Turns the literal two-character sequence backslash-n from the XML into a real
            // newline.
            valueText = valueText.Replace("\\n", "\n");
          }

          // Handle keys already existing in the vault
          if (m_StringsList.ContainsKey(keyText))
          {
            m_StringsList.Remove(keyText);
            m_StringsList.Add(keyText, valueText);
          }
          else
          {
            m_StringsList.Add(keyText, valueText);
          }
        }

        element = xmlFile.GetNextElementWithTag("LocalizedString", ref nextIndex);
      }
    }
  }

  /// <summary>
  /// Fills in the string vault with key value pairs from the text asset xml
  /// </summary>
  /// <param name="xmlTextAsset">Xml text asset.</param>
  private void LoadKeyValuePairs(TextAsset xmlTextAsset, bool overwriteVerbose = true)
  {
    LoadKeyValuePairs(xmlTextAsset.text, overwriteVerbose);
  }

  #endregion // PRIVATE FUNCTIONS
}
