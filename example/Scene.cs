// The example's scene, built in code as Unity's scene file and inspector would hold it: each root
// is built inactive, its scripts' fields are set, then it is activated, so every Awake finds them.
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Text;
using System.Threading;
using cn.sharesdk.unity3d;
using UnityEngine;
using UnityEngine.UI;

public class Scene
{
    public GameObject player, body, light;
    public PlayerController playerController;
    public Creator creator;
    public ObjectPool tubePool;
    public RuntimeUI ui;
    public StartMessageUI startMessage;
    public StartUI startUI;
    public POSTdemo post;
    public InputField nameField;
    public AudioSource source;
    public Camera uiCamera;
    public cameracontrol view;
    /// <summary>
    /// Built before the scene's objects, so its loopback url is ready when it becomes
    /// post.serverUrl below; Program stops it after the input loop ends.
    /// </summary>
    public RankServer rankServer = new RankServer();
    /// <summary>
    /// Keyed by the name given to Button, which Tap looks up and Screen prints; a repeated name
    /// would replace the earlier cube here while its collider stays in the scene.
    /// </summary>
    public Dictionary<string, GameObject> buttons = new Dictionary<string, GameObject>();
    /// <summary>
    /// Every Label adds itself here, so Screen lists the labels in the order they were created.
    /// </summary>
    public List<Text> texts = new List<Text>();
    /// <summary>
    /// Measures the time since the end of the last Step, including the printing Program does
    /// between Steps.
    /// </summary>
    readonly Stopwatch clock = Stopwatch.StartNew();
    /// <summary>
    /// All buttons start with this one material; Screen prints the name of whatever material each
    /// button's renderer holds when it is drawn.
    /// </summary>
    readonly Material buttonMat = new Material("Button");

    public Scene()
    {
        // Prefabs get no lifecycle or physics; creator.cube and tubePool.prefab hand them to the
        // scripts that spawn copies of them.
        GameObject cube = Engine.Prefab("Cube");
        cube.AddComponent<Cube>();
        cube.AddComponent<ColorSwitch>().materials = new[] { new Material("Red"), new Material("Green"), new Material("Blue") };
        cube.AddComponent<BoxCollider>();
        cube.AddComponent<MeshRenderer>();
        GameObject tube = Engine.Prefab("Tube");
        tube.AddComponent<MeshRenderer>();

        // The player root starts inactive, so nothing added under it wakes until
        // player.SetActive(true) at the end of the constructor, after every field below has been
        // set.
        player = Make("Player", null, 0, 0, 0, false);
        player.AddComponent<Rigidbody>();
        playerController = player.AddComponent<PlayerController>();
        body = Make("Body", player);
        // The only trigger built here; the stub sends trigger events only for pairs with a trigger
        // in them, so this 2x2x2 box is what meets the unit cubes: they overlap when each axis
        // differs by less than 1 + 0.5 = 1.5.
        BoxCollider hull = body.AddComponent<BoxCollider>();
        hull.isTrigger = true;
        hull.size = new Vector3(2, 2, 2);
        body.AddComponent<GameController>();
        tubePool = Make("TubePool", player).AddComponent<ObjectPool>();
        tubePool.prefab = tube;
        creator = Make("Creator", player).AddComponent<Creator>();
        creator.cube = cube;
        creator.randomFrequency = 0.05f;
        creator.tubePool = tubePool;

        // The UI rig rides with the player, far off the tunnel, so UICamera's rays meet only its buttons.
        GameObject rig = Make("UI", player, 100);
        startMessage = rig.AddComponent<StartMessageUI>();
        ui = rig.AddComponent<RuntimeUI>();
        startUI = rig.AddComponent<StartUI>();
        post = rig.AddComponent<POSTdemo>();
        post.serverUrl = rankServer.url;
        rig.AddComponent<admob>();
        ShareSDK sdk = rig.AddComponent<ShareSDK>();
        Demo demo = rig.AddComponent<Demo>();
        demo.ssdk = sdk;
        source = rig.AddComponent<AudioSource>();
        uiCamera = Make("UICamera", rig).AddComponent<Camera>();

        GameObject startCanvas = Make("StartCanvas", rig);
        startMessage.welcomeText = Label("Welcome", startCanvas);
        Label("Best", startCanvas).gameObject.AddComponent<ShowHighestScore>();
        startUI.sign = Label("Sign", startCanvas, "TILT TO FLY");
        startUI.renders = new Renderer[] { Neon("Neon 1", startCanvas), Neon("Neon 2", startCanvas) };
        startUI.skyBox = new Material("Skybox");
        GameObject startCubes = Make("StartCubes", rig);
        GameObject nameBox = Make("NameBox", rig);
        Label("Prompt", nameBox, "Enter your name");
        nameField = Make("NameField", nameBox).AddComponent<InputField>();
        startMessage.messageBox = nameBox;
        startMessage.startCubes = startCubes;

        // These start with active false, so their labels stay out of Screen and their buttons out
        // of Screen and out of raycasts until some script activates them.
        GameObject runtimeCanvas = Make("RuntimeCanvas", rig, 0, 0, 0, false);
        GameObject runtimePanel = Make("RuntimePanel", runtimeCanvas);
        GameObject restartCanvas = Make("RestartCanvas", rig, 0, 0, 0, false);
        GameObject restartCubes = Make("RestartCubes", rig, 0, 0, 0, false);
        GameObject rankMessageBox = Make("RankMessageBox", rig, 0, 0, 0, false);
        GameObject rankPanel = Make("RankPanel", rig, 0, 0, 0, false);
        GameObject aboutPanel = Make("AboutPanel", rig, 0, 0, 0, false);
        Label("RankTitle", rankPanel, "World rank");
        Label("AboutText", aboutPanel, "Tilt the phone to steer through the tunnel of cubes.");
        post.messageText = Label("RankMessage", rankMessageBox);

        // Offsets are from each parent, which lie at the rig's position, so the cubes form a grid
        // of x -3 to 3 by y 2, 0, -2, all 10 ahead; Pause, Voice and Vibrant hang from the rig
        // itself and show whenever the rig is active.
        ui.cubes = new RuntimeUI.Cubes
        {
            startCube = Button("Start", startCubes, -3, 2),
            aboutCube = Button("About", startCubes, -1, 2),
            shareCube = Button("Share", startCubes, 1, 2),
            QQCube = Button("QQ", startCubes, 3, 2),
            AdCube = Button("NoAd", startCubes, -3, 0),
            quitCube = Button("Exit", startCubes, -1, 0),
            restartCube = Button("Restart", restartCubes, 1, 0),
            mainMenuCube = Button("Mainmenu", restartCubes, 3, 0),
            rankCube = Button("Rank", restartCubes, -3, -2),
            pauseCube = Button("Pause", rig, -1, -2),
            voiceCube = Button("Voice", rig, 1, -2),
            vibrantCube = Button("Vibrant", rig, 3, -2),
        };
        ui.rankMessageBox = rankMessageBox;
        ui.sdk = sdk;
        ui.startCubes = startCubes;
        ui.UICamera = uiCamera;
        ui.runtimePanel = runtimePanel;
        ui.shareDemo = demo;
        ui.warnColor = new Color(1, 0.2f, 0.2f, 1);
        ui.speedText = Label("SpeedLabel", runtimePanel, "Speed");
        ui.speed = Label("Speed", runtimePanel);
        ui.speedText.fontSize = ui.speed.fontSize = 20;
        ui.score = Label("Score", runtimePanel);
        ui.restartScore = Label("RestartScore", restartCanvas);
        ui.restartHighestScore = Label("RestartBest", restartCanvas);
        ui.pauseMat = new Material("Pause");
        ui.continueMat = new Material("Continue");
        ui.shakeMat = new Material("Shake");
        ui.stopShakeMat = new Material("NoShake");
        ui.voiceMat = new Material("Voice");
        ui.stopVoiceMat = new Material("Mute");
        ui.rankPanel = rankPanel;
        ui.aboutPanel = aboutPanel;
        ui.restartCubes = restartCubes;
        ui.restartCanvas = restartCanvas;
        ui.startCanvas = startCanvas;
        ui.runtimeCanvas = runtimeCanvas;
        ui.source = source;

        // Light and the view camera are separate roots, also built inactive, so their scripts find
        // gamePlayer and obj already set when they wake.
        light = Make("Light", null, 0, 10, 0, false);
        LightController lightController = light.AddComponent<LightController>();
        lightController.gamePlayer = player.transform;
        lightController.mainLight = light.transform;
        // Starts at (0, 3, -12), 12 behind the player's origin, the same as distance.
        GameObject viewCamera = Make("View Camera", null, 0, 3, -12, false);
        viewCamera.AddComponent<Camera>();
        view = viewCamera.AddComponent<cameracontrol>();
        view.obj = player.transform;
        view.distance = 12;
        view.damp = 5;
        view.minimumY = 10;

        // Activated in this order, so every script under the player wakes before LightController
        // and cameracontrol do.
        player.SetActive(true);
        light.SetActive(true);
        viewCamera.SetActive(true);
    }

    /// <summary>
    /// The world position is the parent's position plus the offset, so offsets add up along the
    /// chain: Start is (-3, 2, 10) from StartCubes, which sits on the rig at (100, 0, 0), giving
    /// (97, 2, 10).
    /// </summary>
    static GameObject Make(string name, GameObject parent, float x = 0, float y = 0, float z = 0, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.SetActive(active);
        if (parent != null)
            go.transform.parent = parent.transform;
        go.transform.position = (parent == null ? Vector3.zero : parent.transform.position) + new Vector3(x, y, z);
        return go;
    }

    /// <summary>
    /// The text defaults to empty, which Screen still prints as the label's name followed by a
    /// colon.
    /// </summary>
    Text Label(string name, GameObject parent, string text = "")
    {
        Text label = Make(name, parent).AddComponent<Text>();
        label.text = text;
        texts.Add(label);
        return label;
    }

    static Renderer Neon(string name, GameObject parent)
    {
        // Each neon gets its own Material instance, unlike the buttons, which share one.
        MeshRenderer neon = Make(name, parent).AddComponent<MeshRenderer>();
        neon.sharedMaterial = new Material("Neon");
        return neon;
    }

    // A button cube 10 in front of UICamera, at (x, y) on its screen.
    Collider Button(string name, GameObject parent, float x, float y)
    {
        GameObject button = Make(name, parent, x, y, 10);
        button.AddComponent<MeshRenderer>().sharedMaterial = buttonMat;
        buttons[name] = button;
        // The collider is what the RuntimeUI.Cubes fields hold, while the object goes into buttons
        // for Tap.
        return button.AddComponent<BoxCollider>();
    }

    // One frame, paced at 20 ms of real time as on a device.
    public void Step()
    {
        // Engine.Frame always advances game time by 0.02 s; the sleep pads the frame to at least
        // 20 ms of real time: a frame that took 5 ms sleeps 15, and one over 20 ms sleeps nothing,
        // with no catch-up.
        Engine.Frame();
        int rest = 20 - (int)clock.ElapsedMilliseconds;
        if (rest > 0)
            Thread.Sleep(rest);
        clock.Restart();
    }

    // The mouse goes down for one frame at the button's point on UICamera's screen, then up.
    public void Tap(string name)
    {
        Transform camera = uiCamera.transform;
        Vector3 d = buttons[name].transform.position - camera.position, right = camera.right, up = camera.up;
        // The mouse position is d measured along the camera's right and up, which the stub's
        // ScreenPointToRay turns back into a point next to the button, and the ray then goes
        // forward into it: with an unrotated camera at (100, 0, 0) and Start at (97, 2, 10), the
        // mouse is at (-3, 2).
        Input.mousePosition = new Vector3(d.x * right.x + d.y * right.y + d.z * right.z, d.x * up.x + d.y * up.y + d.z * up.z, 0);
        // The press lasts exactly one Step, and the release takes the next Step.
        Input.mouseHeld = true;
        Step();
        Input.mouseHeld = false;
        Step();
    }

    // The name field's text becomes text; then its value-changed and submit events run.
    public void Type(string text)
    {
        nameField.text = text;
        ui.inputLimit(nameField);
        startMessage.SetName(nameField);
    }

    public string Screen()
    {
        StringBuilder screen = new StringBuilder();
        foreach (Text text in texts)
            if (text.enabled && text.gameObject.activeInHierarchy)
                screen.AppendLine("  " + text.name + ": " + text.text);
        screen.Append("  buttons:");
        foreach (KeyValuePair<string, GameObject> button in buttons)
            if (button.Value.activeInHierarchy)
                screen.Append(" " + button.Key + "[" + button.Value.GetComponent<Renderer>().sharedMaterial.name + "]");
        screen.AppendLine();
        // The speed is printed with two decimals in the invariant culture; "(paused)" shows when
        // timeScale is 0, at which point the stub also skips FixedUpdate and trigger checks.
        screen.AppendLine("  player: " + player.transform.position + " speed " + playerController.trueRunningSpeed.ToString("F2", CultureInfo.InvariantCulture)
            + (Time.timeScale == 0 ? " (paused)" : "") + ", music " + (source.isPlaying ? "playing" : "stopped") + " at volume " + source.volume);
        screen.AppendLine("  camera: " + view.transform.position);
        return screen.ToString();
    }
}
