/*
 * Drives the scene that LivePass.Build makes through whole frames, acting only as the host would:
 * touches at button positions, UI clicks, the Escape key and reported contacts. Each test then
 * checks what the game's objects, PlayerPrefs and recorded Java calls show. Play.Level gives every
 * test a fresh start: it empties the host, resets the game's static flags, stores the level number
 * the game reads, and loads the scene. The host, PlayerPrefs and the game keep their state in
 * statics, so the tests share it and must run one at a time.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the LivePass scene as the start builds it; the host's part is touches, clicks, keys and contacts
static class Play
{
    public static GameObject player;

    public static void Level(int n, bool restarted = true)
    {
        Host.Reset();
        // This flag is static, so a value left by an earlier test would survive Host.Reset.
        MoveBrick.onMove = false;
        // Also static. With false the title screen stays up, as in the first test; with true it is
        // gone at once.
        GameManager.restarted = restarted;
        PlayerPrefs.SetInt("13757_LevelNum", n);
        Host.scenes["LivePass"] = LivePass.Build;
        Application.LoadLevel("LivePass");
        // The first frame loads the scene at its end; the second runs Start on every new
        // behaviour.
        Host.Frame(2);
        player = GameObject.Find("Player");
    }

    /// <summary>
    /// Replaces every touch with one at the button's position shifted by dx and dy, then plays one
    /// frame with it.
    /// </summary>
    public static void Touch(string button, TouchPhase phase, float dx = 0, float dy = 0)
    {
        Vector3 p = GameObject.Find(button).transform.position;
        Host.touches.Clear();
        Host.touches.Add(new Touch { position = new Vector2(p.x + dx, p.y + dy), phase = phase });
        Host.Frame();
    }

    // The host reports a contact of the player with obj, as seen by both
    public static void Hit(GameObject obj, string message = "OnCollisionEnter")
    {
        player.SendMessage(message, new Collision(obj));
        obj.SendMessage(message, new Collision(player));
    }

    /// <summary>
    /// Moves the level's first brick so that a reported contact puts the player on it.
    /// </summary>
    public static GameObject Brick(float x, float y)
    {
        GameObject brick = GameObject.FindGameObjectsWithTag("Brick")[0];
        brick.transform.position = new Vector3(x, y, 0);
        return brick;
    }

    /// <summary>
    /// Waits up to 200 frames, four seconds of game time. Find gives null while no Player exists,
    /// and null equals the destroyed old player, so the loop only ends on a new Player. One more
    /// frame then runs the new scene's Start.
    /// </summary>
    public static void UntilReload()
    {
        GameObject old = player;
        for (int i = 0; i < 200 && GameObject.Find("Player") == old; i++) Host.Frame();
        Assert.NotSame(old, GameObject.Find("Player"));
        Host.Frame();
        player = GameObject.Find("Player");
    }

    /// <summary>
    /// Returns the latest recorded Java call of that method, or null if there is none.
    /// </summary>
    public static JavaCall Call(string method)
    {
        return AndroidJavaObject.calls.LastOrDefault(c => c.method == method);
    }

    public static T Get<T>(string name) where T : class
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    public static Rigidbody Body { get { return player.GetComponent<Rigidbody>(); } }
    public static string Clip { get { return player.GetComponent<tk2dSpriteAnimator>().clip; } }
}

public class GameTests
{
    [Fact]
    public void TitleWalksTurnsSharesAndStarts()
    {
        // 51 frames after the start, the little man has walked to x near 1.5. He turns to 180
        // degrees within 10 more frames and is back near x 0 after 40 more.
        Play.Level(1, restarted: false);
        Transform man = GameObject.Find("LittleMan").transform;
        Host.Frame(51);
        Assert.InRange(man.position.x, 1.45f, 1.5f);
        Host.Frame(10);
        Assert.Equal(180, man.eulerAngles.y, 1);
        Host.Frame(40);
        Assert.InRange(man.position.x, 0, 0.05f);

        Play.Get<tk2dUIItem>("ShareB").Click();
        Assert.Equal(new object[] { "我正在玩超级虐心的勇者大冒险，快来和我一起玩吧！", "" }, Play.Call("openShare").args);
        Play.Get<tk2dUIItem>("FeedBackB").Click();
        Assert.NotNull(Play.Call("ShowFeedback"));
        Play.Get<tk2dUIItem>("GameStartB").Click();
        Assert.Null(GameObject.Find("StartScreen"));

        // A restarted level skips the title, so its share button records no call.
        Play.Level(1, restarted: true);
        Assert.Null(GameObject.Find("StartScreen"));
        Play.Get<tk2dUIItem>("ShareB").Click();
        Assert.Null(Play.Call("openShare"));
    }

    [Fact]
    public void LevelDataBecomesTheScene()
    {
        // Level 6 has two arrows turned 180 and 270 degrees and three bricks, and the player is
        // set on StartPos. The second brick's 400 x 50 sprite and 4 x 0.5 collider keep the 100 to
        // 1 ratio of the MoveBrick prefab in Build.
        Play.Level(6);
        GameObject[] arrows = GameObject.FindGameObjectsWithTag("Arrow");
        Assert.Equal(new float[] { 180, 270 }, arrows.Select(a => a.transform.eulerAngles.z));
        Assert.Equal(new Vector3(1, 1.5f, 0), arrows[0].transform.position);
        GameObject[] bricks = GameObject.FindGameObjectsWithTag("Brick");
        Assert.Equal(3, bricks.Length);
        Assert.Equal(new Vector3(3, -2, 0), bricks[1].transform.position);
        Assert.Equal(new Vector2(400, 50), bricks[1].GetComponent<tk2dSlicedSprite>().dimensions);
        Assert.Equal(new Vector3(4, 0.5f, 1), bricks[1].GetComponent<BoxCollider>().size);
        Assert.Equal(new Vector3(0.5f, -1, 0), bricks[2].GetComponent<MoveBrick>().endPos);
        Assert.Equal(new Vector3(-4, -1.5f, 0), GameObject.Find("StartPos").transform.position);
        Assert.Equal(new Vector3(4, -1.5f, 0), GameObject.Find("EndPos").transform.position);
        Assert.Equal(new Vector3(-4, -1.5f, 0), Play.player.transform.position);
    }

    [Fact]
    public void GameManagerRulesForLevels1To13()
    {
        // Tip shows only on level 1. From level 2, DropDown exists and EndPos keeps its 1 x 1
        // collider. Level 12 drops DropDown and widens EndPos to 5 x 0.4, and on level 13 every
        // arrow is disabled.
        Play.Level(1);
        Assert.True(GameObject.Find("Tip").activeSelf);
        Play.Level(2);
        Assert.Null(GameObject.Find("Tip"));
        Assert.NotNull(GameObject.Find("DropDown"));
        Assert.Equal(new Vector3(1, 1, 1), Play.Get<BoxCollider>("EndPos").size);
        Assert.True(GameObject.FindGameObjectsWithTag("Arrow")[0].GetComponent<Arrow>().enabled);
        Play.Level(12);
        Assert.Null(GameObject.Find("DropDown"));
        Assert.Equal(new Vector3(5, 0.4f, 1), Play.Get<BoxCollider>("EndPos").size);
        Play.Level(13);
        Assert.All(GameObject.FindGameObjectsWithTag("Arrow"), a => Assert.False(a.GetComponent<Arrow>().enabled));
    }

    [Fact]
    public void TouchesWalkJumpAndStop()
    {
        Play.Level(1);
        // The player is first reported on a brick so that it can walk; the y velocity of 6 after a
        // jump is Build's jumpForce.
        Play.Hit(Play.Brick(-3, -2));
        Play.Touch("RightB", TouchPhase.Stationary);
        Assert.Equal("WR", Play.Clip);
        Assert.True(Play.Body.velocity.x > 0);
        Assert.True(Play.player.GetComponent<AudioSource>().isPlaying);
        Play.Touch("RightB", TouchPhase.Ended);
        Assert.Null(Play.Clip);
        Assert.Equal("c", Play.player.GetComponent<tk2dSprite>().spriteName);
        Assert.False(Play.player.GetComponent<AudioSource>().isPlaying);
        Play.Touch("LeftB", TouchPhase.Stationary);
        Assert.Equal("WL", Play.Clip);
        Play.Touch("JumpB", TouchPhase.Stationary);
        Assert.Equal(6, Play.Body.velocity.y);

        // Two touches held in the same frame, right and jump, both take effect: the walk clip
        // plays and the jump is given.
        Play.Hit(Play.Brick(-3, -2));
        Play.Touch("RightB", TouchPhase.Stationary);
        Host.touches.Add(new Touch { position = GameObject.Find("JumpB").transform.position, phase = TouchPhase.Stationary });
        Host.Frame();
        Assert.Equal("WR", Play.Clip);
        Assert.Equal(6, Play.Body.velocity.y);
    }

    [Fact]
    public void ButtonBoxesAndTheirOrder()
    {
        Play.Level(1);
        Play.Hit(Play.Brick(-3, -2));
        // A Began touch does nothing. A touch 0.58 to the right of LeftB falls outside its box,
        // while one 0.56 right and 0.48 up falls inside.
        Play.Touch("LeftB", TouchPhase.Began);
        Assert.Null(Play.Clip);
        Play.Touch("LeftB", TouchPhase.Stationary, 0.58f);
        Assert.Null(Play.Clip);
        Play.Touch("LeftB", TouchPhase.Stationary, 0.56f, 0.48f);
        Assert.Equal("WL", Play.Clip);
        // With RightB placed on LeftB, the ended touch falls in both boxes, and the sprite ends as
        // wr.
        GameObject.Find("RightB").transform.position = GameObject.Find("LeftB").transform.position;
        Play.Touch("LeftB", TouchPhase.Ended);
        Assert.Equal("wr", Play.player.GetComponent<tk2dSprite>().spriteName);
        // A touch 0.5 to the side of JumpB gives no jump, while one 0.56 above it does.
        Play.Touch("JumpB", TouchPhase.Stationary, 0.5f);
        Assert.Equal(0, Play.Body.velocity.y);
        Play.Touch("JumpB", TouchPhase.Stationary, 0, 0.56f);
        Assert.Equal(6, Play.Body.velocity.y);
    }

    [Fact]
    public void BrickSidesBlockAndJumpsOnlyFromTop()
    {
        Play.Level(1);
        // With a brick at y -1.5, walking right into it and jumping are blocked, while walking
        // left works. Once the contact ends, walking right works again, and standing on a brick at
        // (-4, -2) lets the jump through.
        GameObject brick = Play.Brick(0, -1.5f);
        Play.Hit(brick);
        Man._instance.WalkRight();
        Assert.Null(Play.Clip);
        Man._instance.Jump();
        Assert.Equal(0, Play.Body.velocity.y);
        Man._instance.WalkLeft();
        Assert.Equal("WL", Play.Clip);
        Play.Hit(brick, "OnCollisionExit");
        Man._instance.WalkRight();
        Assert.Equal("WR", Play.Clip);
        Play.Hit(Play.Brick(-4, -2));
        Man._instance.Jump();
        Assert.Equal(6, Play.Body.velocity.y);
    }

    [Fact]
    public void ArrowHitKillsCountsAndRestarts()
    {
        Play.Level(2);
        GameObject arrow = GameObject.FindGameObjectsWithTag("Arrow")[0];
        // With the player at the origin, the level 2 arrow is flying left at 2 units a second
        // after one frame.
        Play.player.transform.position = new Vector3(0, 0, 0);
        Host.Frame();
        Assert.Equal(new Vector3(-2, 0, 0), arrow.GetComponent<Rigidbody>().velocity);
        // One hit kills: the player is hidden, its particles play and a spike count of 1 is saved.
        // The next frame clears all arrows, and the same level reloads.
        Play.Hit(arrow);
        Assert.False(Man._instance.alive);
        Assert.False(Play.player.GetComponent<Renderer>().enabled);
        Assert.True(Man._instance.deadAn.isPlaying);
        Assert.Equal(1, PlayerPrefs.GetInt("13757_touchNum"));
        Host.Frame();
        Assert.Empty(GameObject.FindGameObjectsWithTag("Arrow"));
        Play.UntilReload();
        Assert.Equal(2, GameManager.levelNum);
        Assert.True(Man._instance.alive);
    }

    [Fact]
    public void ArrowRangeForEachRotation()
    {
        Play.Level(1);
        Play.player.transform.position = Vector3.zero;
        GameObject prefab = ((MangeObj)Object.FindObjectOfType(typeof(MangeObj))).arrow;
        // Each row holds an arrow's z rotation, then its x and y relative to the player at the
        // origin. shot holds the velocity expected for the same row, zero where the arrow stays
        // still.
        float[,] cases = { { 0, 0, 0.5f }, { 90, 2, 0.5f }, { 90, -2, 0 }, { 90, 2, 1.5f }, { 180, 0.5f, 2 }, { 180, 1.5f, 2 },
            { 180, 0.5f, -2 }, { 270, -2, 0.5f }, { 270, 2, 0 }, { 89.99999f, 2, 0.5f } };
        Vector3[] shot = { Vector3.zero, new Vector3(-2, 0, 0), Vector3.zero, Vector3.zero, new Vector3(0, -4, 0), Vector3.zero,
            Vector3.zero, new Vector3(2, 0, 0), Vector3.zero, new Vector3(-2, 0, 0) };
        GameObject[] arrows = new GameObject[shot.Length];
        for (int i = 0; i < shot.Length; i++)
        {
            arrows[i] = (GameObject)Object.Instantiate(prefab, new Vector3(cases[i, 1], cases[i, 2], 0), Quaternion.identity);
            arrows[i].transform.eulerAngles = new Vector3(0, 0, cases[i, 0]);
        }
        Host.Frame(2);
        for (int i = 0; i < shot.Length; i++)
            Assert.Equal(shot[i], arrows[i].GetComponent<Rigidbody>().velocity);
        // An arrow turned 0 degrees does not shoot, and its Rigidbody is made kinematic.
        Assert.True(arrows[0].GetComponent<Rigidbody>().isKinematic);
    }

    [Fact]
    public void DropLineRestartsTheLevel()
    {
        Play.Level(4);
        // The drop line's trigger reloads the same level rather than the next one.
        GameObject.Find("DropDown").SendMessage("OnTriggerEnter", Play.player.GetComponent<BoxCollider>());
        Play.UntilReload();
        Assert.Equal(4, GameManager.levelNum);
    }

    [Fact]
    public void LiveLevelEndSavesAndLoadsTheNextLevel()
    {
        Play.Level(2);
        // A dead player reaching EndPos changes nothing for 60 frames. An alive one saves the next
        // level number, 3, at once, and that level loads after the wait.
        Man._instance.alive = false;
        GameObject.Find("EndPos").SendMessage("OnTriggerEnter", Play.player.GetComponent<BoxCollider>());
        Host.Frame(60);
        Assert.Equal(2, GameManager.levelNum);
        Man._instance.alive = true;
        GameObject.Find("EndPos").SendMessage("OnTriggerEnter", Play.player.GetComponent<BoxCollider>());
        Assert.Equal(3, PlayerPrefs.GetInt("13757_LevelNum"));
        Play.UntilReload();
        Assert.Equal(3, GameManager.levelNum);
    }

    [Fact]
    public void MovingBrickPingPongsAndCarriesThePlayer()
    {
        Play.Level(3);
        GameObject brick = ((MoveBrick)Object.FindObjectOfType(typeof(MoveBrick))).gameObject;
        // 72 frames bring the brick to x 0.5, and 71 more bring it back to -0.5, the two ends of
        // its ping-pong.
        Host.Frame(72);
        Assert.Equal(0.5f, brick.transform.position.x, 2);
        Host.Frame(71);
        Assert.Equal(-0.5f, brick.transform.position.x, 2);

        // At 0.2 above the brick, below getOnPos 0.3, the player is not carried and only rotation
        // and z are frozen. At 0.4 above, it rides: onMove is set, x is frozen, and after 30
        // frames the player's x matches the brick's.
        Play.player.transform.position = brick.transform.position + new Vector3(0, 0.2f, 0);
        Play.Hit(brick);
        Assert.Null(Play.player.transform.parent);
        Assert.Equal(RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ, Play.Body.constraints);
        Play.player.transform.position = brick.transform.position + new Vector3(0, 0.4f, 0);
        Play.Hit(brick);
        Assert.True(MoveBrick.onMove);
        Assert.True((Play.Body.constraints & RigidbodyConstraints.FreezePositionX) != 0);
        Host.Frame(30);
        Assert.Equal(brick.transform.position.x, Play.player.transform.position.x, 3);
        // Leaving the brick unparents the player and clears onMove.
        Play.Hit(brick, "OnCollisionExit");
        Assert.Null(Play.player.transform.parent);
        Assert.False(MoveBrick.onMove);
    }

    [Fact]
    public void MuteTogglesAndIsRestored()
    {
        Play.Level(1);
        // Muting silences the music clone and the walk sound and hides SoundIcon. The state
        // survives a reload, and a second click undoes it and saves muteState 0.
        Play.Get<tk2dUIItem>("MuteB").Click();
        Assert.True(Play.Get<AudioSource>("BGM(Clone)").mute);
        Assert.True(Play.player.GetComponent<AudioSource>().mute);
        Assert.False(Play.Get<Renderer>("SoundIcon").enabled);
        Application.LoadLevel("LivePass");
        Host.Frame(2);
        Assert.True(GameObject.Find("Player").GetComponent<AudioSource>().mute);
        Assert.False(Play.Get<Renderer>("SoundIcon").enabled);
        Play.Get<tk2dUIItem>("MuteB").Click();
        Assert.False(Play.Get<AudioSource>("BGM(Clone)").mute);
        Assert.True(Play.Get<Renderer>("SoundIcon").enabled);
        Assert.Equal(0, PlayerPrefs.GetInt("13757_muteState"));
    }

    [Fact]
    public void RestartAllFadesAndReloadsLevel1()
    {
        Play.Level(5);
        // RestartB zeroes the saved level and spike count at once. After 10 frames the screen is
        // partly faded, and the reload starts on level 1 with no spikes counted.
        PlayerPrefs.SetInt("13757_touchNum", 3);
        Host.Frame(20);
        Play.Get<tk2dUIItem>("RestartB").Click();
        Assert.Equal(0, PlayerPrefs.GetInt("13757_LevelNum"));
        Assert.Equal(0, PlayerPrefs.GetInt("13757_touchNum"));
        Host.Frame(10);
        Assert.InRange(iTween.cameraFade, 0.2f, 0.9f);
        Play.UntilReload();
        Assert.Equal(1, GameManager.levelNum);
        Assert.Equal(0, GameManager.touchNum);
    }

    [Fact]
    public void BackKeySavesAndQuits()
    {
        Play.Level(1);
        // Escape saves the static touchNum, quits, and records the Java kill call.
        GameManager.touchNum = 4;
        Host.keyDown = KeyCode.Escape;
        Host.Frame();
        Assert.Equal(4, PlayerPrefs.GetInt("13757_touchNum"));
        Assert.True(Host.quit);
        Assert.NotNull(Play.Call("onKillProcess"));
    }

    [Fact]
    public void FinalMessageCountsSpikesOrWins()
    {
        Play.Level(13);
        tk2dTextMesh con = Play.Get<tk2dTextMesh>("Con");
        // On level 13 the final message is still empty after 95 frames and shows the win after
        // 155. With 2 spikes saved, the message counts them 106 frames into the reloaded level.
        Host.Frame(95);
        Assert.Null(con.text);
        Host.Frame(60);
        Assert.Equal("congratulations\r\nyou win", con.text);
        Assert.Equal(0, con.transform.position.y, 3);
        PlayerPrefs.SetInt("13757_touchNum", 2);
        Application.LoadLevel("LivePass");
        Host.Frame(106);
        Assert.Equal("congratulations\r\nbut you touched\r\n2 spikes", Play.Get<tk2dTextMesh>("Con").text);
    }

    [Fact]
    public void MusicIsMadeOnceAndSurvivesReloads()
    {
        Play.Level(1);
        // After a reload, the music object is the same one, and there is only one.
        GameObject bgm = GameObject.Find("BGM(Clone)");
        Application.LoadLevel("LivePass");
        Host.Frame(2);
        Assert.Same(bgm, GameObject.Find("BGM(Clone)"));
        Assert.Single(GameObject.FindGameObjectsWithTag("Untagged"), g => g.name == "BGM(Clone)");
    }

    [Fact]
    public void RecorderWritesTheSceneIntoLevel13()
    {
        Play.Level(1);
        // After the recorder runs for one frame on level 1, level 13 loads with one arrow at 0
        // degrees, three bricks, and EndPos at (4, -1.5).
        new GameObject("Recorder").AddComponent<SetNum>();
        Host.Frame();
        PlayerPrefs.SetInt("13757_LevelNum", 13);
        Application.LoadLevel("LivePass");
        Host.Frame(2);
        Assert.Equal(13, GameManager.levelNum);
        Assert.Equal(new float[] { 0 }, GameObject.FindGameObjectsWithTag("Arrow").Select(a => a.transform.eulerAngles.z));
        Assert.Equal(3, GameObject.FindGameObjectsWithTag("Brick").Length);
        Assert.Equal(new Vector3(4, -1.5f, 0), GameObject.Find("EndPos").transform.position);
    }
}
