/*
 * Drives the menu flow through the test host: the splash scene hands over to the menu, the menu
 * buttons move between the main, loading and level-select panels, and finishing a level writes the
 * unlock count that the level-select buttons read back. Each test registers scene builders with
 * EngineHost, starts one scene, then steps time with pairs of Run calls that straddle a deadline,
 * so both the before and the after state are asserted. GameManager statics and PlayerPrefs carry
 * state from a level scene into the menu scene started after it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : EngineTest
{
    [Fact]
    public void SplashLoadsTheMenuAndTheLoadingScreenOpensTheMenuItems()
    {
        EngineHost.AddScene("0-Splash", () =>
        {
            var splash = Make("Splash").AddComponent<SplashController>();
            splash.isSplash = true;
            splash.FadeObject = Make("Fade");
            splash.FadeObject.AddComponent<EasyTween>();
        });
        EngineHost.AddScene("1-Menu", Scenes.Menu);
        EngineHost.Start("0-Splash");
        // The two steps bracket the handover at about 12 seconds: the splash is still active at
        // 11.9 s and the menu is active by 12.1 s.
        Run(11.9f);
        Assert.Equal("0-Splash", SceneManager.GetActiveScene().name);
        Run(0.2f);
        Assert.Equal("1-Menu", SceneManager.GetActiveScene().name);

        // This second SplashController does not set isSplash, so it takes the loading-screen path:
        // after about 11 seconds it hides the previous panel and shows the current panel together
        // with the menu items inside it.
        SplashController loading = null;
        GameObject item = null, timer = null;
        Build(() =>
        {
            timer = Make("ChartboostTimer");
            loading = Make("Loading").AddComponent<SplashController>();
            loading.FadeObject = Make("Fade");
            loading.FadeObject.AddComponent<EasyTween>();
            loading.PreviousPanel = Make("Previous");
            loading.CurrentPanel = Make("Current", null, false);
            item = Make("Item", loading.CurrentPanel, false);
            item.AddComponent<EasyTween>();
            loading.CurrentPanel.AddComponent<MainMenuAnim>().MainMenuItems = new[] { item };
        });
        Run(10.9f);
        Assert.True(loading.PreviousPanel.activeSelf);
        Run(0.2f);
        Assert.False(loading.PreviousPanel.activeSelf);
        Assert.True(loading.CurrentPanel.activeSelf);
        Assert.True(item.activeSelf);
        // Unity's overloaded equality reports a destroyed object as null, so this asserts that the
        // timer object was removed during the loading sequence.
        Assert.True(timer == null);
    }

    [Fact]
    public void MainMenuPlaysThroughLevelSelectAndLoadsALevel()
    {
        EngineHost.AddScene("1-Menu", Scenes.Menu);
        EngineHost.AddScene("Level_1", Scenes.Level);
        EngineHost.Start("1-Menu");
        var home = Scenes.Home;
        Assert.True(home.MainMenuPanel.activeSelf);
        Assert.False(home.FadeObject.activeSelf);

        // BtnPlay starts the click sound at once. The first loading panel appears after about one
        // second and gives way to level select by about seven seconds.
        home.BtnPlay();
        Assert.True(home.SM.Click.isPlaying);
        Run(1.1f);
        Assert.True(home.Loading_1.activeSelf);
        Run(6f);
        Assert.False(home.Loading_1.activeSelf);
        Assert.True(home.LevelSelectPanel.activeSelf);

        home.BtnBack();
        Run(1.1f);
        Assert.True(home.MainMenuPanel.activeSelf);
        Assert.False(home.LevelSelectPanel.activeSelf);

        home.Rateus();
        Assert.Contains("play.google.com/store/apps/details", Application.lastURL);
        home.Moregames();
        Assert.Contains("developer", Application.lastURL);
        // The value is cleared so that the next assertion can pass only if Policy_Btn itself sets
        // a URL.
        Application.lastURL = null;
        new GameObject().AddComponent<Privacy_Policy>().Policy_Btn();
        Assert.Equal("http://studio.example/privacy.html", Application.lastURL);

        // A little over six seconds after LevelLoader, the second loading panel shows 90% and a
        // fill of 0.9. One more frame then activates the scene at build index 1.
        home.LevelLoader(1);
        Run(6.02f);
        Assert.True(home.Loading_2.activeSelf);
        Assert.Equal("90%", home.AsyncProgress.text);
        Assert.Equal(0.9f, home.LoadImage.fillAmount);
        EngineHost.Frame();
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void MainMenuOpensLevelSelectWhenALevelAskedForIt()
    {
        // When this static is set before the menu starts, the menu opens level select directly and
        // resets the value to empty, so each request takes effect once.
        GameManager.MenuScreen = "LevelSelect";
        EngineHost.AddScene("1-Menu", Scenes.Menu);
        EngineHost.Start("1-Menu");
        Assert.False(Scenes.Home.MainMenuPanel.activeSelf);
        Assert.True(Scenes.Home.LevelSelectPanel.activeSelf);
        Assert.Equal(string.Empty, GameManager.MenuScreen);
    }

    [Fact]
    public void SimpleMenuSwapsPanelsAndShowsTheGameplayScreen()
    {
        ButtonControllers menu = null;
        Build(() =>
        {
            menu = Add<ButtonControllers>("Menu");
            menu.MainMenuPanel = Make("Main");
            menu.LevelSelectPanel = Make("Select", null, false);
            menu.GamePlayScreen = Make("Gameplay", null, false);
            menu.FadeObject = Make("Fade", null, false);
            menu.FadeObject.AddComponent<EasyTween>();
            menu.MainMenuItems = new[] { Make("Item", menu.MainMenuPanel) };
            menu.MainMenuItems[0].AddComponent<EasyTween>();
            menu.LevelNameText = Add<Text>("Name");
        });
        menu.BtnPlay();
        // This Run pair and the next pin the panel swap at about two seconds after BtnPlay, with
        // the main menu items hidden along with the main panel.
        Run(1.9f);
        Assert.True(menu.MainMenuPanel.activeSelf);
        Run(0.2f);
        Assert.True(menu.LevelSelectPanel.activeSelf);
        Assert.False(menu.MainMenuPanel.activeSelf);
        Assert.False(menu.MainMenuItems[0].activeSelf);

        menu.BtnBack();
        Run(1.1f);
        Assert.True(menu.MainMenuPanel.activeSelf);
        Assert.True(menu.MainMenuItems[0].activeSelf);

        // This LevelLoader takes a level name. It shows the name at once and reveals the gameplay
        // screen after about a second.
        menu.LevelLoader("Downtown");
        Assert.Equal("Downtown", menu.LevelNameText.text);
        Run(1.1f);
        Assert.True(menu.GamePlayScreen.activeSelf);
    }

    [Fact]
    public void LevelCompleteUnlocksTheNextLevelInLevelSelect()
    {
        StartLevel(1);
        Scenes.UC.LevelComplete();
        Assert.True(Scenes.UC.Level_Complete.activeSelf);
        // Completing level 1 stores 2 as the unlock count.
        Assert.Equal(2, PlayerPrefs.GetInt("LevelsUnlocked"));

        EngineHost.Start("1-Menu");
        // Once the panel is active with a count of 2, button index 1 is clickable and index 2 is
        // not, so button indices are zero-based against the count.
        Scenes.Home.LevelSelectPanel.SetActive(true);
        Assert.True(Scenes.LevelButtons[1].GetComponent<Button>().interactable);
        Assert.False(Scenes.LevelButtons[2].GetComponent<Button>().interactable);
    }

    /// <summary>
    /// Each row gives the level played, the stored count, the expected count and whether LastPanel
    /// shows. Level 1 with 3 unlocked leaves 3. Level 9 with 9 unlocked advances to 10. Level 10
    /// with 10 unlocked stays at 10 and shows LastPanel instead of Level_Complete.
    /// </summary>
    [Theory]
    [InlineData(1, 3, 3, false)]
    [InlineData(10, 10, 10, true)]
    [InlineData(9, 9, 10, false)]
    public void UnlockRuleOnlyAdvancesFromTheNewestLevelUpToTen(int level, int unlocked, int expected, bool last)
    {
        PlayerPrefs.SetInt("LevelsUnlocked", unlocked);
        StartLevel(level);
        Scenes.UC.LevelComplete();
        Assert.Equal(expected, PlayerPrefs.GetInt("LevelsUnlocked"));
        Assert.Equal(last, Scenes.UC.LastPanel.activeSelf);
        Assert.Equal(!last, Scenes.UC.Level_Complete.activeSelf);
    }
}
