/*
 * Checks LocalizeManager's text table directly on a fresh engine. A supported language answers in
 * that language, and an unsupported one such as French falls back to English. Every number and
 * Localize key the game uses must have non-blank text in the four tested languages, and the format
 * texts must show their arguments.
 */
using UnityEngine;
using Xunit;

public class LocalizeTests : FreshEngineTest
{
    [Theory]
    [InlineData(SystemLanguage.Korean, "코인이 부족합니다!")]
    [InlineData(SystemLanguage.French, "Not enough coins!")]
    public void AnswersInTheChosenLanguageElseEnglish(SystemLanguage language, string expected)
    {
        LocalizeManager lm = Make<LocalizeManager>();
        // GetText is static, so it reads the language from the component just made, and
        // LocalizeManager.Instance must be that same component.
        lm.systemLanguage = language;

        Assert.Equal(expected, LocalizeManager.GetText(37));
        Assert.Equal(language, LocalizeManager.Instance.systemLanguage);
    }

    [Fact]
    public void EveryIndexTheCodeNamesHasTextAndFormatItems()
    {
        LocalizeManager lm = Make<LocalizeManager>();
        foreach (SystemLanguage language in new[] { SystemLanguage.English, SystemLanguage.Korean, SystemLanguage.Japanese, SystemLanguage.ChineseSimplified })
        {
        lm.systemLanguage = language;
        // These are the indexes the game passes as bare numbers, so they have no enum key to loop
        // over.
        int[] plain = { 4, 5, 10, 11, 12, 13, 17, 19, 21, 37, 56, 57, 77, 82, 84, 95, 96, 110, 111, 115, 125, 126, 132, 133 };
        foreach (int i in plain)
            Assert.False(string.IsNullOrWhiteSpace(LocalizeManager.GetText(i)), "index " + i);
        foreach (Localize key in System.Enum.GetValues<Localize>())
            Assert.False(string.IsNullOrWhiteSpace(LocalizeManager.GetText(key)), key.ToString());

        // The texts string.Format fills must show every argument.
        foreach (int i in new[] { 114, 121, 137, (int)Localize.Msg_Menu_Option_Load_Fail_Time })
            Assert.Contains("4321", string.Format(LocalizeManager.GetText(i), 4321));
        // Index 94 takes a name and then a score, and Ranking_Challange_Info takes a rank and then
        // a score. Both arguments must appear in the result.
        string ranker = string.Format(LocalizeManager.GetText(94), "Kim", 98765);
        Assert.Contains("Kim", ranker);
        Assert.Contains("98765", ranker);
        string rank = string.Format(LocalizeManager.GetText(Localize.Ranking_Challange_Info), 12, 98765);
        Assert.Contains("12", rank);
        Assert.Contains("98765", rank);
        }
    }
}
