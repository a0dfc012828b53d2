/*
 * Turns touches on three on-screen buttons into calls on Man._instance: each frame, up to two
 * touches are converted to world space and hit-tested against rectangles centred on the left,
 * right and jump button objects. A finger held still keeps walking or jumping, and a finger lifted
 * calls the matching stop method. The static jumping flag limits a single-touch jump to one call
 * while the finger stays down.
 */
using UnityEngine;

public class ManControl : MonoBehaviour {
    /// <summary>
    /// Static, so it is shared by every ManControl; it is set only by a single-touch jump here, and
    /// Start clears it.
    /// </summary>
    public static bool jumping;

    public GameObject leftB;

    public GameObject rightB;

    public GameObject jumpB;

    /// <summary>
    /// These bounds are recomputed on every GetButton call from the buttons' current positions, so
    /// buttons that move are still hit correctly.
    /// </summary>
    private float leftx1, leftx2, lefty1, lefty2;

    private float rightx1, rightx2, righty1, righty2;

    private float jumpx1, jumpx2, jumpy1, jumpy2;

    private Vector3 touchPos1,touchPos2;

    private int touchCount;

	// Use this for initialization
	void Start () {
        jumping = false;
	}
	
	// Update is called once per frame
	void Update () {
        GetTouch();
	}
    // 获得触碰项对应的位置
    int GetButton(Vector3 pos)
    {
        // Left and right boxes reach 0.57 units each side in x and 0.49 in y, while the jump box
        // uses the swapped sizes; e.g. left button at (-3,-2) and touch at (-2.5,-1.6):
        // -3.57<-2.5<-2.43 and -2.49<-1.6<-1.51, so 0 is returned.
        leftx1 = leftB.transform.position.x - 0.57f;
        leftx2 = leftB.transform.position.x + 0.57f;
        lefty1 = leftB.transform.position.y - 0.49f;
        lefty2 = leftB.transform.position.y + 0.49f;

        rightx1 = rightB.transform.position.x - 0.57f;
        rightx2 = rightB.transform.position.x + 0.57f;
        righty1 = rightB.transform.position.y - 0.49f;
        righty2 = rightB.transform.position.y + 0.49f;

        jumpx1 = jumpB.transform.position.x - 0.49f;
        jumpx2 = jumpB.transform.position.x + 0.49f;
        jumpy1 = jumpB.transform.position.y - 0.57f;
        jumpy2 = jumpB.transform.position.y + 0.57f;

        // Comparisons are strict, so a point exactly on an edge misses; the order is left, then
        // right, then jump, so where boxes overlap the earlier one wins, and -1 means no button.
        if(pos.x>leftx1&&pos.x<leftx2&&pos.y>lefty1&&pos.y<lefty2)
        {
            return 0;
        }
        else if(pos.x>rightx1&&pos.x<rightx2&&pos.y>righty1&&pos.y<righty2)
        {
            return 1;
        }
        else if (pos.x > jumpx1 && pos.x < jumpx2 && pos.y > jumpy1 && pos.y < jumpy2)
        {
            return 2;
        }
        else return -1;
    }
    // 处理IOS TOUCH 事件
    void GetTouch()
    {
        // Only touches 0 and 1 are ever read; any further fingers are ignored.
        touchCount = Input.touchCount;
        if (touchCount == 1)
        {
            // Screen pixels are turned into world coordinates so they can be compared with the
            // button transforms.
            touchPos1 = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
            // Stationary holds only on frames where the finger has not moved, and WalkLeft or
            // WalkRight is called again on each such frame; a frame in the Moved phase calls
            // nothing.
            if (Input.GetTouch(0).phase == TouchPhase.Stationary)
            {
                if (GetButton(touchPos1) == 0)
                {
                    Debug.Log("walkLeft");
                    Man._instance.WalkLeft();
                }

                if (GetButton(touchPos1) == 1)
                {
                    Debug.Log("walkRight");
                    Man._instance.WalkRight();
                }

                // The jumping flag stops Jump from repeating every frame while the finger rests on
                // the jump button.
                if (GetButton(touchPos1) == 2 && !jumping)
                {
                    Man._instance.Jump();
                    jumping = true;
                }
            }
            // The stop method is chosen by where the finger lifts, not where it first touched.
            if (Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                if (GetButton(touchPos1) == 0)
                {
                    Man._instance.StopLeft();
                }

                if (GetButton(touchPos1) == 1)
                {
                    Man._instance.StopRight();
                }

                if (GetButton(touchPos1) == 2)
                {
                    Man._instance.StopJump();
                }
            }
        }
        // With two or more fingers, the first two are handled separately, so one can walk while
        // the other jumps; in this branch Jump is called on each stationary frame without reading
        // or setting jumping.
        if (touchCount > 1)
        {
            touchPos1 = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
            touchPos2 = Camera.main.ScreenToWorldPoint(Input.GetTouch(1).position);

            if (Input.GetTouch(0).phase == TouchPhase.Stationary)
            {
                if (GetButton(touchPos1) == 0)
                {
                    Man._instance.WalkLeft();
                }

                if (GetButton(touchPos1) == 1)
                {
                    Man._instance.WalkRight();
                }

                if (GetButton(touchPos1) == 2)
                {
                    Man._instance.Jump();
                }
            }
            if (Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                if (GetButton(touchPos1) == 0)
                {
                    Man._instance.StopLeft();
                }

                if (GetButton(touchPos1) == 1)
                {
                    Man._instance.StopRight();
                }

                if (GetButton(touchPos1) == 2)
                {
                    Man._instance.StopJump();
                }
            }

            // Same handling as the first finger, applied to the second touch's position and phase.
            if (Input.GetTouch(1).phase == TouchPhase.Stationary)
            {
                if (GetButton(touchPos2) == 0)
                {
                    Man._instance.WalkLeft();
                }

                if (GetButton(touchPos2) == 1)
                {
                    Man._instance.WalkRight();
                }

                if (GetButton(touchPos2) == 2)
                {
                    Man._instance.Jump();
                }
            }
            if (Input.GetTouch(1).phase == TouchPhase.Ended)
            {
                if (GetButton(touchPos2) == 0)
                {
                    Man._instance.StopLeft();
                }

                if (GetButton(touchPos2) == 1)
                {
                    Man._instance.StopRight();
                }

                if (GetButton(touchPos2) == 2)
                {
                    Man._instance.StopJump();
                }
            }
        }
    }
}
