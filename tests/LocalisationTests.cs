/*
 * Checks localisation in the Menu scene and on XLocalize objects. The menu title and the language
 * dropdown index follow the UI culture at load. A language picked through Languages survives a
 * reload. XLocalize fills the first component on its object that takes its key. The tests change
 * the shared culture and XLocalization.language, and each puts them back before asserting, so a
 * failed assertion can't leave later tests in another language.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LocalisationTests
{
    [Theory]
    [InlineData("es-ES", "Menú principal", 2)]
    [InlineData("pt-BR", "Menu Principal", 1)]
    [InlineData("ru-RU", "Главное меню", 3)]
    [InlineData("fr-FR", "Main Menu", 0)]
    public void MenuTitleFollowsTheSystemLanguageAndLanguagesSurvivesLoads(string culture, string title, int index)
    {
        // Kept so the culture can be restored after the load, since CurrentUICulture is
        // process-wide state shared with other tests.
        CultureInfo old = CultureInfo.CurrentUICulture;
        CultureInfo.CurrentUICulture = new CultureInfo(culture);
        Play.Scene("Menu");
        Languages first = Languages.instance;
        // Reloads the same scene so the check below can show that the Languages from the first
        // load is reused and not duplicated.
        Host.Load("Menu");
        // Advances the host once so the reloaded scene's objects start before anything is read.
        Host.Step();
        CultureInfo.CurrentUICulture = old;
        XLocalization.language = "English (US)";
        Assert.Equal(title, GameObject.Find("Title").GetComponent<Text>().text);
        // fr-FR is expected to give index 0 and the English title, while es-ES, pt-BR and ru-RU
        // each map to their own entry.
        Assert.Equal(index, first.selectedIndex);
        // FindObjectsOfTypeAll also finds inactive objects, so a single result proves the reload
        // left exactly one Languages, the first one.
        Assert.Same(first, Assert.Single(UnityEngine.Resources.FindObjectsOfTypeAll<Languages>()));
    }

    [Fact]
    public void LanguageChosenByThePlayerStaysWhenTheMenuLoadsAgain()
    {
        Play.Scene("Menu");
        Languages.instance.SetLanguage(AvailableLanguages.RUSSIAN);
        Host.Load("Menu");
        Host.Step();
        // Read before resetting, so the shared language returns to English even if the asserts
        // fail.
        string language = XLocalization.language;
        XLocalization.language = "English (US)";
        Assert.Equal("Russian (RUS)", language);
        Assert.Equal("Главное меню", GameObject.Find("Title").GetComponent<Text>().text);
    }

    [Fact]
    public void LoadKeyFillsTheFirstComponentInOrder()
    {
        XLocalization.language = "English (US)";
        // Reset, then a hand-built "Keys" scene, lets each XLocalize sit behind a chosen list of
        // components.
        Host.Reset();
        Host.Scene("Keys", () =>
        {
            Make("A", "Flag", typeof(Text), typeof(Image));
            Make("B", "Rate", typeof(RateUsManager), typeof(DailyRewardManager));
            Make("C", "Daily", typeof(DailyRewardManager), typeof(ResultScreenController));
            Make("D", "Result", typeof(ResultScreenController), typeof(Image));
            Make("E", "Flag", typeof(Image), typeof(RawImage));
            Make("F", "Flag", typeof(RawImage));
            Make("G", "Nothing", typeof(Text));
        });
        // In the expectations only the first listed component that takes the key is filled. A's
        // Text gets "en" but its Image stays empty, and B's RateUsManager gets five messages while
        // its DailyRewardManager keeps three nulls.
        Host.Load("Keys");
        Assert.Equal("en", Get<Text>("A").text);
        Assert.Null(Get<Image>("A").sprite);
        Assert.Equal(new[] { "Enjoying the game?", "Please rate us!", "Rate now", "Later", "Thank you!" }, Get<RateUsManager>("B").messageText);
        Assert.Equal(new string[3], Get<DailyRewardManager>("B").dailyWords);
        Assert.Equal(new[] { "Day", "Reward", "Claim" }, Get<DailyRewardManager>("C").dailyWords);
        Assert.Empty(Get<ResultScreenController>("C").dynamicText);
        Assert.Equal(new[] { "Kills", "Time", "Score" }, Get<ResultScreenController>("D").dynamicText);
        Assert.Null(Get<Image>("D").sprite);
        Assert.Equal("en", Get<Image>("E").sprite.name);
        Assert.Null(Get<RawImage>("E").texture);
        Assert.Equal("en", Get<RawImage>("F").texture.name);
        // A key with no entry logs an error that names both the key and the object.
        Assert.True(Play.Logged("Error: XLocalization: key 'Nothing' not found for G"));

        // Setting Key and calling LoadKey again reruns the lookup; "Play" yields no sprite, so the
        // "en" sprite E had is cleared.
        Get<XLocalize>("E").Key = "Play";
        Get<XLocalize>("E").LoadKey();
        Assert.Null(Get<Image>("E").sprite);
    }

    /// <summary>
    /// Adds the listed components in argument order and XLocalize last, so argument order is the
    /// component order the lookup sees.
    /// </summary>
    static void Make(string name, string key, params Type[] types)
    {
        GameObject go = Scenes.Make(name);
        foreach (Type type in types)
            go.AddComponent(type);
        go.AddComponent<XLocalize>().Key = key;
    }

    /// <summary>
    /// GetComponent returns the first component of type T, which is the one Make added first.
    /// </summary>
    static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();
}
