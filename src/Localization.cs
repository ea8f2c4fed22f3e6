/*
 * Loads a CSV text resource into a static key-to-translations table and returns strings for the
 * active language, with a check routine that reports formatting problems. Every public accessor
 * and Get call Check first, so the first use parses the resource and selects the default language
 * without notifying listeners. Later language changes go through SelectLanguage, which stores the
 * column index that Get reads and broadcasts OnLocalize. CheckFile reads the same CSV from the
 * project folder and logs rows whose comma counts or end punctuation differ across columns.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
/// <summary>
/// Localization manager has all the languages and provides functions to switch between them.
/// </summary>
[AddComponentMenu("NGUI/Internal/Localization")]
public class Localization : MonoBehaviour 
{
    public static readonly string ASSET_PATH = "Prefab/Manager/Localization";
    public static readonly string DEFAULT_LANGUAGE = "English";
    public static readonly int DEFAULT_LANGUAGE_INDEX = 1;

    private static string _language = null;
    /// <summary>
    /// A value of -1 means no column has been chosen yet, so the first SelectLanguage call never
    /// takes its early return.
    /// </summary>
    private static int _languageIndex = -1;
    private static string[] _knownLanguages = null;
    private static Dictionary<string, string[]> _dictionary = new Dictionary<string, string[]>();
    private static string[] _contents = null;

    public static string language
    {
        get
        {
            Check();
            return _language;
        }
        set
        {
            Check();
            if (_language != value)
            {
                // An unknown name does not leave the old language in place: SelectLanguage
                // switches to the default language instead.
                SelectLanguage(value);
            }
        }
    }

    public static string[] knownLanguages
    {
        get
        {
            Check();
            return _knownLanguages;
        }
    }

    public static Dictionary<string, string[]> dictionary
    {
        get
        {
            Check();
            return _dictionary;
        }
    }

    public static Font font = null;

    #region Init
    public static void CheckFile()
    {
        // Counts commas outside double quotes by flipping a flag at each quote, so an escaped pair
        // such as "" flips it twice and leaves it unchanged.
        System.Func<string, int> checkFunc = (s) =>
        {
            bool yinHaoKaiGuan = false;
            int commaCount = 0;

            for (int i = 0, index = s.Length; i < index; i++)
            {
                if (s[i] == '"')
                    yinHaoKaiGuan = !yinHaoKaiGuan;
                if (!yinHaoKaiGuan)
                {
                    if (s[i] == ',')
                        commaCount++;
                }
            }
            return commaCount;
        };

        try
        {
            var allLines = new List<string>(System.IO.File.ReadAllText("./Assets/Resources/" + ASSET_PATH + ".csv", System.Text.Encoding.UTF8).Replace("\r\n", "\n").RemoveLastChars('\n').Split('\n'));

            if (allLines.Count <= 0)
                return;

            // The header row sets the expected comma count, using a plain split that ignores
            // quoting.
            int firstCommaCount = allLines[0].Split(',').Length - 1;

            int thisCommaCount = 0;

            foreach (var s in allLines)
            {
                thisCommaCount = s.Split(',').Length - 1;
                if (firstCommaCount != thisCommaCount)
                {
                    // The quote-aware recount runs only when the plain count differs, so a comma
                    // inside a quoted cell is not logged as a column mismatch.
                    thisCommaCount = checkFunc(s);
                    if (firstCommaCount != thisCommaCount)
                        Debug.Log("(count) " + thisCommaCount + " " + s);
                }
            }
            // Maps ASCII and full-width period, exclamation and question marks to their ASCII
            // form, and anything else, including an empty string, to a space.
            System.Func<string, char> GetLastChar = (GetLastChar_s) =>
            {
                if (GetLastChar_s.Length <= 0)
                    return ' ';
                var GetLastChar_c = GetLastChar_s[GetLastChar_s.Length - 1];

                switch (GetLastChar_c)
                {
                    case '.':
                    case '。':
                        return '.';
                    case '!':
                    case '！':
                        return '!';
                    case '?':
                    case '？':
                        return '?';
                    default:
                        return ' ';
                }
            };

            // Reading the property runs Check, so this parses the Resources copy of the CSV, not
            // the file text read above.
            var dict = dictionary;
            string value;
            char chineseLastChar;

            int index_ = 0;
            string msg = null;

            foreach (var kv in dict)
            {
                index_++;

                // Column 1 is the reference for each row, and columns from index 2 onward are
                // compared with it; rows with an empty reference are skipped.
                value = kv.Value[1];

                if (value.Length <= 0)
                    continue;

                chineseLastChar = GetLastChar(value);
                // When the reference ends in punctuation, every later column must end in the same
                // mark; for example, a reference ending in a full-width period expects "Done." and
                // logs "Done!" or "Done".
                if (chineseLastChar == '.' || chineseLastChar == '!' || chineseLastChar == '?')
                {
                    for (int i = 2, max_i = kv.Value.Length; i < max_i; i++)
                    {
                        value = kv.Value[i];
                        if (value.Length > 0 && value[0] == ' ')
                            msg += "(space) >>> [" + index_ + "] " + kv.Key + " <<<\n" + value + "\n\n";

                        if (GetLastChar(value) != chineseLastChar)
                            msg += ">>> [" + index_ + "] " + kv.Key + " <<<\n" + value + "\n\n";
                    }
                    continue;
                }
                // When the reference has no end punctuation, any later column that does end in one
                // is logged.
                for (int i = 2, max = kv.Value.Length; i < max; i++)
                {
                    value = kv.Value[i];
                    if (value.Length > 0 && value[0] == ' ')
                        msg += "(space) >>> [" + index_ + "] " + kv.Key + " <<<\n" + value + "\n\n";

                    if (GetLastChar(value) != ' ')
                        msg += ">>> [" + index_ + "] " + kv.Key + " <<<\n" + value + "\n\n";
                }
            }
            Debug.Log(msg);
        }
        catch
        {
            Debug.Log("can not open file.");
        }
    }

    /// <summary>
    /// Loading is triggered only while _language is null, and the broadcast is off because no UI
    /// has been localized yet.
    /// </summary>
    static void Check()
    {
        if (_language == null)
        {
            LoadCSV();
            SelectLanguage(DEFAULT_LANGUAGE, false);
        }
    }
    #endregion Init

    #region Load

    /// <summary>
    /// Load the specified CSV file.
    /// </summary>

    static bool LoadCSV()
    {
        ByteReader reader = new ByteReader(Resources.Load(ASSET_PATH, typeof(TextAsset)) as TextAsset);
        BetterList<string> table = reader.ReadCSV();

        if (table.size < 2)
        {
            return false;
        }

        // The first header cell is overwritten with KEY, so the check after it always passes.
        if (table[0] != "KEY")
        {
            table[0] = "KEY";
        }

        if (table[0] != "KEY")
        {
            Debug.LogError("Invalid localization CSV file. The first value is expected to be 'KEY', followed by language columns.\nInstead found.");
            return false;
        }

        // The header cells after the first become the language names, so a header
        // KEY,Chinese,English gives Chinese index 0 and English index 1.
        _knownLanguages = new string[table.size - 1];
        for (int i = 0; i < _knownLanguages.Length; i++)
        {
            _knownLanguages[i] = table[i + 1];
        }

        // Clear our old dictionary
        _dictionary.Clear();

        // Assign the new one
        while (table != null)
        {
            if (table.size >= 2)
            {
                // Each row gets its own array holding every cell after the key, so its column i
                // matches _knownLanguages[i].
                _contents = new string[table.size - 1];
                for (int i = 1; i < table.size; i++)
                {
                    _contents[i - 1] = table[i];
                }
                // Dictionary.Add throws if two rows share a key.
                _dictionary.Add(table[0], _contents);
            }
            table = reader.ReadCSV();
        }
        return true;
    }
    #endregion Load

    #region Language

    /// <summary>
    /// Change the active dictionary to the specified language.
    /// </summary>

    static void SelectLanguage(string language, bool broadcastLocalize = true)
    {
        if (language == null)
        {
            return;
        }

        string toUseLanguage = null;
        int toUseLanguageIndex = -1;

        // Find the language
        for (int i = 0; i < _knownLanguages.Length; i++)
        {
            if (_knownLanguages[i] == language)
            {
                toUseLanguage = language;
                toUseLanguageIndex = i;
                break;
            }
        }

        // No language found -- use the default one
        if (toUseLanguage == null)
        {
            toUseLanguage = DEFAULT_LANGUAGE;
            // The fallback uses the fixed DEFAULT_LANGUAGE_INDEX instead of searching for the
            // default name, so it relies on that name being in that column.
            toUseLanguageIndex = DEFAULT_LANGUAGE_INDEX;
        }

        // No need to do more work
        if (toUseLanguageIndex == _languageIndex)
        {
            return;
        }
        _language = toUseLanguage;
        _languageIndex = toUseLanguageIndex;
        // If needed, notify all localized objects that the language has changed
        if (broadcastLocalize)
        {
            // Components under UI roots receive OnLocalize only when the column actually changed.
            UIRoot.Broadcast("OnLocalize");
        }
    }
    #endregion Language

    #region Utility Functions

    /// <summary>
    /// Localize a string given the specified key.
    /// </summary>

    public static string Get(string key)
    {
        Check();
        // A key with no row is returned unchanged, so missing translations show the key text.
        if (_dictionary.TryGetValue(key, out _contents))
        {
            return _contents[_languageIndex];
        }
        return key;
    }
    #endregion Utility Functions
}
