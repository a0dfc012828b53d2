using UnityEngine;

public class EndPos : MonoBehaviour {

	/// <summary>
	/// 人碰到后过关
	/// </summary>
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void OnTriggerEnter(Collider item)
	{
		// The alive check stops a player hit by an arrow from finishing the level.
		if (item.tag == "Player" && Man._instance.alive) {
			Man.walkAble=false;
			GameManager._instance.levelFinish ();


		}


	}


}
