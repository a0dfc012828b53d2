/*
 * Title screen that hides itself after a restart, moves littleman back and forth along x and flips
 * it around y every time seconds, so it turns at each end of its path. Start, share and feedback
 * buttons all go through OnClick.
 */
using UnityEngine;

public class StartScreen : MonoBehaviour {
    public tk2dUIItem share;

    public tk2dUIItem feedBack;

    public tk2dUIItem gameStart;

    public GameObject littleman;

    public float time;

	// Use this for initialization
	void Start () {
        if (GameManager.restarted)
        {
            gameObject.SetActive(false);
        }
        iTween.MoveTo(littleman, iTween.Hash("x", 1.5f, "time", time, "looptype", "pingPong", "easetype", "easeInOutQuad"));
        // The repeat interval equals the tween time, so each flip falls at the end of one leg.
        InvokeRepeating("ChangeFace", time, time);
    }
	
	// Update is called once per frame
	void Update () {
	
	}
    void OnEnable()
    {
        // Handlers are added in OnEnable and removed in OnDisable, so once GameStart deactivates
        // the screen its buttons no longer call OnClick.
        gameStart.OnClickUIItem += OnClick;
        share.OnClickUIItem += OnClick;
        feedBack.OnClickUIItem += OnClick;
    }

    void OnDisable()
    {
        gameStart.OnClickUIItem -= OnClick;
        share.OnClickUIItem -= OnClick;
        feedBack.OnClickUIItem -= OnClick;
    }
    // 反转脸
    void ChangeFace()
    {
        // Adding 180 to the current y angle makes each call turn the figure to face the other way.
        iTween.RotateTo(littleman, iTween.Hash("y", littleman.transform.eulerAngles.y + 180f, "time", 0.1f));
    }
    void OnClick(tk2dUIItem item)
    {
        if (item == gameStart)
        {
            GameStart();
        }

        if (item == share)
        {
            Share();
        }

        if (item == feedBack)
        {
            FeedBack();
        }
    }

    void GameStart()
    {
        gameObject.SetActive(false);
    }

    void Share()
    {
        EasySDK.CallShare("我正在玩超级虐心的勇者大冒险，快来和我一起玩吧！");
    }

    void FeedBack()
    {
        EasySDK.CallFeedBack();
    }
}
