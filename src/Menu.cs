/*
 * Handles every NGUI menu button, with thisButtonType picking what its click, hover or select
 * event does. Start looks up the GameManager and borrows its panel helper, so all buttons switch
 * the same panels. Panel actions show one panel of a group and hide the rest. Game actions are
 * handed to GameManager: start, restart, unpause, mode arrows, highscore pages and volume sliders.
 * Each event handler ends by saving PlayerPrefs.
 */
using UnityEngine;

/// <summary>
/// The collider is what lets NGUI's event system hit this button and send it OnClick, OnHover and
/// OnSelect.
/// </summary>
[RequireComponent(typeof(Collider))]
[AddComponentMenu("NGUI/Interaction/Button Keys")]
public class Menu : MonoBehaviour
{
    /// <summary>
    /// Start overwrites this, so any value set in the inspector is replaced by the object that is
    /// found.
    /// </summary>
    public GameManager gameManagerObject;
    public enum ButtonType
    {
        SinglePlayer,
        Multiplayer,
        HowToPlay,
        Options,
        Highscore,
        Credits,
        Quit,
        Resume,
        SingleLeft,
        SingleRight,
        StartGame,
        StartMultiGame,
        MultiLeft,
        MultiRight,
        QuitYes,
        QuitNo,
        Restart,
        Control,
        MainMenu,
        HighscoreLeft,
        HighscoreRight,
        OptionsSFXSlider,
        OptionsMusicSlider,
        HowToPlayIngame,
        OptionsIngame,
        ControlsIngame,
        ContinueIngame,
        RestartIngame
    }
    /// <summary>
    /// Set per button in the inspector. Each event method switches on it, and a type without a case
    /// in that method does nothing there.
    /// </summary>
    public ButtonType thisButtonType;
    public MainMenuPanelHelper MMPH;
    // Use this for initialization
    void Start()
    {
        // The scene object must be named exactly GameManagerObject; if Find returns null, the
        // GetComponent call throws a NullReferenceException.
        gameManagerObject = GameObject.Find("GameManagerObject").GetComponent<GameManager>();
        // Taking the helper from GameManager gives every button the same panel references.
        MMPH = gameManagerObject.MMPH;
    }

    /// <summary>
    /// Click covers the main-menu entries and game actions. HowToPlayIngame, OptionsIngame and
    /// ControlsIngame have no case here, so they react only to hover.
    /// </summary>
    void OnClick()
    {
        switch (thisButtonType)
        {
            case ButtonType.SinglePlayer:
                SinglePlayerButton();
                break;
            case ButtonType.Multiplayer:
                MultiPlayerButton();
                break;
            case ButtonType.HowToPlay:
                HowToButton();
                break;
            case ButtonType.Options:
                OptionsButton();
                break;
            case ButtonType.Highscore:
                HighscoreButton();
                break;
            case ButtonType.Credits:
                CreditsButton();
                break;
            case ButtonType.Quit:
                QuitButton();
                break;
            case ButtonType.Resume:
                ResumeButton();
                break;
            case ButtonType.SingleLeft:
                SingleLeftButton();
                break;
            case ButtonType.SingleRight:
                SingleRightButton();
                break;
            case ButtonType.StartGame:
                StartGameButton();
                break;
            case ButtonType.StartMultiGame:
                StartMultiButton();
                break;
            case ButtonType.MultiLeft:
                MultiLeftButton();
                break;
            case ButtonType.MultiRight:
                MultiRightButton();
                break;
            case ButtonType.QuitNo:
                QuitNoButton();
                break;
            case ButtonType.QuitYes:
                QuitYesButton();
                break;
            case ButtonType.Restart:
                RestartButton();
                break;
            case ButtonType.Control:
                ControlButton();
                break;
            case ButtonType.MainMenu:
                MainMenuButton();
                break;
            case ButtonType.HighscoreLeft:
                HighscoreLeft();
                break;
            case ButtonType.HighscoreRight:
                HighscoreRight();
                break;
            case ButtonType.OptionsSFXSlider:
                SFXSlider();
                break;
            case ButtonType.OptionsMusicSlider:
                MusicSlider();
                break;
            case ButtonType.ContinueIngame:
                ContinueIngameButtonClick();
                break;
            case ButtonType.RestartIngame:
                RestartIngameButtonClick();
                break;
        }

        // Saving after the handler flushes any preferences written during it to disk.
        PlayerPrefs.Save();

    }

    /// <summary>
    /// Only the two volume sliders react to selection, and they run the same slider switch as a
    /// click.
    /// </summary>
    void OnSelect()
    {
        switch (thisButtonType)
        {
            case ButtonType.OptionsSFXSlider:
                SFXSlider();
                break;
            case ButtonType.OptionsMusicSlider:
                MusicSlider();
                break;
        }
        PlayerPrefs.Save();

    }

    /// <summary>
    /// Hovering an entry already shows its panel, so pointing at a menu item previews it without a
    /// click. For ContinueIngame and RestartIngame, hover only shows the panel, while the click
    /// performs the action.
    /// </summary>
    void OnHover()
    {
        switch (thisButtonType)
        {
            case ButtonType.SinglePlayer:
                SinglePlayerButton();
                break;
            case ButtonType.Multiplayer:
                MultiPlayerButton();
                break;
            case ButtonType.HowToPlay:
                HowToButton();
                break;
            case ButtonType.Options:
                OptionsButton();
                break;
            case ButtonType.Highscore:
                HighscoreButton();
                break;
            case ButtonType.Credits:
                CreditsButton();
                break;
            case ButtonType.Control:
                ControlButton();
                break;
            case ButtonType.HowToPlayIngame:
                HowToIngameButton();
                break;
            case ButtonType.OptionsIngame:
                OptionsIngameButton();
                break;
            case ButtonType.ControlsIngame:
                ControlsIngameButton();
                break;
            case ButtonType.ContinueIngame:
                ContinueIngameButton();
                break;
            case ButtonType.RestartIngame:
                RestartIngameButton();
                break;
        }
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Each panel method from here down to QuitButton activates one of the eight main panels and
    /// deactivates the other seven, so the panels act as tabs with a single one visible. For
    /// example, after HowToButton only HowtoPanel is active.
    /// </summary>
    void SinglePlayerButton()
    {
        MMPH.SinglePanel.SetActive(true);
        MMPH.MultiPanel.SetActive(false);
        MMPH.HighscorePanel.SetActive(false);
        MMPH.OptionsPanel.SetActive(false);
        MMPH.HowtoPanel.SetActive(false);
        MMPH.CreditsPanel.SetActive(false);
        MMPH.QuitPanel.SetActive(false);
        MMPH.MultiPanelNoSecondGamepad.SetActive(false);
    }

    void MultiPlayerButton()
    {
        MMPH.SinglePanel.SetActive(false);
        MMPH.MultiPanel.SetActive(true);
        MMPH.HighscorePanel.SetActive(false);
        MMPH.OptionsPanel.SetActive(false);
        MMPH.HowtoPanel.SetActive(false);
        MMPH.CreditsPanel.SetActive(false);
        MMPH.QuitPanel.SetActive(false);
        MMPH.MultiPanelNoSecondGamepad.SetActive(false);
    }

    void HowToButton()
    {
        MMPH.SinglePanel.SetActive(false);
        MMPH.MultiPanel.SetActive(false);
        MMPH.HighscorePanel.SetActive(false);
        MMPH.OptionsPanel.SetActive(false);
        MMPH.HowtoPanel.SetActive(true);
        MMPH.CreditsPanel.SetActive(false);
        MMPH.QuitPanel.SetActive(false);
        MMPH.MultiPanelNoSecondGamepad.SetActive(false);
    }

    void OptionsButton()
    {
        // Both sliders are filled from the stored volumes before the panel shows. A missing key
        // reads as 0, so on first run both sliders start at zero.
        gameManagerObject.MusicSlider.sliderValue = PlayerPrefs.GetFloat("MusicVolume");
        gameManagerObject.SFXSlider.sliderValue = PlayerPrefs.GetFloat("SFXVolume");
        MMPH.SinglePanel.SetActive(false);
        MMPH.MultiPanel.SetActive(false);
        MMPH.HighscorePanel.SetActive(false);
        MMPH.OptionsPanel.SetActive(true);
        MMPH.HowtoPanel.SetActive(false);
        MMPH.CreditsPanel.SetActive(false);
        MMPH.QuitPanel.SetActive(false);
        MMPH.MultiPanelNoSecondGamepad.SetActive(false);
    }

    void HighscoreButton()
    {
        MMPH.SinglePanel.SetActive(false);
        MMPH.MultiPanel.SetActive(false);
        MMPH.HighscorePanel.SetActive(true);
        MMPH.OptionsPanel.SetActive(false);
        MMPH.HowtoPanel.SetActive(false);
        MMPH.CreditsPanel.SetActive(false);
        MMPH.QuitPanel.SetActive(false);
        // The highscore content is refreshed through GameManager while the panel is being switched
        // on.
        gameManagerObject.MenuOpenHighscore();
        MMPH.MultiPanelNoSecondGamepad.SetActive(false);
    }

    void CreditsButton()
    {
        MMPH.SinglePanel.SetActive(false);
        MMPH.MultiPanel.SetActive(false);
        MMPH.HighscorePanel.SetActive(false);
        MMPH.OptionsPanel.SetActive(false);
        MMPH.HowtoPanel.SetActive(false);
        MMPH.CreditsPanel.SetActive(true);
        MMPH.QuitPanel.SetActive(false);
        MMPH.MultiPanelNoSecondGamepad.SetActive(false);
    }

    void QuitButton()
    {
        MMPH.SinglePanel.SetActive(false);
        MMPH.MultiPanel.SetActive(false);
        MMPH.HighscorePanel.SetActive(false);
        MMPH.OptionsPanel.SetActive(false);
        MMPH.HowtoPanel.SetActive(false);
        MMPH.CreditsPanel.SetActive(false);
        MMPH.QuitPanel.SetActive(true);
        MMPH.MultiPanelNoSecondGamepad.SetActive(false);
    }

    /// <summary>
    /// The five in-game pause panels work the same way: one is set active and the other four are
    /// hidden.
    /// </summary>
    void HowToIngameButton()
    {
        MMPH.IngameContinuePanel.SetActive(false);
        MMPH.IngameRestartPanel.SetActive(false);
        MMPH.IngameControlsPanel.SetActive(false);
        MMPH.IngameOptionsPanel.SetActive(false);
        MMPH.IngameHowToPlayPanel.SetActive(true);

    }
    void OptionsIngameButton()
    {
        // This is the same volume preload as the main-menu options, but for the in-game slider
        // pair.
        gameManagerObject.IngameMusicSlider.sliderValue = PlayerPrefs.GetFloat("MusicVolume");
        gameManagerObject.IngameSFXSlider.sliderValue = PlayerPrefs.GetFloat("SFXVolume");
        MMPH.IngameContinuePanel.SetActive(false);
        MMPH.IngameRestartPanel.SetActive(false);
        MMPH.IngameControlsPanel.SetActive(false);
        MMPH.IngameOptionsPanel.SetActive(true);
        MMPH.IngameHowToPlayPanel.SetActive(false);
    }
    void ControlsIngameButton()
    {
        MMPH.IngameContinuePanel.SetActive(false);
        MMPH.IngameRestartPanel.SetActive(false);
        MMPH.IngameControlsPanel.SetActive(true);
        MMPH.IngameOptionsPanel.SetActive(false);
        MMPH.IngameHowToPlayPanel.SetActive(false);
    }
    void ContinueIngameButton()
    {
        MMPH.IngameContinuePanel.SetActive(true);
        MMPH.IngameRestartPanel.SetActive(false);
        MMPH.IngameControlsPanel.SetActive(false);
        MMPH.IngameOptionsPanel.SetActive(false);
        MMPH.IngameHowToPlayPanel.SetActive(false);
    }
    void RestartIngameButton()
    {
        MMPH.IngameContinuePanel.SetActive(false);
        MMPH.IngameRestartPanel.SetActive(true);
        MMPH.IngameControlsPanel.SetActive(false);
        MMPH.IngameOptionsPanel.SetActive(false);
        MMPH.IngameHowToPlayPanel.SetActive(false);
    }

    void ResumeButton()
    {
    }

    /// <summary>
    /// Clicking the Continue entry resumes play, while hovering over it only shows its panel.
    /// </summary>
    void ContinueIngameButtonClick()
    {
        gameManagerObject.UnpauseGame();
    }
    /// <summary>
    /// Restarts through GameManager; the main-menu Restart button takes the same path.
    /// </summary>
    void RestartIngameButtonClick()
    {
        gameManagerObject.RestartGame();
    }

    /// <summary>
    /// The left arrow passes 0 and the right arrow passes 1; GameManager decides what each step
    /// does to the single-player mode.
    /// </summary>
    void SingleLeftButton()
    {
        gameManagerObject.changeSinglePlayerMode(0);
    }

    void SingleRightButton()
    {
        gameManagerObject.changeSinglePlayerMode(1);
    }

    /// <summary>
    /// A single-player start leaves Player1.multiPlayer as it is and goes straight into the
    /// GameManager start.
    /// </summary>
    void StartGameButton()
    {
        gameManagerObject.StartGameWorkAround();
    }
    void StartMultiButton()
    {
        // RestartGame reloads into multiplayer only when player 1 is marked as a multiplayer one.
        gameManagerObject.Player1.multiPlayer = true;
        // This runs after the flag is set, so the start sequence already sees player 1 as
        // multiplayer.
        gameManagerObject.StartGameWorkAround();
    }

    /// <summary>
    /// This uses the same arrow convention as single player, 0 for left and 1 for right, applied to
    /// the multiplayer mode.
    /// </summary>
    void MultiLeftButton()
    {

        gameManagerObject.changeMultiPlayerMode(0);
    }
    void MultiRightButton()
    {

        gameManagerObject.changeMultiPlayerMode(1);
    }

    /// <summary>
    /// Hides the seven main panels, leaving no tab showing; MultiPanelNoSecondGamepad is not
    /// touched here.
    /// </summary>
    void QuitNoButton()
    {
        MMPH.SinglePanel.SetActive(false);
        MMPH.MultiPanel.SetActive(false);
        MMPH.HighscorePanel.SetActive(false);
        MMPH.OptionsPanel.SetActive(false);
        MMPH.HowtoPanel.SetActive(false);
        MMPH.CreditsPanel.SetActive(false);
        MMPH.QuitPanel.SetActive(false);
    }

    void QuitYesButton()
    {
        // Application.Quit closes the built player; it has no effect inside the editor.
        Application.Quit();
    }

    void RestartButton()
    {
        gameManagerObject.RestartGame();

    }

    void ControlButton()
    {

    }

    void MainMenuButton()
    {
        // The flag is written and saved before LoadLevel(1), so it is already stored when the
        // reloaded scene starts.
        PlayerPrefs.SetInt("backToMainMenu", 1);
        PlayerPrefs.Save();
        Application.LoadLevel(1);
    }

    /// <summary>
    /// The previous and next highscore pages are changed inside GameManager; these buttons only
    /// forward the direction.
    /// </summary>
    void HighscoreLeft()
    {
        gameManagerObject.ChangeHighscoreViewPrev();
    }

    void HighscoreRight()
    {
        gameManagerObject.ChangeHighscoreViewNext();
    }

    /// <summary>
    /// The string key chooses which slider GameManager switches: "sfx" or "music".
    /// </summary>
    void SFXSlider()
    {
        gameManagerObject.MenuSwitchOptionsSlider("sfx");
    }

    void MusicSlider()
    {
        gameManagerObject.MenuSwitchOptionsSlider("music");
    }
}
