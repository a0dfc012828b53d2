/*
 * Coordinates a level run. Awake spawns or finds the persistent background music and applies the
 * saved mute state; Start loads the saved touch count and level number and fades the camera in.
 * Restart and levelFinish both end in a delayed fade-out that reloads the LivePass scene, and
 * levelFinish first advances and saves the level. Setup specific to levels 1, 12 and 13 is exposed
 * as methods for other objects to call. Static fields carry the level, the touch count and the
 * restarted flag across reloads.
 */
using UnityEngine;

/// <summary>
/// 管理器
/// </summary>
public class GameManager : MonoBehaviour {

	public static GameManager _instance=null;

	public GameObject b;
	public tk2dSprite soImage;
	public AudioSource walkSound;
	public tk2dTextMesh con;
	public GameObject tip;
	public static bool restarted;
	public float conTime;
	public static int levelNum;
	public static int touchNum;

	AudioSource bgm;
	bool ismute;
	int muteState;
	void Awake()
	{
		//实例化音乐
		if (GameObject.Find ("BGM(Clone)") == null) {
			// Only one BGM clone is created. Later loads find it again by its clone name, and
			// Start marks it to survive scene changes.
			Instantiate(b,Vector3.zero,Quaternion.identity);
		}
		bgm = GameObject.Find ("BGM(Clone)").GetComponent<AudioSource> ();
		muteState = PlayerPrefs.GetInt ("13757_muteState");
		// A saved state of 0, which is also what an unset key reads as, unmutes the sound and
		// shows the icon. A state of 1 mutes it and hides the icon.
		if (muteState == 0) {
			bgm.mute = false;
			walkSound.mute=false;
			ismute = false;
			soImage.renderer.enabled=true;
		} 
		if (muteState == 1) {
			bgm.mute = true;
			walkSound.mute=true;
			ismute = true;
			soImage.renderer.enabled=false;
		} 
	}
	void Start()
	{
		touchNum = PlayerPrefs.GetInt ("13757_touchNum");
		_instance = this;
		iTween.CameraFadeAdd();
		iTween.CameraFadeFrom(1, 0.3f);
		levelNum = PlayerPrefs.GetInt ("13757_LevelNum");
		// A stored 0 means no progress has been saved yet, so play starts at level 1.
		if (levelNum == 0) {
			levelNum = 1;
		}

		DontDestroyOnLoad (bgm.gameObject);
	}
	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))//保留数据（手机用）
		{
			PlayerPrefs.SetInt ("13757_touchNum", touchNum);
			Application.Quit();
		}
	}
	/// <summary>
	/// 仅在第一关显示问号图标提示用户重开
	/// </summary>
	public void SetFirst(){
		if (levelNum == 1) {
			tip.SetActive(true);
		} else {
			tip.SetActive(false);
		}
	}
	/// <summary>
	/// 判断是否是十二关，是就不掉板了，改为打不到板不能过
	/// </summary>
	public void SetTwelfth(GameObject obj){
		if (levelNum == 12) {
			GameObject dropDown = GameObject.Find("DropDown");
			dropDown.SetActive(false);
			// On level 12 the drop trigger is switched off and this object's collider is resized
			// to 5 by 0.4 by 1.
			obj.GetComponent<BoxCollider>().size =new Vector3(5,0.4f,1);

		}
	}
	public void SetThirteenth(){
		if (levelNum == 13) {
			GameObject[] arrows=GameObject.FindGameObjectsWithTag("Arrow");
			for (int i = 0; i < arrows.Length; i++) {
				arrows[i].GetComponent<Arrow>().enabled=false;
			}
			// The message appears after twice conTime. For example, with conTime 1 it shows 2
			// seconds later.
			Invoke("WriteNum",2*conTime);
		}
	}
	/// <summary>
	/// 在第十三关，过后会出现碰撞次数
	/// </summary>
	public void WriteNum(){
		if (touchNum > 0) {
			con.text="congratulations\r\nbut you touched\r\n"+touchNum+" spikes";
		} else {
			con.text="congratulations\r\nyou win";
		}
		iTween.MoveTo (con.gameObject,iTween.Hash("y",0,"time",conTime,"easetype","easeOutBack"));
	}
	/// <summary>
	/// 过关调用
	/// </summary>
	public void levelFinish()
	{
		levelNum++;
		PlayerPrefs.SetInt ("13757_LevelNum", levelNum);//保存数据
		Restart ();
	}
	/// <summary>
	/// 死亡后重开
	/// </summary>
	public void Restart()
	{  
		restarted = true;
		// Restart waits 0.5 s, then PassAnim fades to black over 0.5 s, and the fade's completion
		// callback loads the scene. The reload therefore comes about one second after the call.
		Invoke ("PassAnim", 0.5f);
	}
	void PassAnim()
	{
		iTween.CameraFadeTo(iTween.Hash("amount", 1, "time", 0.5f, "oncomplete", "LoadLevel", "oncompletetarget", this.gameObject));
	}

	void LoadLevel()
	{
		Application.LoadLevel ("LivePass");
	}
	/// <summary>
	/// 静音控制
	/// </summary>
	public void MuteControl()
	{
		// Flips between the two saved states and writes the new one, so the next Awake restores
		// it.
		if (ismute) {
			bgm.mute=false;
			walkSound.mute=false;
			ismute=false;
			soImage.renderer.enabled=true;
			PlayerPrefs.SetInt ("13757_muteState",0);
		} else {
			bgm.mute=true;
			walkSound.mute=true;
			ismute=true;
			soImage.renderer.enabled=false;
			PlayerPrefs.SetInt ("13757_muteState", 1);
		}
	}
	
}
