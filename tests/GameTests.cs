/*
 * Drives the game end to end with text commands (type, tap, click, wait, tilt, mouse) and checks
 * scene objects, printed lines and stored preferences. The tests build on one another in name
 * order: T01 expects a first launch, and later tests rely on the toggles, runs, game overs and
 * screens that earlier ones left behind. Renaming or inserting a test can therefore break the ones
 * after it. PassedSegmentComesBack is shared by three tests and checks that a passed tunnel
 * segment is moved 4000 ahead with its hidden cubes shown again. T02 alone launches separate games
 * in a temporary folder and reads their output and prefs file.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One scene for the whole run: each test goes on from where the one before it left the game.
[TestCaseOrderer("ByName", "Tests")]
public class GameTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so this field is read again each time, but it
    /// always yields the one shared scene.
    /// </summary>
    Scene s = Play.Scene;

    /// <summary>
    /// T04 and T14 use the name of a button's shared material to see which state a toggle shows.
    /// </summary>
    static string Material(string button) { return Play.Scene.buttons[button].GetComponent<Renderer>().sharedMaterial.name; }

    // Hides a cube of the nearest segment well ahead, then takes the player 30 past that segment.
    void PassedSegmentComesBack()
    {
        float z = s.player.transform.position.z;
        // Picks the closest father lying more than 40 ahead of the player. First throws if there
        // is none, so a caller needs a built field that has not run out ahead.
        CubeFather father = CubeFather.fathers.Where(f => f.transform.position.z > z + 40).OrderBy(f => f.transform.position.z).First();
        float at = father.transform.position.z;
        // The cube is placed at the father's position and made its child, so it moves when the
        // segment is recycled. DestroyTimely is expected to leave it inactive rather than gone.
        GameObject cube = (GameObject)UnityEngine.Object.Instantiate(s.creator.cube, father.transform.position, Quaternion.identity);
        cube.GetComponent<Cube>().father = father;
        cube.transform.parent = father.transform;
        cube.SendMessage("DestroyTimely", SendMessageOptions.RequireReceiver);
        Assert.False(cube.activeSelf);

        // Putting the player 30 past the segment lets the game treat it as passed. 250 bounds how
        // long Until waits for the cube to reappear.
        s.player.transform.position = new Vector3(0, 0, at + 30);
        Assert.True(Play.Until(() => cube.activeSelf, 250));
        // Example: a segment at z 100 must now stand at 4100, and the cube, being its child, must
        // follow to the same z.
        Assert.Equal(at + 4000, father.transform.position.z);
        Assert.Equal(at + 4000, cube.transform.position.z);
    }

    [Fact]
    public void T01_FirstLaunchStoresAUidAndTakesANameOfUpTo10Characters()
    {
        // The uid already exists before any input, as 16 capitals or digits.
        string uid = PlayerPrefs.GetString("Sprint.uid", string.Empty);
        Assert.Matches("^[A-Z0-9]{16}$", uid);
        Assert.True(s.startMessage.messageBox.activeSelf);
        Assert.False(s.startMessage.startCubes.activeSelf);

        // A blank name is refused and the name box stays open.
        Play.Do("type ");
        Assert.True(s.startMessage.messageBox.activeSelf);

        // Fifteen letters are cut to the first ten, ABCDEFGHIJ. The box then closes, the start
        // cubes appear, and the welcome shows a best of 0.
        Play.Do("type ABCDEFGHIJKLMNO");
        Assert.Equal("ABCDEFGHIJ", PlayerPrefs.GetString("Player.Name", string.Empty));
        Assert.False(s.startMessage.messageBox.activeSelf);
        Assert.True(s.startMessage.startCubes.activeSelf);
        Assert.Equal("ABCDEFGHIJ's Highest Score: 0", s.startMessage.welcomeText.text);

        // A newly made uid has the same shape, yet making one must leave the stored uid unchanged.
        Assert.Matches("^[A-Z0-9]{16}$", StartMessageUI.CreateUID());
        Assert.Equal(uid, PlayerPrefs.GetString("Sprint.uid", string.Empty));
    }

    [Fact]
    public void T02_ASecondLaunchKeepsUidNameBestAndToggles()
    {
        string folder = Directory.CreateTempSubdirectory().FullName;
        // The script names the player, turns both toggles off, starts a run and taps Exit. The
        // absence of the '> wait 5' echo shows that no command after quitting is carried out.
        string first = Play.Launch(folder, "type Ann\ntap Voice\ntap Vibrant\ntap Start\nwait 250\ntap Exit\nwait 5\n");
        Assert.Contains("[Quit]", first);
        Assert.DoesNotContain("> wait 5", first);
        string prefs = File.ReadAllText(Path.Combine(folder, "playerprefs.txt"));
        // The uid and best score are read back from the key=value prefs file to compare with what
        // the second launch shows.
        string uid = Regex.Match(prefs, "Sprint.uid=(.*)").Groups[1].Value;
        string best = Regex.Match(prefs, "highest.score=(.*)").Groups[1].Value;

        // An empty script only starts the game, so its output shows the loaded state: the saved
        // name and best, no name prompt, and both toggles still off.
        string second = Play.Launch(folder, string.Empty);
        Assert.Contains("Welcome: Ann's Highest Score: " + best, second);
        Assert.DoesNotContain("Enter your name", second);
        Assert.Contains("Voice[Mute] Vibrant[NoShake]", second);
        // Launching again must not replace the stored uid.
        Assert.Contains("Sprint.uid=" + uid, File.ReadAllText(Path.Combine(folder, "playerprefs.txt")));
    }

    [Fact]
    public void T03_TheStartScreenTurnsTheSkyAndFlickers()
    {
        // Three values the start screen animates are sampled here. 25 waits must then change each
        // of them.
        float rotation = s.startUI.skyBox.GetFloat("_Rotation");
        float alpha = s.startUI.sign.color.a;
        Color glow = s.startUI.renders[0].sharedMaterial.GetColor("_EmissionColor");
        Play.Do("wait 25");
        Assert.True(s.startUI.skyBox.GetFloat("_Rotation") > rotation);
        Assert.NotEqual(alpha, s.startUI.sign.color.a);
        Assert.NotEqual(glow, s.startUI.renders[0].sharedMaterial.GetColor("_EmissionColor"));
    }

    [Fact]
    public void T04_VoiceAndVibrationToggleWithTheirMaterials()
    {
        // Each tap flips its toggle. From the state T01 left, two taps turn voice and vibration
        // off, and two more turn them back on. Volume, flag, material and the is.voice and
        // is.vibrant prefs follow each change.
        Play.Do("tap Voice", "tap Vibrant");
        Assert.Equal(0, s.source.volume);
        Assert.False(RuntimeUI.isVibrant);
        Assert.Equal("Mute", Material("Voice"));
        Assert.Equal("NoShake", Material("Vibrant"));
        Assert.Equal(0, PlayerPrefs.GetInt("is.voice", 1));
        Assert.Equal(0, PlayerPrefs.GetInt("is.vibrant", 1));

        Play.Do("tap Voice", "tap Vibrant");
        Assert.Equal(1, s.source.volume);
        Assert.True(RuntimeUI.isVibrant);
        Assert.Equal("Voice", Material("Voice"));
        Assert.Equal("Shake", Material("Vibrant"));
    }

    [Fact]
    public void T05_AboutOpensAndTheNextTapClosesIt()
    {
        // While About is open, the start canvas is hidden. The next tap on the same button closes
        // the panel and restores the canvas.
        Play.Do("tap About");
        Assert.True(s.ui.aboutPanel.activeSelf);
        Assert.False(s.ui.startCanvas.activeSelf);
        Play.Do("tap About");
        Assert.False(s.ui.aboutPanel.activeSelf);
        Assert.True(s.ui.startCanvas.activeSelf);
        Assert.True(s.buttons["About"].activeSelf);
    }

    [Fact]
    public void T06_TheRankPanelSwapsWithTheStartControls()
    {
        // SetRank shows the rank panel in place of the start cubes and canvas. A second call
        // undoes this and brings Start back.
        Play.Do("click SetRank");
        Assert.True(s.ui.rankPanel.activeSelf);
        Assert.False(s.ui.startCubes.activeSelf);
        Assert.False(s.ui.startCanvas.activeSelf);
        Play.Do("click SetRank");
        Assert.False(s.ui.rankPanel.activeSelf);
        Assert.True(s.ui.startCubes.activeSelf);
        Assert.True(s.buttons["Start"].activeSelf);
    }

    [Fact]
    public void T07_SharingSendsTheBestScoreAndReportsTheOutcome()
    {
        // The first Printed call clears earlier output, so the next call holds only what the two
        // taps printed.
        Play.Printed();
        Play.Do("tap Share", "tap QQ");
        string printed = Play.Printed();
        // The two taps give two shares to different targets. Each quotes the current best score
        // and reports success.
        Assert.Contains("[Share] WeChat: My highest score is " + RuntimeUI.highestScore, printed);
        Assert.Contains("Share to WeChat: Success", printed);
        Assert.Contains("[Share] Facebook: My highest score is " + RuntimeUI.highestScore, printed);
        Assert.Contains("Share to Facebook: Success", printed);
    }

    [Fact]
    public void T08_ThePoolHandsOutUntilFullAndCubesTakeAListedMaterial()
    {
        // The first clone is placed where asked, and the others fill the pool up to capacity. One
        // more request then gives null.
        ObjectPool pool = s.tubePool;
        GameObject first = pool.CloneObject(new Vector3(1, 2, 3), Vector3.zero);
        Assert.True(first.activeSelf);
        Assert.Equal(new Vector3(1, 2, 3), first.transform.position);
        for (int i = 1; i < pool.capacity; i++)
            Assert.NotNull(pool.CloneObject(Vector3.zero, Vector3.zero));
        Assert.Null(pool.CloneObject(Vector3.zero, Vector3.zero));
        // DestroyCube only deactivates the object, so the same instance is handed out by the next
        // clone.
        ObjectPool.DestroyCube(first);
        Assert.False(first.activeSelf);
        Assert.Same(first, pool.CloneObject(Vector3.zero, Vector3.zero));

        Play.Printed();
        // A pool added with no prefab logs an error on its first frame and is destroyed. The
        // implicit bool operator then reports it as missing, though the reference is not null.
        ObjectPool empty = new GameObject("Empty pool").AddComponent<ObjectPool>();
        Play.Do("wait 1");
        Assert.Contains("[Error] The prefab is not correct!", Play.Printed());
        Assert.False(empty);

        // A new cube's material must be one listed by its ColorSwitch. Destroy removes the cube at
        // the end of the frame.
        GameObject cube = (GameObject)UnityEngine.Object.Instantiate(s.creator.cube, new Vector3(0, 50, 0), Quaternion.identity);
        Assert.Contains(cube.GetComponent<MeshRenderer>().sharedMaterial, cube.GetComponent<ColorSwitch>().materials);
        UnityEngine.Object.Destroy(cube);
    }

    [Fact]
    public void T09_LoomRunsQueuedWorkOnTheMainThreadAndWorkOffIt()
    {
        int main = Environment.CurrentManagedThreadId, onUpdate = 0, onFixed = 0, async = 0;
        // Work is queued from another thread, and none of it runs until the scene steps. Both
        // actions must then run on the test thread, which steps the scene.
        Thread queuer = new Thread(() =>
        {
            Loom.QueueOnUpdate(() => onUpdate = Environment.CurrentManagedThreadId);
            Loom.QueueOnFixedUpdate(() => onFixed = Environment.CurrentManagedThreadId);
        });
        queuer.Start();
        queuer.Join();
        Assert.Equal(0, onUpdate);
        Play.Do("wait 1");
        Assert.Equal(main, onUpdate);
        Assert.Equal(main, onFixed);

        // RunAsync and RunThread must each run their work off the main thread. Each wait gives up
        // after 5 seconds.
        ManualResetEventSlim ran = new ManualResetEventSlim();
        Loom.RunAsync(() => { async = Environment.CurrentManagedThreadId; ran.Set(); });
        Assert.True(ran.Wait(5000));
        Assert.NotEqual(main, async);
        int threaded = 0;
        Thread thread = Loom.RunThread(() => threaded = Environment.CurrentManagedThreadId);
        Assert.True(thread.Join(5000));
        Assert.NotEqual(main, threaded);

        // Queued update work still runs on the next frame even after the Loom component is
        // disabled.
        Loom.Current.enabled = false;
        bool again = false;
        Loom.QueueOnUpdate(() => again = true);
        Play.Do("wait 1");
        Assert.True(again);
    }

    [Fact]
    public void T10_StartBuildsTheFieldAndRunsForwardSpeedingUp()
    {
        // Start builds 400 segment fathers and places the player between z -20 and -19.5. After 10
        // waits the player must have moved forward, and the speed must be up by more than 0.1
        // without passing 88.
        Play.Do("tap Start");
        Assert.Equal(400, CubeFather.fathers.Count);
        Assert.False(s.ui.startCanvas.activeSelf);
        Assert.True(s.ui.runtimeCanvas.activeSelf);
        Assert.True(s.buttons["Pause"].activeSelf);
        float z = s.player.transform.position.z, speed = s.playerController.trueRunningSpeed;
        Assert.InRange(z, -20, -19.5f);
        Play.Do("wait 10");
        Assert.True(s.player.transform.position.z > z);
        Assert.InRange(s.playerController.trueRunningSpeed, speed + 0.1f, 88);

        // With the run speed set to 0, the true speed must drop within 2 waits. Setting it back to
        // 88 restores the value the later tests expect.
        PlayerController.SetRunSpeed(0);
        speed = s.playerController.trueRunningSpeed;
        Play.Do("wait 2");
        Assert.True(s.playerController.trueRunningSpeed < speed);
        PlayerController.SetRunSpeed(88);
    }

    [Fact]
    public void T11_TiltSteersInsideTheTunnelAndTheLightFollows()
    {
        // The body's collider is turned off so that hitting a cube cannot slow or stop the player
        // while it steers.
        s.body.GetComponent<BoxCollider>().enabled = false;
        // A tilt of 0.4 on x moves the player right. After 40 more waits, x must stop exactly at
        // 10.
        Play.Do("tilt 0.4 0", "wait 5");
        Assert.True(s.player.transform.position.x > 1);
        Play.Do("wait 40");
        Assert.Equal(10, s.player.transform.position.x);

        // With zRevise at 0.3, a vertical tilt of 0.3 holds the height at 0, while a full tilt
        // climbs to exactly 5 and stops there. Tilting the other way brings the player back down.
        s.playerController.zRevise = 0.3f;
        Play.Do("tilt 0 0.3", "wait 5");
        Assert.Equal(0, s.player.transform.position.y, 3);
        Play.Do("tilt 0 1", "wait 30");
        Assert.Equal(5, s.player.transform.position.y);
        Play.Do("tilt 0 -1", "wait 5");
        Assert.True(s.player.transform.position.y < 4);

        // The light must point along the player's down direction plus three times backward,
        // normalized. Only its y and z parts are compared.
        Vector3 expected = -s.player.transform.up - 3 * s.player.transform.forward;
        Assert.Equal(expected.y / expected.magnitude, s.light.transform.forward.y, 3);
        Assert.Equal(expected.z / expected.magnitude, s.light.transform.forward.z, 3);
        // Tilt and zRevise are reset so the following tests steer from neutral.
        Play.Do("tilt 0 0");
        s.playerController.zRevise = 0;
    }

    [Fact]
    public void T12_TheHudShowsScoreAndSpeedWarnsAbove72AndKeepsTheBest()
    {
        Play.Do("wait 1");
        // The HUD shows the speed as a whole number and the score as currentScore minus
        // counterScore.
        Assert.Equal(((int)s.playerController.trueRunningSpeed).ToString(), s.ui.speed.text);
        Assert.Equal((PlayerController.currentScore - (int)s.ui.counterScore).ToString(), s.ui.score.text);

        // At a speed of 72 the font stays 20. At 80, both speed texts grow to 25 and the speed
        // turns warnColor. At 60 they return to 20 and white.
        PlayerController.SetRunSpeed(72);
        s.playerController.trueRunningSpeed = 72;
        Play.Do("wait 1");
        Assert.Equal(20, s.ui.speed.fontSize);
        s.playerController.trueRunningSpeed = 80;
        Play.Do("wait 1");
        Assert.Equal(25, s.ui.speed.fontSize);
        Assert.Equal(25, s.ui.speedText.fontSize);
        Assert.Equal(s.ui.warnColor, s.ui.speed.color);
        s.playerController.trueRunningSpeed = 60;
        Play.Do("wait 1");
        Assert.Equal(20, s.ui.speed.fontSize);
        Assert.Equal(Color.white, s.ui.speedText.color);
        PlayerController.SetRunSpeed(88);

        // The best score must rise above 0 within 300 waits and cover the shown score. Then, with
        // the controller disabled, 30 waits must bring the stored highest.score up to it.
        Assert.True(Play.Until(() => RuntimeUI.highestScore > 0, 300));
        Assert.True(RuntimeUI.highestScore >= int.Parse(s.ui.score.text));
        s.playerController.enabled = false;
        Play.Do("wait 30");
        Assert.Equal(RuntimeUI.highestScore, PlayerPrefs.GetInt("highest.score", 0));
        s.playerController.enabled = true;
    }

    [Fact]
    public void T13_APassedSegmentMovesAheadAndShowsItsCubesAgain()
    {
        PassedSegmentComesBack();
    }

    [Fact]
    public void T14_PauseStopsTimeAndMusicAndASecondTapResumes()
    {
        // Pause sets timeScale to 0, which makes the frame's deltaTime 0, so 10 waits leave the
        // player exactly in place. The button shows Pause while paused and Continue while running.
        Play.Do("tap Pause");
        Assert.Equal(0, Time.timeScale);
        Assert.False(s.source.isPlaying);
        Assert.False(s.ui.runtimePanel.activeSelf);
        Assert.Equal("Pause", Material("Pause"));
        Vector3 at = s.player.transform.position;
        Play.Do("wait 10");
        Assert.Equal(at, s.player.transform.position);

        Play.Do("tap Pause");
        Assert.Equal(1, Time.timeScale);
        Assert.True(s.source.isPlaying);
        Assert.True(s.ui.runtimePanel.activeSelf);
        Assert.Equal("Continue", Material("Pause"));
    }

    [Fact]
    public void T15_HittingACubeHidesItShakesSlowsAndVibrates()
    {
        // The collider is switched back on with the player at z -100, and a cube is placed 3 ahead
        // under the first father. That cube must be hit and hidden within 5 waits and recorded in
        // the father's dispearCubes.
        s.player.transform.position = new Vector3(0, 0, -100);
        s.body.GetComponent<BoxCollider>().enabled = true;
        CubeFather father = CubeFather.fathers[0];
        GameObject cube = (GameObject)UnityEngine.Object.Instantiate(s.creator.cube, new Vector3(0, 0, -97), Quaternion.identity);
        cube.GetComponent<Cube>().father = father;
        s.playerController.trueRunningSpeed = 80;
        Play.Printed();

        Assert.True(Play.Until(() => !cube.activeSelf, 5));
        Assert.Contains(cube, father.dispearCubes);
        // A hit at 80 leaves a speed between 7.9 and 9. Vibration is printed because T04 left it
        // on. Within 5 waits the player must tilt sideways, with up.x moving away from 0.
        Assert.InRange(s.playerController.trueRunningSpeed, 7.9f, 9);
        Assert.Contains("[Vibrate]", Play.Printed());
        Assert.True(Play.Until(() => Math.Abs(s.player.transform.up.x) > 0.01f, 5));

        // Creator's wall fill has no father: a hit hides it all the same.
        GameObject fill = (GameObject)UnityEngine.Object.Instantiate(s.creator.cube, s.player.transform.position + new Vector3(0, 0, 2), Quaternion.identity);
        s.playerController.trueRunningSpeed = 80;
        Assert.True(Play.Until(() => !fill.activeSelf, 5));
        Assert.DoesNotContain("[Error]", Play.Printed());
    }

    [Fact]
    public void T16_Hitted_TakesUpTo72AndEndsTheRunBelowZeroVibratingOnlyWhenOn()
    {
        // Example: 88 minus 72 gives 16, and the run goes on. 62 minus 72 gives -10, which is
        // below zero and ends the run, and a further hit leaves -10 unchanged. With isVibrant off,
        // none of these hits prints a vibration.
        s.playerController.trueRunningSpeed = 88;
        s.player.SendMessage("Hitted", SendMessageOptions.RequireReceiver);
        Assert.Equal(16, s.playerController.trueRunningSpeed);
        Assert.False(PlayerController.alreadyDie);

        RuntimeUI.isVibrant = false;
        Play.Printed();
        s.playerController.trueRunningSpeed = 62;
        s.player.SendMessage("Hitted", SendMessageOptions.RequireReceiver);
        Assert.Equal(-10, s.playerController.trueRunningSpeed);
        Assert.True(PlayerController.alreadyDie);
        s.player.SendMessage("Hitted", SendMessageOptions.RequireReceiver);
        Assert.Equal(-10, s.playerController.trueRunningSpeed);
        Assert.DoesNotContain("[Vibrate]", Play.Printed());
        RuntimeUI.isVibrant = true;
    }

    [Fact]
    public void T17_GameOverShowsTheEndScreenThenRestartOrMainMenu()
    {
        string shown = null;
        // Until records the score on each check before the end screen appears. The end screen must
        // then repeat the last score seen.
        Assert.True(Play.Until(() =>
        {
            bool ended = s.ui.restartCanvas.activeSelf;
            if (!ended)
                shown = s.ui.score.text;
            return ended;
        }, 200));
        Assert.Contains("[Ad] interstitial", Play.Printed());
        Assert.False(s.playerController.enabled);
        Assert.Equal(shown, s.ui.restartScore.text);
        Assert.Equal(RuntimeUI.highestScore.ToString(), s.ui.restartHighestScore.text);
        Assert.True(s.buttons["Restart"].activeSelf);

        // Restart re-enables the controller, resets the shown score to 0 and shows the running
        // HUD.
        Play.Do("tap Restart");
        Assert.True(s.playerController.enabled);
        Assert.Equal("0", s.ui.score.text);
        Assert.True(s.ui.runtimeCanvas.activeSelf);

        s.player.SendMessage("Hitted", SendMessageOptions.RequireReceiver);
        Assert.True(Play.Until(() => s.ui.restartCanvas.activeSelf, 200));
        // RuntimeUI.ReStart builds a new field in place of the last one, and the tunnel goes on.
        CubeFather old = CubeFather.fathers[0];
        Play.Do("click ReStart", "wait 1");
        Assert.False(old);
        Assert.Equal(400, CubeFather.fathers.Count);
        // The recycling check runs on the rebuilt field with the collider off. A hit at speed 5
        // then ends the run, since 5 minus 72 is below zero.
        s.body.GetComponent<BoxCollider>().enabled = false;
        PassedSegmentComesBack();
        s.body.GetComponent<BoxCollider>().enabled = true;
        s.playerController.trueRunningSpeed = 5;
        s.player.SendMessage("Hitted", SendMessageOptions.RequireReceiver);
        Assert.True(Play.Until(() => s.ui.restartCanvas.activeSelf, 200));
        // Returning to the main menu clears every father and puts the player back at the origin.
        Play.Do("tap Mainmenu", "wait 1");
        Assert.Empty(CubeFather.fathers);
        Assert.True(s.ui.startCanvas.activeSelf);
        Assert.True(s.buttons["Start"].activeSelf);
        Assert.Equal(Vector3.zero, s.player.transform.position);
    }

    [Fact]
    public void T18_RankPostsToTheServerAndShowsTheRankOrAnError()
    {
        Play.Do("tap Start");
        s.player.SendMessage("Hitted", SendMessageOptions.RequireReceiver);
        Assert.True(Play.Until(() => s.ui.restartCanvas.activeSelf, 200));
        // A post of 1000 under another uid puts a rival ahead, so the player's rank must read 2.
        // The player's own uid is restored before Rank is tapped.
        Text message = s.post.messageText;
        string uid = StartMessageUI.uid;
        StartMessageUI.uid = "RIVAL";
        POSTdemo.Publish(1000);
        Assert.True(Play.Until(() => message.text.StartsWith("This time"), 250));
        StartMessageUI.uid = uid;

        // Rank opens the message box over the end screen and hides Restart, and the rank is stored
        // as rankValue. A second tap closes the box again.
        Play.Do("tap Rank");
        Assert.True(s.ui.rankMessageBox.activeSelf);
        Assert.False(s.buttons["Restart"].activeSelf);
        Assert.True(Play.Until(() => message.text.StartsWith("This time"), 250));
        Assert.Equal("This time your world ranking is 2", message.text);
        Assert.Equal("2", PlayerPrefs.GetString("rankValue", string.Empty));
        Play.Do("tap Rank");
        Assert.False(s.ui.rankMessageBox.activeSelf);
        Assert.True(s.ui.restartCanvas.activeSelf);
        Assert.True(s.buttons["Restart"].activeSelf);

        // An empty uid, and later a stopped server, must each end in Mysterious Error. Each box is
        // closed with another tap.
        StartMessageUI.uid = string.Empty;
        Play.Do("tap Rank");
        Assert.True(Play.Until(() => message.text == "Mysterious Error", 250));
        Play.Do("tap Rank");
        StartMessageUI.uid = uid;

        s.rankServer.Stop();
        Play.Do("tap Rank");
        Assert.True(Play.Until(() => message.text == "Mysterious Error", 250));
        Play.Do("tap Rank");
    }

    [Fact]
    public void T19_TheOrbitCameraTurnsWithTheMouseInsideItsPitchAndStopsShort()
    {
        // From the main menu, the camera orbits 12 away from the player.
        Play.Do("tap Mainmenu", "wait 1");
        Vector3 player = s.player.transform.position;
        Assert.Equal(12, (s.view.transform.position - player).magnitude, 3);

        GameObject wall = new GameObject("Wall");
        wall.transform.position = player + new Vector3(0, 0, 6);
        wall.AddComponent<BoxCollider>().size = new Vector3(20, 20, 1);
        Play.Do("wait 1");
        // Example: the wall stands 6 ahead and is 1 thick, so its near face is at 5.5. At the
        // 10-degree pitch, 5.5 / cos 10° ≈ 5.585, and minus 3 that leaves ≈ 2.585.
        Assert.Equal(5.5 / Math.Cos(10 * Math.PI / 180) - 3, (s.view.transform.position - player).magnitude, 3);
        // At 2 ahead, the near face is at 1.5. Then 1.5 / cos 10° - 3 is below zero, and the
        // distance stops at 0.
        wall.transform.position = player + new Vector3(0, 0, 2);
        Play.Do("wait 1");
        Assert.Equal(0, (s.view.transform.position - player).magnitude, 3);
        UnityEngine.Object.Destroy(wall);

        // Moving the mouse -100 pitches up to the 89-degree limit, and then 300 pitches down to
        // the 10-degree one. The height above the player is 12 times the sine of that pitch.
        Play.Do("mouse 0 -100");
        Assert.Equal(12 * Math.Sin(89 * Math.PI / 180), s.view.transform.position.y - player.y, 3);
        Play.Do("mouse 0 300");
        Assert.Equal(12 * Math.Sin(10 * Math.PI / 180), s.view.transform.position.y - player.y, 3);
        // A sideways move of 30 swings the camera more than 10 to the player's right.
        Play.Do("mouse 30 0");
        Assert.True(s.view.transform.position.x - player.x > 10);
    }

    [Fact]
    public void T20_ANewRunRecyclesFromItsFirstSegment()
    {
        // The same check runs on a fresh run, with the collider off so that no hit ends the run
        // before the segment is passed.
        Play.Do("tap Start");
        s.body.GetComponent<BoxCollider>().enabled = false;
        PassedSegmentComesBack();
    }

    [Fact]
    public void T21_NoAdOpensTheStorePageAndExitQuits()
    {
        Play.Printed();
        // NoAd prints the store address it opens. Exit prints the quit line and sets
        // Application.quit.
        Play.Do("tap NoAd", "tap Exit");
        string printed = Play.Printed();
        Assert.Contains("[OpenURL] https://play.google.com/store/apps/details?id=com.alnotor.sprint", printed);
        Assert.Contains("[Quit]", printed);
        Assert.True(Application.quit);
    }
}
