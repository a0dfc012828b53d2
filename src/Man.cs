/*
 * Drives the player body. Collisions with Brick objects decide whether it stands on top of a
 * platform (touchPlatform) and whether side contact blocks walking left or right. Walk, stop and
 * jump methods are called from outside; they act through the rigidbody, or by direct translation
 * while MoveBrick.onMove is set. KillMan and DeadAnim hide the sprite, play the death particles
 * and disable this component. The static walkAble flag lets hazards and the goal freeze movement.
 */
using UnityEngine;

public class Man : MonoBehaviour {
	public static bool walkAble = true;//角色是否可以移动
	public ParticleSystem deadAn;
	public bool alive;
	public static Man _instance;
	public float rigSpeed;
	public float speed;
	public float jumpForce;
	public float jumpDis;
	tk2dSpriteAnimator manAnimator;
	tk2dSprite manSprite;
	bool leftAble = true;
	bool rightAble = true;
	bool onFloor;
	bool touchPlatform;
	float x;
	float y;
	float onY;
	
	void Start () 
	{
		// walkAble is static and keeps its value across reloads, so each new player resets it to
		// true.
		walkAble = true;
		_instance = this;
		rigidbody.useGravity = true;
		manSprite = this.gameObject.GetComponent<tk2dSprite> ();
		manAnimator = this.gameObject.GetComponent<tk2dSpriteAnimator> ();
		alive = true;
	}
	
	void Update () 
	{

	}
	
	void OnCollisionEnter(Collision col)
	{
		if (col.gameObject.tag == "Brick") {
			GetPos(col.gameObject);
			ManControl.jumping =false;
			if(EnableJump(col.gameObject)){
					touchPlatform=true;
			}
			// First contact with a brick zeroes all velocity, including any remaining horizontal
			// speed.
			rigidbody.velocity = Vector3.zero;
		}

	}
	void OnCollisionStay(Collision col)
	{
		if (col.gameObject.tag == "Brick") {
			GetPos(col.gameObject);
			if(EnableJump(col.gameObject)){
				touchPlatform=true;
			}
		}
	}
	void OnCollisionExit(Collision col)
	{
		if (col.gameObject.tag == "Brick") {
			touchPlatform=false;
			// Leaving a brick clears both blocks, so a side block lasts only while the man touches
			// a brick.
			leftAble=rightAble=true;
		}
	}
	/// <summary>
	/// 角色死亡
	/// </summary>
	public void KillMan()
	{
		this.renderer.enabled = false;
		alive = false;
	}
	/// <summary>
	/// 角色死亡效果
	/// </summary>
	public void DeadAnim()
	{
		deadAn.Play ();
		this.enabled = false;
	}
	/// <summary>
	/// jump和StopJump是通过碰撞事件来改变touchPlatform的值来使其是否可以跳跃，decidemove是决定角色是否可以左右移动
	/// </summary>
	public void Jump()
	{
		if (alive && touchPlatform && walkAble) 
		{
			Debug.Log ("jump");
			rigidbody.velocity =new Vector3(rigidbody.velocity.x,jumpForce,0);
			touchPlatform =false;
		}
	}
	public void StopJump()
	{
		if (rigidbody.velocity.y >= 0) {
			// Only while rising or level, one impulse opposes all of the vertical velocity and
			// half of the horizontal. At mass 1, a velocity of (4, 6) would become (2, 0).
			rigidbody.AddForce (-0.5f * rigidbody.velocity.x , -1 * rigidbody.velocity.y, 0, ForceMode.Impulse);
		}
	}

	public void WalkRight()
	{
		if (rightAble && walkAble) {
			if(MoveBrick.onMove){
				transform.Translate(speed*Time.deltaTime,0,0);
			}
			else if (rigidbody.velocity.x <= rigSpeed) {
				rigidbody.AddForce (1, 0, 0, ForceMode.Impulse);
			} else {
				rigidbody.velocity = new Vector3(rigSpeed,rigidbody.velocity.y,0);
			}
			manAnimator.Play("WR");
			if(!audio.isPlaying&& touchPlatform){
				audio.Play();
			}
		}
	}
	public void WalkLeft()
	{
		if (leftAble && walkAble) {
			if(MoveBrick.onMove){
				transform.Translate(-1*speed*Time.deltaTime,0,0);
			}
			else if (rigidbody.velocity.x >= -1 * rigSpeed) {
				rigidbody.AddForce (-1, 0, 0, ForceMode.Impulse);
			} else {
				rigidbody.velocity = new Vector3(-1*rigSpeed,rigidbody.velocity.y,0);
			}
			manAnimator.Play("WL");
			if(!audio.isPlaying&& touchPlatform){
				audio.Play();
			}

		}
	}
	public void StopLeft()
	{
		if (MoveBrick.onMove) {
			// On a moving brick the man is tweened 0.03 units further to the left instead of being
			// slowed by forces.
			iTween.MoveTo(this.gameObject,iTween.Hash("x",transform.position.x-0.03f,"speed",speed,"easetype","easeOutQuad"));
		} else if (rigidbody.velocity.x<0&&leftAble) {
			rigidbody.AddForce (1, 0, 0, ForceMode.Impulse);
		} else {
			rigidbody.velocity = new Vector3(0,rigidbody.velocity.y,0);
		}
		manAnimator.Stop ();
		manSprite.SetSprite("wr");
		audio.Stop();
	}
	public void StopRight()
	{
		if (MoveBrick.onMove) {
			iTween.MoveTo(this.gameObject,iTween.Hash("x",transform.position.x+0.03f,"speed",speed,"easetype","easeOutQuad"));
		} else if (rigidbody.velocity.x>0&&rightAble) {
			rigidbody.AddForce (-1, 0, 0, ForceMode.Impulse);
		} else {
			rigidbody.velocity = new Vector3(0,rigidbody.velocity.y,0);
		}
		manAnimator.Stop ();
		manSprite.SetSprite("c");
		audio.Stop();
	}
	/// <summary>
	/// 接收部分碰撞数据，控制角色是否可以在左右移动
	/// </summary>
	void GetPos(GameObject obj)
	{
		x = transform.position.x - obj.transform.position.x;
		y = transform.position.y - obj.transform.position.y;
		// onY is half a percent of the brick sprite's height. A height of 100 gives 0.5, so a
		// contact where the man's centre is less than 0.5 above the brick's centre counts as a
		// side hit and blocks walking toward the brick.
		onY = 0.005f * obj.GetComponent<tk2dSlicedSprite> ().dimensions.y;
		if (y< onY) {//当角色与板的距离小于onY的时候左右不能动
			if (x < 0) {
				rightAble = false;
			}
			if (x > 0) {
				leftAble = false;
			}
		} 
	}
	/// <summary>
	/// 控制角色只可以跳到板上，不可以从板子的另一边上去
	/// </summary>
	bool EnableJump(GameObject obj)
	{  
		// Only contact from above counts: the man's centre must be more than half the collider
		// height above the brick's centre. From below or from the side, jumping stays disabled.
		jumpDis = 0.5f * obj.GetComponent<BoxCollider>().size.y;
		if (transform.position.y - obj.transform.position.y > jumpDis) {
			return true;
		}
		else
		{
			return false;
		}
	}
}
