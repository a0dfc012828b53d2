using UnityEngine;

public class DownLine : MonoBehaviour {

	/// <summary>
	/// 用来控制如果角色碰到落下线，角色死亡
	/// </summary>
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	

	}
	/// <summary>
	/// 人碰到改线，角色重开
	/// </summary>
	/// <param name="item">Item.</param>
	void OnTriggerEnter(Collider item)
	{
		// Only the Player tag restarts the level; alive is left unchanged.
		if (item.tag == "Player") {
			Debug.Log("Drop");
			GameManager._instance.Restart();
		}
	}

}
