/*
 * Moving platform that ping-pongs between its spawn position and endPos. When the player touches
 * it from high enough above, the player is parented to it and has x frozen so it rides along;
 * touching from below or the side only restores the normal constraints, and leaving unparents the
 * player. The static onMove flag is shared by every platform.
 */
using UnityEngine;

public class MoveBrick : MonoBehaviour {
    public static bool onMove = false;

    public float speed;

    public float getOnPos;

    public Vector3 endPos;

	// Use this for initialization
	void Start () {
        MoveAround();
	}
	
	// Update is called once per frame
	void Update () {

	}
    // 碰撞
    void OnCollisionEnter(Collision item)
    {
        if (item.gameObject.tag == "Player")
        {
            // A hit counts as landing only when the player's centre is more than getOnPos above
            // the platform's; e.g. getOnPos 0.5 with y 2.6 against 2.0 gives 0.6, so the player
            // rides.
            if (item.transform.position.y - transform.position.y > getOnPos)
            {
                GetManOn(item);
            }
            else
            {
                item.rigidbody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ;
            }
        }
    }

    /// <summary>
    /// Rechecking each contact frame lets a player who first touched low get on once high enough.
    /// </summary>
    void OnCollisionStay(Collision item)
    {
        if (item.gameObject.tag == "Player")
        {
            if (item.transform.position.y - transform.position.y > getOnPos)
            {
                GetManOn(item);
            }
        }
    }

    void OnCollisionExit(Collision item)
    {
        if(item.gameObject.tag == "Player")
        {
            item.rigidbody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ;
            // Unparenting keeps the player from being carried after leaving; onMove is cleared
            // whichever platform is left.
            item.gameObject.transform.parent = null;
            onMove = false;
        }
    }
    // 左右移动
    void MoveAround()
    {
        // pingPong swaps between the start position and endPos indefinitely, with duration set by
        // speed.
        iTween.MoveTo(gameObject,iTween.Hash("position",endPos,"speed",speed,"looptype","pingPong","easetype","easeInOutQuad"));
    }
    // 因为移动平台问题，无法直接在站在平台上移动
    void GetManOn(Collision item)
    {
        onMove = true;
        item.gameObject.transform.parent = transform;
        // Freezing x leaves horizontal motion to the parent transform while the player rides.
        item.rigidbody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezePositionX;
    }
}
