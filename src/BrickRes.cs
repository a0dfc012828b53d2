/*
 * Holds one level's layout as an asset; SetNum fills arrows, bricks and the three positions from a
 * scene, and MangeObj rebuilds the level from it, indexing each list in step with its count.
 */
using UnityEngine;
using System.Collections.Generic;

public class BrickRes: ScriptableObject {
    /// <summary>
    /// 关卡存储的数据信息
    /// </summary>
    public int brickNum;

    public int arrowNumm;

    public int moveBrickNum;

    public Vector3 startPos;

    public Vector3 endPos;

    public Vector3 playerPos;

    public List<Vector2> brickScale;

    public List<Vector3> brickPos;

    public List<Vector3> arrowPos;

    public List<int> arrowRotation;

    public List<Vector3> bSpos;

    public List<Vector3> bePos;
}
