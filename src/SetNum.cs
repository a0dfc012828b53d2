/*
 * Writes the layout of the running scene into the level13 asset: it collects objects tagged Arrow
 * and Brick plus the Player, StartPos and EndPos objects, and overwrites the matching BrickRes
 * fields. In the Editor, changes to a loaded asset persist after play mode.
 */
using UnityEngine;

public class SetNum : MonoBehaviour {

    public GameObject[] arrow;

    public GameObject[] brick;

    public BrickRes br;

	// Use this for initialization
    void Start()
    {
        // Always targets level13, whatever GameManager.levelNum holds.
        br = (BrickRes)Resources.Load("level13");
        
        arrow = GameObject.FindGameObjectsWithTag("Arrow");
        brick = GameObject.FindGameObjectsWithTag("Brick");

        GetArrow();
        GetBrick();
        GetObjPos();
    }
	
	// Update is called once per frame
	void Update () {
	
	}
    /// <summary>
    /// //获得箭头位置
    /// </summary>
    void GetArrow()
    {
        br.arrowNumm = arrow.Length;

        // Clearing first keeps list lengths equal to arrowNumm; position and rotation are added in
        // the same loop, so index i pairs them.
        br.arrowPos.Clear();
        br.arrowRotation.Clear();

        for (int i = 0; i < arrow.Length; i++)
        {
            br.arrowPos.Add(arrow[i].transform.position);
            // Rounding, e.g. 89.99 to 90, matches the int list MangeObj reads back.
            br.arrowRotation.Add(Mathf.RoundToInt(arrow[i].transform.rotation.eulerAngles.z));
        }
    }
    // 获得砖块位置
    void GetBrick()
    {
        br.brickNum = brick.Length;

        br.brickPos.Clear();
        br.brickScale.Clear();

        for (int i = 0; i < brick.Length; i++)
        {
            br.brickPos.Add(brick[i].transform.position);

            // Every Brick-tagged object needs a tk2dSlicedSprite, or this line throws.
            tk2dSlicedSprite brickSprite = brick[i].GetComponent<tk2dSlicedSprite>();
            br.brickScale.Add(brickSprite.dimensions);
        }
    }
    // 获得角色、起始点位置
    void GetObjPos()
    {
        // GameObject.Find matches the exact name and returns null if absent, so the property
        // access throws.
        br.playerPos = GameObject.Find("Player").transform.position;
        br.startPos = GameObject.Find("StartPos").transform.position;
        br.endPos = GameObject.Find("EndPos").transform.position;
    }
}
