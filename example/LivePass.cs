// The start: does the Unity player's part for the game. Scenes are not written, so Build makes the
// LivePass scene's objects and inspector fields in code; Main plays a short run as a player would.
using System;
using UnityEngine;

public static class LivePass
{
    public static void Build()
    {
        // The player is tagged "Player" and named so, because Main and the tests find it again
        // after every reload. The Man fields are set here as an inspector would set them. The
        // tests expect a jump to leave the Rigidbody's y velocity at 6, which is this jumpForce.
        GameObject player = new GameObject("Player") { tag = "Player" };
        Man man = player.AddComponent<Man>();
        man.rigSpeed = 2;
        man.speed = 2;
        man.jumpForce = 6;
        // deadAn is the player's own ParticleSystem; the tests expect it to be playing once an
        // arrow kills the player.
        man.deadAn = player.AddComponent<ParticleSystem>();
        player.AddComponent<Rigidbody>();
        player.AddComponent<Renderer>();
        player.AddComponent<tk2dSprite>();
        player.AddComponent<tk2dSpriteAnimator>();
        // This collider is what Main and the tests pass to the OnTriggerEnter of EndPos and
        // DropDown to report the player reaching them.
        player.AddComponent<BoxCollider>().size = new Vector3(0.4f, 0.6f, 1);

        GameManager gm = new GameObject("GameManager").AddComponent<GameManager>();
        // Host.Prefab keeps BGM outside the scene. The tests find a single BGM(Clone), the same
        // object across reloads, so the music is instantiated from this prefab once and kept.
        gm.b = Host.Prefab("BGM");
        gm.b.AddComponent<AudioSource>();
        GameObject sound = new GameObject("SoundIcon");
        sound.AddComponent<Renderer>();
        gm.soImage = sound.AddComponent<tk2dSprite>();
        // walkSound is the player's AudioSource. The tests expect it to play while a walk button
        // is held, to stop on release, and to be muted along with the music.
        gm.walkSound = player.AddComponent<AudioSource>();
        gm.con = new GameObject("Con").AddComponent<tk2dTextMesh>();
        // Con starts at y 6; the tests expect it at y 0 once the last level's final message shows.
        gm.con.transform.position = new Vector3(0, 6, 0);
        gm.tip = new GameObject("Tip");
        gm.conTime = 1;

        MangeObj mo = new GameObject("MangeObj").AddComponent<MangeObj>();
        // Prefabs stay outside the scene, so FindGameObjectsWithTag("Arrow") and ("Brick") return
        // only the copies a level places, never these.
        mo.arrow = Host.Prefab("Arrow", "Arrow");
        Arrow arrow = mo.arrow.AddComponent<Arrow>();
        arrow.speed = 4;
        arrow.disX = 1;
        arrow.disY = 1;
        mo.arrow.AddComponent<Rigidbody>();
        mo.arrow.AddComponent<BoxCollider>();
        mo.brick = Host.Prefab("Brick", "Brick");
        mo.brick.AddComponent<tk2dSlicedSprite>();
        mo.brick.AddComponent<BoxCollider>();
        // The moving brick shares the "Brick" tag, so it counts among a level's bricks; level 6
        // has three, and the third is a MoveBrick.
        mo.moveBrick = Host.Prefab("MoveBrick", "Brick");
        MoveBrick moveBrick = mo.moveBrick.AddComponent<MoveBrick>();
        moveBrick.speed = 1;
        // getOnPos 0.3: in the tests, the player 0.2 above the brick is not carried and 0.4 above
        // it is.
        moveBrick.getOnPos = 0.3f;
        // This is 100 sprite units per world unit: 100 x 30 dimensions go with a 1 x 0.3 collider,
        // just as level 6's 400 x 50 brick comes with a 4 x 0.5 collider.
        mo.moveBrick.AddComponent<tk2dSlicedSprite>().dimensions = new Vector2(100, 30);
        mo.moveBrick.AddComponent<BoxCollider>().size = new Vector3(1, 0.3f, 1);
        mo.moveBrick.AddComponent<Rigidbody>();
        mo.startPos = new GameObject("StartPos");
        mo.endPos = new GameObject("EndPos");
        mo.endPos.AddComponent<EndPos>();
        mo.endPos.AddComponent<BoxCollider>();
        mo.player = player;
        new GameObject("DropDown").AddComponent<DownLine>();

        ManControl mc = new GameObject("ManControl").AddComponent<ManControl>();
        // The buttons sit at world positions, and touches are given in the same coordinates, so a
        // touch held at a button's position presses it.
        mc.leftB = Place("LeftB", -5, -4);
        mc.rightB = Place("RightB", -3.5f, -4);
        mc.jumpB = Place("JumpB", 5, -4);

        UIManager ui = new GameObject("UI").AddComponent<UIManager>();
        ui.muteB = new GameObject("MuteB").AddComponent<tk2dUIItem>();
        ui.restart = new GameObject("RestartB").AddComponent<tk2dUIItem>();
        StartScreen title = new GameObject("StartScreen").AddComponent<StartScreen>();
        title.gameStart = new GameObject("GameStartB").AddComponent<tk2dUIItem>();
        title.share = new GameObject("ShareB").AddComponent<tk2dUIItem>();
        title.feedBack = new GameObject("FeedBackB").AddComponent<tk2dUIItem>();
        title.littleman = new GameObject("LittleMan");
        title.time = 1;
        new GameObject("EasySDK").AddComponent<EasySDK>();
    }

    static GameObject Place(string name, float x, float y)
    {
        GameObject g = new GameObject(name);
        g.transform.position = new Vector3(x, y, 0);
        return g;
    }

    static void Main()
    {
        // LoadLevel only marks the scene for loading; the first Host.Frame loads it at its end,
        // and that is when Build runs.
        Host.scenes["LivePass"] = Build;
        Application.LoadLevel("LivePass");
        // 50 frames of 0.02 seconds make one second of game time, which lets the title screen's
        // little man walk before its position is read.
        Host.Frame(50);
        Console.WriteLine("title: little man at x " + GameObject.Find("LittleMan").transform.position.x + ", level " + GameManager.levelNum);
        GameObject.Find("GameStartB").GetComponent<tk2dUIItem>().Click();
        Console.WriteLine("Start clicked, title shown: " + (GameObject.Find("StartScreen") != null));

        GameObject player = GameObject.Find("Player");
        // The player must be reported standing on a brick before it can walk or jump, so the
        // level's first brick is used.
        player.SendMessage("OnCollisionEnter", new Collision(GameObject.FindGameObjectsWithTag("Brick")[0]));
        // A touch stays in Host.touches, so it is held through all 20 frames until it is replaced.
        Host.touches.Add(new Touch { position = GameObject.Find("RightB").transform.position, phase = TouchPhase.Stationary });
        Host.Frame(20);
        Console.WriteLine("right held: clip " + player.GetComponent<tk2dSpriteAnimator>().clip + ", velocity " + player.GetComponent<Rigidbody>().velocity
            + ", walk sound " + player.GetComponent<AudioSource>().isPlaying);
        Host.touches[0] = new Touch { position = Host.touches[0].position, phase = TouchPhase.Ended };
        Host.Frame();
        // Cleared so that no touch is reported in the frames after the release.
        Host.touches.Clear();
        Console.WriteLine("lifted: clip " + player.GetComponent<tk2dSpriteAnimator>().clip + ", sprite " + player.GetComponent<tk2dSprite>().spriteName);

        // Reaching EndPos alive loads the next level after a delay. The loop runs until Find
        // returns another Player. While none is found, the null result compared with the destroyed
        // old player counts as equal, so the wait goes on.
        GameObject.Find("EndPos").SendMessage("OnTriggerEnter", player.GetComponent<BoxCollider>());
        while (GameObject.Find("Player") == player) Host.Frame();
        // The reload happens at a frame's end; one more frame runs the new objects' Start before
        // the scene is printed.
        Host.Frame();
        Console.WriteLine("reloaded on level " + GameManager.levelNum + ":");
        foreach (GameObject a in GameObject.FindGameObjectsWithTag("Arrow"))
            Console.WriteLine("  arrow at " + a.transform.position + " turned " + a.transform.eulerAngles.z);
        foreach (GameObject b in GameObject.FindGameObjectsWithTag("Brick"))
            Console.WriteLine("  " + b.name + " at " + b.transform.position + ", dimensions " + b.GetComponent<tk2dSlicedSprite>().dimensions
                + ", collider " + b.GetComponent<BoxCollider>().size);
        foreach (string name in new[] { "StartPos", "EndPos", "Player" })
            Console.WriteLine("  " + name + " at " + GameObject.Find(name).transform.position);

        // keyDown holds for the next frame only; Escape makes the game save and quit, which sets
        // Host.quit.
        Host.keyDown = KeyCode.Escape;
        Host.Frame();
        Console.WriteLine("Escape: quit " + Host.quit);
    }
}
