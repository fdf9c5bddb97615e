using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Persistent holder of the game's texts. TextData/Localize has one row per index: the index, then
/// the English, Korean, Japanese and Simplified Chinese texts, split by tabs ("\n" in a text is a
/// line break). Any other language reads English, and so does an empty cell.
/// </summary>
public class LocalizeManager : MonoBehaviour
{
    static LocalizeManager instance;
    public static LocalizeManager Instance { get { return instance; } }

    // One font per column: English, Korean, Japanese, Simplified Chinese.
    public Font[] fonts;

    static Dictionary<int, string[]> textDic;

    void Awake()
    {
        if (instance)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
        systemLanguage = Application.systemLanguage;
        Load();
    }

    /// <summary>
    /// The language the texts are shown in: the device language, until the settings change it.
    /// </summary>
    public SystemLanguage systemLanguage;

    static SystemLanguage CurrentLanguage
    {
        get { return instance ? instance.systemLanguage : Application.systemLanguage; }
    }

    static int Column(SystemLanguage language)
    {
        switch (language)
        {
            case SystemLanguage.Korean:
                return 1;
            case SystemLanguage.Japanese:
                return 2;
            case SystemLanguage.ChineseSimplified:
                return 3;
            default:
                return 0;
        }
    }

    public Font UseFont
    {
        get
        {
            if (fonts == null || fonts.Length == 0)
                return null;
            int column = Column(systemLanguage);
            return column < fonts.Length && fonts[column] ? fonts[column] : fonts[0];
        }
    }

    static void Load()
    {
        textDic = new Dictionary<int, string[]>();
        TextAsset ta = Resources.Load<TextAsset>("TextData/Localize");
        if (ta == null)
        {
            Debug.LogError("No TextData/Localize");
            return;
        }
        string[] line = ta.text.Split('\n');

        for (int i = 0; i < line.Length; i++)
        {
            string[] words = line[i].TrimEnd('\r').Split('\t');
            int index;
            if (!int.TryParse(words[0], out index))
            {
                Debug.LogWarning("Localize Error : " + line[i]);
                continue;
            }
            string[] texts = new string[4];
            for (int j = 0; j < texts.Length; j++)
                texts[j] = j + 1 < words.Length ? words[j + 1].Replace("\\n", "\n") : string.Empty;
            textDic[index] = texts;
        }
    }

    public static string GetText(int index)
    {
        if (textDic == null)
            Load();

        string[] texts;
        if (!textDic.TryGetValue(index, out texts))
        {
            Debug.LogWarning("No Localize Index : " + index);
            return string.Empty;
        }
        string text = texts[Column(CurrentLanguage)];
        return text.Length > 0 ? text : texts[0];
    }

    public static string GetText(Localize index)
    {
        return GetText((int)index);
    }
}
