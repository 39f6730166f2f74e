/*
 * Drives the game-over overlay, the settings panel and the setting toggles, and opens Google Play
 * leaderboards and achievements. It listens to GameManager's game-over and win events, restores
 * the sound, vibration and grid settings in Start, and saves each setting whenever its toggle
 * handler runs.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    public Text gameText;
    public GameObject gamePanel;
    public Toggle soundToggle;
    public Toggle vibrationToggle;
    public Toggle gridToggle;
    public GameObject grid;
    public GameObject gameOverPopUp;
    public RectTransform settingsPanel;
    GameManager gm;
    /// <summary>
    /// CanvasGroup of gamePanel, used by FadeGameOver.
    /// </summary>
    private CanvasGroup gameOverCanvasGroup;


    public float menuSlideAnimDuration = .3f;
    /// <summary>
    /// Pivot X values that the settings panel tweens between; the closed value defaults to 1.
    /// </summary>
    public float settingsPanelAnchorOpened;
    public float settingsPanelAnchorClosed = 1;



    void Start()
    {
        gm = GameManager.instance;
        gm.OnGameOver += OnGameOver;
        gm.OnGameWon += OnGameWon;
        gameOverCanvasGroup = gamePanel.GetComponent<CanvasGroup>();

        if (ES2.Exists("isSound"))
        {
            bool isSound = ES2.Load<bool>("isSound");

            // Sound on or off becomes full or zero global listener volume.
            AudioListener.volume = isSound ? 1 : 0;
            soundToggle.isOn = isSound;
        }

        if (ES2.Exists("isVibration"))
        {
            bool isVibrationOn = ES2.Load<bool>("isVibration");

            gm.IsVibrations = isVibrationOn;

            vibrationToggle.isOn = isVibrationOn;
        }
        if (ES2.Exists("isGrid"))
        {
            bool isGridOn = ES2.Load<bool>("isGrid");

            grid.SetActive(isGridOn);

            gridToggle.isOn = isGridOn;
        }


    }

    private void OnGameWon()
    {
        gameText.text = "You Win!";
        FadeGameOver(true);

    }

    private void OnGameOver()
    {
        gameText.text = "Game Over";
        FadeGameOver(true);
        // Game over also slides the settings panel shut; a win does not.
        CloseSettings();
    }

    public void FadeGameOver(bool fadeOn)
    {
        // The fade takes 0.5 s, but raycast blocking and interactivity switch at once, so a hidden
        // overlay stops catching clicks immediately.
        gameOverCanvasGroup.DOFade(fadeOn ? 1 : 0, 0.5f);
        gameOverCanvasGroup.blocksRaycasts = fadeOn;
        gameOverCanvasGroup.interactable = fadeOn;
    }

    public void Restart()
    {
        GameManager.instance.RestartGame();
    }

    public void ToggleVibrations(bool active)
    {


        gm.IsVibrations = active;

        ES2.Save<bool>(active, "isVibration");
    }
    public void ToggleGrid(bool active)        {


        grid.SetActive(active);

        ES2.Save<bool>(active, "isGrid");
    }

    public void ToggleSounds(bool active)
    {
        AudioListener.volume = active ? 1 : 0;

        ES2.Save<bool>(active, "isSound");
    }

    public void CloseSettings()
    {
        // Opening and closing use the same duration and cubic ease; only the pivot target differs.
        settingsPanel.DOPivotX(settingsPanelAnchorClosed, menuSlideAnimDuration).SetEase(Ease.InOutCubic);
    }
    public void OpenSettings()
    {
        settingsPanel.DOPivotX(settingsPanelAnchorOpened, menuSlideAnimDuration).SetEase(Ease.InOutCubic);
    }

    public void OpenLeaderBoard()
    {
        if (!Social.localUser.authenticated)
        {
            // When not signed in, the leaderboard is shown from the authentication callback, after
            // sign-in finishes.
            Social.localUser.Authenticate((bool success) =>
            {
                PlayGamesPlatform.Instance.ShowLeaderboardUI("YOUR_LEADERBOARD_ID");
            });
        }
        else
        {
            PlayGamesPlatform.Instance.ShowLeaderboardUI("YOUR_LEADERBOARD_ID");
        }

    }

    public void OpenAchievements()
    {
        if (!Social.localUser.authenticated)
        {
            // Same sign-in-first flow as OpenLeaderBoard.
            Social.localUser.Authenticate((bool success) =>
            {
                PlayGamesPlatform.Instance.ShowAchievementsUI();
            });
        }
        else
        {
            PlayGamesPlatform.Instance.ShowAchievementsUI();
        }
    
    }
}
