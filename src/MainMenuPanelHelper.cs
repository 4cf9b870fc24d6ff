/*
 * Holds references to the main-menu panels, the in-game pause panels and the two mode labels. Menu
 * reaches them through the GameManager and toggles them with SetActive, so that one panel per
 * group shows at a time.
 */
using UnityEngine;

public class MainMenuPanelHelper : MonoBehaviour
{
    public GameObject SinglePanel;
    public GameObject MultiPanel;
    public GameObject MultiPanelNoSecondGamepad;
    public GameObject HighscorePanel;
    public GameObject OptionsPanel;
    public GameObject HowtoPanel;
    public GameObject CreditsPanel;
    public GameObject QuitPanel;
    public UILabel SinglePlayerModeLabel;
    public UILabel MultiPlayerModeLabel;

    public GameObject IngameControlsPanel;
    public GameObject IngameHowToPlayPanel;
    public GameObject IngameOptionsPanel;
    public GameObject IngameContinuePanel;
    public GameObject IngameRestartPanel;

    // Use this for initialization
    void Start()
    {

    }
	
    // Update is called once per frame
    void Update()
    {

    }
}
