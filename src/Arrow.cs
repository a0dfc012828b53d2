/*
 * Turns a placed arrow into a hazard. With z rotation 0 it is made kinematic and stays fixed;
 * otherwise FixedUpdate calls Shoot on each physics step to launch it along one axis once the
 * player enters a window around it. Touching the Player freezes and kills the man, counts and
 * saves a touch, and asks GameManager to restart. Fired arrows destroy themselves on any hit.
 */
using UnityEngine;

public class Arrow : MonoBehaviour {
	public int speed;
	GameObject man;
	int ro;//记录旋转度
	public float disX, disY;//箭和人的距离
	float minX, minY;
	float x,y;//箭和人的距离

	void Start () {

		man = GameObject.Find ("Player");
		minX = -1 * disX;
		minY = -1 * disY;
		ro = Mathf.RoundToInt(transform.eulerAngles.z);
		if (transform.eulerAngles.z == 0) {//初始箭不动
			rigidbody.isKinematic = true;
		}
	}
	void Update () 
	{
			

	} 
	void FixedUpdate()
	{
		Shoot ();
	}
	/// <summary>
	/// 有两种情况，一是直接打到人，而是打到墙上后打到人
	/// </summary>
	/// <param name="item">Item.</param>
	void OnCollisionEnter(Collision item)
	{
		if (item.gameObject.tag == "Player") {
			Man.walkAble=false;
			Man._instance.KillMan();
			Man._instance.DeadAnim();//人停住不动
			ManDead ();//角色死亡
			GameManager.touchNum++;
			PlayerPrefs.SetInt("13757_touchNum",GameManager.touchNum);
		}
		if (transform.eulerAngles.z != 0) {//如果是射出去的箭，碰到东西后消失
			Destroy (gameObject);
		}

	}
	/// <summary>
	/// 让箭射向你，角色到了此范围后射箭
	/// </summary>
	void Shoot()
	{
		x = this.transform.position.x - man.transform.position.x;
		y = this.transform.position.y - man.transform.position.y;

		// Example: with ro 90, disY 2, and the arrow 1 above and 3 to the right of the player, y
		// is 1 and x is 3, so the arrow moves left at half speed.
		if (ro == 90 && minY < y && y < disY && x > 0) {
			rigidbody.velocity=new Vector3(-0.5f*speed,0,0);
		}
		if(ro == 180 && minX < x && x < disX && y > 0){
			rigidbody.velocity=new Vector3(0,-1*speed,0);
		}
		if(ro == 270 && minY < y && y < disY && x < 0){
			rigidbody.velocity=new Vector3(0.5f*speed,0,0);
		}


	}
	void ManDead()
	{
		GameManager._instance.Restart ();//死亡后重开
	}
	 

}
