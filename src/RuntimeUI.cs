/*
 * Drives the game's in-world menu and HUD: each frame Update casts a click from UICamera and acts
 * on the hit collider's name to start, pause, restart, toggle sound or vibration, open panels,
 * share or publish a score. State is shared through statics, with highestScore and the voice and
 * vibration flags saved via PlayerPrefs, and PlayerController.current.enabled serving as the
 * running flag. The displayed score is PlayerController.currentScore minus counterScore, a
 * baseline that ReSet moves. SetGameStart, SetGameEnd, ReSet and MainMenu switch which canvases
 * and cubes are visible, while coroutines handle press animation, panel closing and periodic
 * saving.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class RuntimeUI : MonoBehaviour
{
    public GameObject rankMessageBox;
    public cn.sharesdk.unity3d.ShareSDK sdk;
    public GameObject startCubes;
    /// <summary>
    /// Set in Awake to the latest instance so other scripts, such as StartMessageUI.SetName, can
    /// reach it.
    /// </summary>
    public static RuntimeUI current;

    public Camera UICamera;
    public GameObject runtimePanel;
    public Demo shareDemo;
    public Color warnColor;
    private bool isPause = false;

    public Text speedText;

    /// <summary>
    /// Warning state applied in an earlier frame, so Update restyles the speed texts only when the
    /// state changes.
    /// </summary>
    private bool lastFrameWarning = false;

    public Material pauseMat;
    public Material continueMat;
    public Material shakeMat;
    public Material stopShakeMat;
    public Material voiceMat;
    public Material stopVoiceMat;

    /// <summary>
    /// Pausing halts the audio source and freezes scaled time; with timeScale 0 the WaitForSeconds
    /// in timelySave also stalls, so periodic saving stops while paused. The runtime panel is
    /// hidden while paused.
    /// </summary>
    public bool IsPause
    {
        get { return isPause; }
        set
        {
            isPause = value;
            if (value)
            {
                source.Pause();
                Time.timeScale = 0;
            }
            else
            {
                source.Play();
                Time.timeScale = 1;
            }
            this.runtimePanel.SetActive(!value);
        }
    }

    /// <summary>
    /// Groups the clickable colliders for the inspector; Update matches hits by collider name, and
    /// these references are used to move, hide or re-skin the cubes.
    /// </summary>
    [System.Serializable]
    public class Cubes
    {
        public Collider AdCube;
        public Collider quitCube;
        public Collider vibrantCube;
        public Collider startCube;
        public Collider pauseCube;
        public Collider restartCube;
        public Collider mainMenuCube;
        public Collider voiceCube;
        public Collider aboutCube;
        public Collider shareCube;
        public Collider rankCube;
        public Collider QQCube;

    }
    public Cubes cubes;
    public GameObject rankPanel;
    public GameObject aboutPanel;
    public GameObject restartCubes;
    public GameObject restartCanvas;
    public GameObject startCanvas;
    public GameObject runtimeCanvas;
    public Text restartScore;
    public Text restartHighestScore;
    public Text score;
    public Text speed;



    public float startXAxisPos = 0;
    public float endXAxisPos = 0;

    /// <summary>
    /// Baseline subtracted from PlayerController.currentScore to get the run's score; ReSet,
    /// through OnDisable, sets it to this object's z position.
    /// </summary>
    public float counterScore = 0;

    /// <summary>
    /// Best score across runs, shared with other scripts; loaded by StartMessageUI.Awake and
    /// written to the "highest.score" preference.
    /// </summary>
    public static int highestScore = 0;
    public AudioSource source;

    /// <summary>
    /// A run counts as active exactly when the player controller is enabled. Setting true first
    /// restarts Creator and calls ReSet, which overwrites the zero written here with this object's
    /// z, then enables the controller.
    /// </summary>
    public bool isGaming
    {
        get { return PlayerController.current.enabled; }
        set
        {
            if (value)
            {
                Creator.current.ReStart();
                this.counterScore = 0;
                this.ReSet();
            }
            PlayerController.current.enabled = value;
        }
    }
    /// <summary>
    /// Saved under "is.voice"; on means volume 1, off means volume 0.
    /// </summary>
    private static bool isVoice = true;

    public void ShareSDK(int highestScore)
    {
        shareDemo.ShareToTheWeChat(highestScore);
    }
    /// <summary>
    /// start game button
    /// </summary>
    public void SetGameStart() {
        // isGaming goes first so Creator and the player are reset before the score is zeroed and
        // the running layout is shown.
        isGaming = true;
        PlayerController.currentScore = 0;
        source.Play();
        startCanvas.SetActive(false);
        cubes.startCube.gameObject.SetActive(false);
        runtimeCanvas.SetActive(true);
        cubes.pauseCube.gameObject.SetActive(true);
        restartCanvas.SetActive(false);
        restartCubes.SetActive(false);
        IsPause = false;
        // IsPause was just cleared, so this applies continueMat.
        cubes.pauseCube.GetComponent<Renderer>().sharedMaterial = IsPause ? pauseMat : continueMat;
        cubes.aboutCube.gameObject.SetActive(false);
        // Moves the root of this hierarchy to z -20 for the start of the run.
        this.transform.root.position = new Vector3(0, 0, -20);

        // Stores the device's acceleration z at this moment in the player's zRevise.
        PlayerController.current.zRevise = Input.acceleration.z;
    }

    public void Continue()
    {
        IsPause = false;
    }

    public void SetRank()
    {
        // Toggles the rank panel; the start cube, canvas and cubes are shown only while the panel
        // is hidden.
        if (rankPanel.activeSelf)
        {
            rankPanel.SetActive(false);
            cubes.startCube.gameObject.SetActive(true);
        }
        else
        {
            rankPanel.SetActive(true);
            cubes.startCube.gameObject.SetActive(false);
        }
        startCanvas.SetActive(!rankPanel.activeSelf);
        startCubes.SetActive(!rankPanel.activeSelf);
    }
    public void SetAbout(bool runWait = true)
    {
        aboutPanel.SetActive(!aboutPanel.activeSelf);
        cubes.startCube.gameObject.SetActive(!aboutPanel.activeSelf);
        startCanvas.SetActive(!aboutPanel.activeSelf);
        startCubes.SetActive(!aboutPanel.activeSelf);
        // The about cube flips on each call on its own state, not on the panel's.
        cubes.aboutCube.gameObject.SetActive(!cubes.aboutCube.gameObject.activeSelf);
        // Only the click-driven call starts ClosePanel; ClosePanel calls back with false so
        // closing does not start another waiter.
        if (runWait)
            StartCoroutine(ClosePanel());
    }
    /// <summary>
    /// pause Game button
    /// </summary>
    public void Pause()
    {
        IsPause = true;
    }

    public void MainMenu()
    {
        // Destroys every spawned CubeFather object and empties the shared list so the next run
        // starts with none.
        if (CubeFather.fathers.Count > 0)
        {
            for (int i = 0; i < CubeFather.fathers.Count; i++)
            {
                Destroy(CubeFather.fathers[i].gameObject);
            }
            CubeFather.fathers.Clear();
        }
        restartCanvas.SetActive(false);
        restartCubes.SetActive(false);
        startCanvas.SetActive(true);
        cubes.startCube.gameObject.SetActive(true);
        Creator.current.Delete();
        cubes.aboutCube.gameObject.SetActive(true);
    }
    /// <summary>
    /// player dead
    /// </summary>

    public void SetGameEnd(bool startEnabled, bool runtimeEnabled, bool endCanvas)
    {
        // Shows an interstitial, then stops audio and the player before reading the score.
        admob.current.ShowInterstitial();
        rankMessageBox.SetActive(false);
        source.Stop();
        isGaming = false;
        // endScore must be taken before currentScore is zeroed; it is the value later published
        // from the Rank cube. Example: currentScore 57.8 and counterScore 12.3 give (int)45.5 =
        // 45.
        endScore = (int)(PlayerController.currentScore - this.counterScore);
        PlayerController.currentScore = 0;
        // The three flags choose which of the start, running and end layouts remain visible.
        startCanvas.SetActive(startEnabled);
        cubes.startCube.gameObject.SetActive(startEnabled);
        runtimeCanvas.SetActive(runtimeEnabled);
        cubes.pauseCube.gameObject.SetActive(runtimeEnabled);
        restartCanvas.SetActive(endCanvas);
        restartCubes.SetActive(endCanvas);
    }

    // Use this for initialization
    void Start()
    {
        // Disables the player controller until a run starts.
        isGaming = false;
    }


    public void ReStart()
    {
        restartCanvas.SetActive(false);
        restartCubes.SetActive(false);
        this.isGaming = true;
    }

    void SetVibrant()
    {
        isVibrant = !isVibrant;
        // Stored as 1 or 0 so Awake can restore it next launch.
        PlayerPrefs.SetInt("is.vibrant", isVibrant ? 1 : 0);
    }

    void SetVoice()
    {
        isVoice = !isVoice;
        source.volume = isVoice ? 1 : 0;
        PlayerPrefs.SetInt("is.voice", isVoice ? 1 : 0);
    }

    public static bool isVibrant = true;
    void Awake()
    {
        current = this;
        // A missing preference defaults to 1, so sound and vibration start on.
        isVibrant = PlayerPrefs.GetInt("is.vibrant", 1) > 0 ? true : false;
        isVoice = PlayerPrefs.GetInt("is.voice", 1) > 0 ? true : false;
        cubes.vibrantCube.GetComponent<Renderer>().sharedMaterial = isVibrant ? shakeMat : stopShakeMat;
        cubes.voiceCube.GetComponent<Renderer>().sharedMaterial = isVoice ? voiceMat : stopVoiceMat;
        // The pause cube stays hidden until SetGameStart or ReSet shows it.
        cubes.pauseCube.gameObject.SetActive(false);
        source.volume = isVoice ? 1 : 0;
    }
    IEnumerator ClosePanel()
    {
        while (true)
        {
            // Waits one frame before checking so the click that opened the panel, still reported
            // by GetMouseButtonDown in that frame, does not close it at once.
            yield return null;
            if (Input.GetMouseButtonDown(0))
            {
                SetAbout(false);
                break;
            }
        }
    }

    IEnumerator timelySave()
    {
        while (true)
        {
            // Writes the best score every half second of scaled time while the loop runs.
            PlayerPrefs.SetInt("highest.score", RuntimeUI.highestScore);
            yield return new WaitForSeconds(0.5f);
        }
    }
    public void OnDisable()
    {
        // Moves the score baseline to this object's current z and flushes the best score to disk;
        // ReSet calls this method directly, so a restart does both.
        counterScore = this.transform.position.z;
        PlayerPrefs.SetInt("highest.score", RuntimeUI.highestScore);
        PlayerPrefs.Save();
    }

    IEnumerator WaitToReturn(Transform target)
    {
        // Pushes the pressed cube 0.3 units along its forward axis and holds it there while the
        // mouse button stays down, then moves it back.
        target.position += target.forward * 0.3f;
        while (Input.GetMouseButton(0))
        {
            yield return null;
        }
        target.position -= target.forward * 0.3f;
    }

    /// <summary>
    /// Keeps the first 10 characters, however many a change adds at once.
    /// </summary>
    public void inputLimit(InputField target)
    {
        List<char> chars = new List<char>(target.text.ToCharArray());

        if (chars.Count > 10)
        {
            // Example: 13 characters remove 3 from index 10, leaving indices 0 to 9; 10 or fewer
            // are kept as they are.
            chars.RemoveRange(10, chars.Count - 10);
        }
        string text = string.Empty;
        for (int i = 0; i < chars.Count; i++)
        {
            text += chars[i].ToString();
        }
        // The rebuilt text is written back even when nothing was removed.
        target.text = text;
    }
    // Update is called once per frame
    void Update()
    {

        // Run score truncated toward zero; e.g. currentScore 30.9 minus counterScore 5 gives 25.
        var delta = (int)(PlayerController.currentScore - this.counterScore);
        if (Input.GetMouseButtonDown(0))
        {
            // Casts from the UI camera through the pointer; only the first collider hit is used,
            // and the case is picked by its GameObject's name.
            var ray = UICamera.ScreenPointToRay(Input.mousePosition);

            RaycastHit hitInfo;
            if (Physics.Raycast(ray, out hitInfo))
            {
                switch (hitInfo.collider.name)
                {
                    case "NoAd":
                        Application.OpenURL("https://play.google.com/store/apps/details?id=com.alnotor.sprint");
                        StartCoroutine(WaitToReturn(cubes.AdCube.transform));
                        break;
                    case "Exit":
                        EscButton();
                        StartCoroutine(WaitToReturn(cubes.quitCube.transform));
                        break;
                    case "Vibrant":
                        SetVibrant();
                        cubes.vibrantCube.GetComponent<Renderer>().sharedMaterial = isVibrant ? shakeMat : stopShakeMat;
                        StartCoroutine(WaitToReturn(cubes.vibrantCube.transform));
                        break;
                    case "Pause":
                        // Toggles pause and shows pauseMat while paused, continueMat while
                        // running.
                        IsPause = !IsPause;
                        cubes.pauseCube.GetComponent<Renderer>().sharedMaterial = IsPause ? pauseMat : continueMat;
                        StartCoroutine(WaitToReturn(cubes.pauseCube.transform));
                        break;
                    case "Start":
                        SetGameStart();
                        break;
                    case "Restart":
                        // Restart resets the player and HUD only; unlike setting isGaming, it does
                        // not call Creator.ReStart.
                        ReSet();
                        break;
                    case "Mainmenu":
                        MainMenu();
                        break;
                    case "Voice":
                        SetVoice();
                        cubes.voiceCube.GetComponent<Renderer>().sharedMaterial = isVoice ? voiceMat : stopVoiceMat;
                        StartCoroutine(WaitToReturn(cubes.voiceCube.transform));
                        break;
                    case "About":
                        SetAbout(true);

                        StartCoroutine(WaitToReturn(cubes.aboutCube.transform));
                        break;
                    case "Share":

                        StartCoroutine(WaitToReturn(cubes.shareCube.transform));
                        ShareSDK(RuntimeUI.highestScore);
                        break;
                    case "Rank":
                        // Runs only while the message box is hidden, so activeSelf is false in the
                        // next lines and the voice, vibration, restart and main menu cubes and the
                        // restart canvas are all hidden before the box appears.
                        if (!rankMessageBox.activeSelf)
                        {
                            cubes.voiceCube.gameObject.SetActive(rankMessageBox.activeSelf);
                            cubes.vibrantCube.gameObject.SetActive(rankMessageBox.activeSelf);
                            cubes.restartCube.gameObject.SetActive(rankMessageBox.activeSelf);
                            cubes.mainMenuCube.gameObject.SetActive(rankMessageBox.activeSelf);
                            restartCanvas.SetActive(rankMessageBox.activeSelf);
                            rankMessageBox.SetActive(!rankMessageBox.activeSelf);

                            cubes.rankCube.gameObject.SetActive(false);
                            // Hands the last run's endScore to POSTdemo; WaitToFinish restores
                            // this layout on the next click.
                            POSTdemo.Publish(endScore);
                            StartCoroutine(WaitToFinish());
                        }
                        break;
                    case "QQ":
                        StartCoroutine(WaitToReturn(cubes.QQCube.transform));
                        shareDemo.ShareToTheFacebook(RuntimeUI.highestScore);
                        break;
                    default: break;
                }
            }
        }


        // Negative speeds display as 0; the cast truncates, so 72.9 shows 72 while already
        // counting as a warning.
        speed.text = Mathf.Max((int)PlayerController.current.trueRunningSpeed, 0).ToString();
        score.text = delta.ToString();
        // The best score rises during the run, so timelySave and OnDisable can store it before the
        // run ends.
        if (delta > highestScore)
        {
            highestScore = delta;
        }

        // Speeds above 72 switch both speed texts to warnColor at size 25; otherwise they are
        // white at size 20.
        var isWarn = PlayerController.current.trueRunningSpeed > 72;

        if (isWarn != lastFrameWarning)
        {
            if (isWarn)
            {
                speed.fontSize = 25;
                speedText.fontSize = 25;
                speed.color = warnColor;
                speedText.color = warnColor;
            }
            else
            {
                speed.fontSize = 20;
                speedText.fontSize = 20;
                speed.color = Color.white;
                speedText.color = Color.white;
            }
            lastFrameWarning = isWarn;
        }

    }

    /// <summary>
    /// Score of the last finished run, set in SetGameEnd and published from the Rank cube.
    /// </summary>
    int endScore;

    IEnumerator WaitToFinish()
    {
        while (true)
        {
            // Yields first so the Rank click itself is not taken as the dismissing click; the next
            // click restores the end-screen cubes and stops publishing.
            yield return null;
            if (Input.GetMouseButtonDown(0))
            {
                cubes.voiceCube.gameObject.SetActive(true);
                cubes.vibrantCube.gameObject.SetActive(true);
                cubes.restartCube.gameObject.SetActive(true);
                cubes.mainMenuCube.gameObject.SetActive(true);
                restartCanvas.SetActive(true);
                rankMessageBox.SetActive(false);
                cubes.rankCube.gameObject.SetActive(true);
                POSTdemo.StopPublish();
                break;
            }
        }
    }

    public void EscButton()
    {
        Application.Quit();
    }

    /// <summary>
    /// restart button
    /// </summary>
    public void ReSet()
    {
        // Cleared along with the speed reset to 5, which is below the warning threshold of 72.
        this.lastFrameWarning = false;
        // Called for its effects: moving counterScore to this object's z and saving the best
        // score.
        OnDisable();
        PlayerController.current.trueRunningSpeed = 5f;
        // Takes a fresh acceleration z reading, as SetGameStart does.
        PlayerController.current.zRevise = Input.acceleration.z;
        PlayerController.alreadyDie = false;
        PlayerController.current.enabled = true;
        restartCanvas.SetActive(false);
        restartCubes.SetActive(false);
        runtimeCanvas.SetActive(true);
        cubes.pauseCube.gameObject.SetActive(true);
        this.source.Play();
    }

    void OnEnable()
    {
        // Starts the half-second best-score save loop each time the component is enabled.
        StartCoroutine(timelySave());
    }
}
