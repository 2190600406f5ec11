/*
 * Start menu controller. On Start it works out screen scale factors against a 400x600 layout and
 * finds the buttons by hierarchy path to attach click handlers. It also hides the help page,
 * starts the ads SDK and loads player data if none is loaded. Each frame it restarts the
 * background music once it stops, and on Android it quits when Escape is pressed. resetPosition
 * uses the static scale factors to scale a rect laid out for 400x600.
 */
using UnityEngine;

[AddComponentMenu("Game/manager/StartManager")]
public class StartManager : MonoBehaviour
{
    /// <summary>
    /// These stay 1 until Start runs, so resetPosition leaves rects unchanged before then.
    /// </summary>
    public static float Per_Width = 1;
    public static float Per_Height = 1;

    GameObject startButton;
    GameObject moreButton;
    GameObject helpButton;
    GameObject closeButton;
    GameObject studyPage;
    AudioSource _audio;
    public AudioClip backSound;

    // Use this for initialization
    void Start()
    {
        // For example, an 800x1200 screen gives factors of 2 and 2.
        Per_Width = Screen.width / 400.0f;
        Per_Height = Screen.height / 600.0f;

        startButton = GameObject.Find("UI Root/Container/startButton");
        UIEventListener.Get(startButton).onClick = onStartButton;
        moreButton = GameObject.Find("UI Root/Container/moreButton");
        UIEventListener.Get(moreButton).onClick = onMoreButton;
        helpButton = GameObject.Find("UI Root/Container/helpButton");
        UIEventListener.Get(helpButton).onClick = onHelpButton;
        closeButton = GameObject.Find("UI Root/Container/closeButton");
        UIEventListener.Get(closeButton).onClick = onCloseButton;

        // The page is found while still active, because GameObject.Find skips inactive objects. It
        // is hidden only after its close button has also been found.
        studyPage = GameObject.Find("UI Root/Container/studyPage");
        
        GameObject closeStudyPage = GameObject.Find("UI Root/Container/studyPage/closeStudyPage");
        UIEventListener.Get(closeStudyPage).onClick = onCloseStudyPage;

        _audio = audio;
        studyPage.SetActive(false);

        SsjjAdsSDK.init();

        // Player data is read only when none is loaded yet.
        if (PlayerManager.GameData == null)
        {
            PlayerManager.readData();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!_audio.isPlaying)
        {
            _audio.clip = backSound;
            _audio.Play();
        }

        setQuit();

    }

    public static void resetPosition(ref Rect rec)
    {
        // Scales the rect in place, so (100,50,200,60) at factors of 2 becomes (200,100,400,120).
        rec.x = rec.x * Per_Width;
        rec.y = rec.y * Per_Height;
        rec.width = rec.width * Per_Width;
        rec.height = rec.height * Per_Height;
    }

    void onStartButton(GameObject go)
    {
        Application.LoadLevel("loadPlayer");
    }

    void onMoreButton(GameObject go)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            SsjjAdsSDK.showOffers();
            return;
        }
        CallService.more();
    }

    void onHelpButton(GameObject go)
    {
        print("帮助按钮");

        studyPage.SetActive(true);
    }

    void onCloseStudyPage(GameObject go)
    {
        studyPage.SetActive(false);
    }

    void onCloseButton(GameObject go)
    {
        SsjjAdsSDK.showExitScreen();
    }

    void setQuit()
    {
        if (Application.platform == RuntimePlatform.Android && Input.GetKey(KeyCode.Escape))
        {
            Application.Quit();
        }
    }
}
