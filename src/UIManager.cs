/*
 * Handles the mute and restart buttons; restart zeroes two saved PlayerPrefs values, fades the
 * camera to full over 0.5 seconds, and reloads the LivePass scene when the fade finishes.
 */
using UnityEngine;

public class UIManager : MonoBehaviour {

    public tk2dUIItem muteB;

    public tk2dUIItem restart;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnEnable()
    {
        muteB.OnClickUIItem += OnClick;
        restart.OnClickUIItem += OnClick;
    }

    void OnDisable()
    {
        muteB.OnClickUIItem -= OnClick;
        restart.OnClickUIItem -= OnClick;
    }

    void OnClick(tk2dUIItem item)
    { 
        if(item == muteB)
        {
            GameManager._instance.MuteControl();
        }

        if(item == restart)
        {
            PlayerPrefs.SetInt("13757_LevelNum", 0);
            PlayerPrefs.SetInt("13757_touchNum", 0);
            // iTween calls Reload by name on this gameObject when the fade completes, so the name
            // must match that method.
            iTween.CameraFadeTo(iTween.Hash("amount", 1f, "time", 0.5f, "oncomplete", "Reload", "oncompletetarget", gameObject));
        }
    }

    void Reload()
    {
        Application.LoadLevel("LivePass");
    }
}
