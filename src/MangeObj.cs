/*
 * Builds the current level at scene start: loads the BrickRes asset named after
 * GameManager.levelNum, spawns arrows, sized bricks and moving bricks from its parallel lists,
 * moves the start, end and player objects to their saved positions, and then runs GameManager's
 * setup calls.
 */
using UnityEngine;

public class MangeObj : MonoBehaviour {

    public GameObject arrow;

    public GameObject brick;

    public GameObject moveBrick;

    public GameObject endPos;

    public GameObject startPos;

    public GameObject player;

    private BrickRes br;

	// Use this for initialization
	void Start () {
        // For levelNum 3 this loads "level3"; if no such resource exists, br is null and
        // PrepareLevel throws on its first field access.
        br = (BrickRes)Resources.Load("level" + GameManager.levelNum);
        PrepareLevel();
        // Runs after PrepareLevel, so endPos has already been moved to the saved position it hands
        // over.
        GameManager._instance.SetTwelfth(endPos);
        GameManager._instance.SetThirteenth();
        GameManager._instance.SetFirst();
	}
	
	// Update is called once per frame
	void Update () {
	}
    /// <summary>
    /// //准备本关所有情况 
    /// </summary>
    void PrepareLevel()
    {
        PrepareArrow();
        PrepareBrick();
        PrepareMoveBrick();
        PrepareStartAndEnd();
        PreparePlayer();
    }

    void PrepareArrow()
    { 
        for (int i = 0; i < br.arrowNumm; i++)
        {
            GameObject newArrow = (GameObject)Instantiate(arrow, br.arrowPos[i], Quaternion.identity);
            // Only the z angle is applied, in whole degrees as SetNum stored them.
            newArrow.transform.eulerAngles = new Vector3(0, 0, br.arrowRotation[i]);
        }
    }

    void PrepareBrick()
    {
        for (int i = 0; i < br.brickNum; i++)
        {
            GameObject newBrick = (GameObject)Instantiate(brick, br.brickPos[i], Quaternion.identity);

            tk2dSlicedSprite sprite = newBrick.GetComponent<tk2dSlicedSprite>();
            BoxCollider boxCollider = newBrick.GetComponent<BoxCollider>();

            sprite.dimensions = br.brickScale[i];
            // The collider follows the sprite's dimensions scaled by 0.01; e.g. dimensions
            // (200,64) give a 2 x 0.64 x 1 box.
            boxCollider.size = new Vector3(sprite.dimensions.x * 0.01f,sprite.dimensions.y * 0.01f,1);
        }
    }

    void PrepareMoveBrick()
    {
        for (int i = 0; i < br.moveBrickNum; i++)
        {
            GameObject newMoveBrick = (GameObject)Instantiate(moveBrick, br.bSpos[i], Quaternion.identity);
            MoveBrick moveB = newMoveBrick.GetComponent<MoveBrick>();
            // Set right after Instantiate and before MoveBrick.Start runs, so the platform's tween
            // heads for this point.
            moveB.endPos = br.bePos[i];
            
        }
    }

    void PrepareStartAndEnd()
    {
        startPos.transform.position = br.startPos;
        endPos.transform.position = br.endPos;
    }

    void PreparePlayer()
    {
        player.transform.position = br.playerPos;
    }
}
