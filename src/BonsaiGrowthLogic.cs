/*
 * Grows a branching tree of branch prefabs over time. Once per second, Update takes the next
 * Fibonacci number and creates as many new branches as that number exceeds the previous one.
 * growthObjs keeps the branches in creation order, and growhCount is the next free slot. Each
 * branch after the first step is parented to the newest branch of an earlier step, rescaled, aimed
 * using sunObj's position and placed above its parent. Growth stops when the 20-entry table or the
 * 100-slot array runs out.
 */
using System;
using UnityEngine;

public class BonsaiGrowthLogic : MonoBehaviour
{
    public GameObject sunObj;
    int spanCount = 0;
    int growhCount = 0;

    int beforeBranchCount = 0;

    int beforeBranchRangeStart = 0;
    int beforeBranchRangeEnd = 0;

    /// <summary>
    /// Starts at 0, so the first growth step runs on the first frame, then every 1 second.
    /// </summary>
    float timeleft;

    int[] fibonacci = {
        1,1,2,3,5,8,13,21,34,55,89,144,
        233,377,610,987,1597,2584,4181,6765
    };

    GameObject[] growthObjs = new GameObject[100];

    public float gizmoSize = 0.3f;
    public Color gizmoColor = Color.yellow;

    void OnDrawGizmos()
    {
        Gizmos.color = gizmoColor;
        Gizmos.DrawWireSphere(transform.position, gizmoSize);
    }

    void Start ()
    {
 
    }
	
	void Update ()
    {
        timeleft -= Time.deltaTime;

        if (timeleft <= 0.0)
        {
            // Once all 20 Fibonacci entries are used, Update only counts down.
            if (spanCount >= fibonacci.Length) return;

            // Entries 1,1,2,3,5 give spans 1,0,1,1,2, so the second tick adds nothing and the
            // fifth adds two branches.
            int growthSpan = fibonacci[spanCount] - beforeBranchCount;
            beforeBranchCount = fibonacci[spanCount];
            if (growthSpan > 0)
            {
                int beforeGrowthCount = growhCount;
                int parentInd = UnityEngine.Random.RandomRange(beforeBranchRangeStart, beforeBranchRangeEnd + 1);
                beforeBranchRangeStart = growhCount;
                for (int i = 0; i < growthSpan; i++)
                {
                    if (growhCount < growthObjs.Length)
                    {
                        GameObject myPrefab = (GameObject)Resources.Load("Prefabs/Bonsai/FixModels/branch");
                        myPrefab.name = "branch_" + beforeGrowthCount +"_"+ growhCount + "_i:" + i;
                        growthObjs[growhCount] = Instantiate(
                            myPrefab,
                            myPrefab.transform.position,
                            Quaternion.Euler(-90, 0, 0)
                        );
                        // Only branches made in the first step hang off this object; later ones
                        // hang off growthObjs[beforeGrowthCount - 1], the last branch made in an
                        // earlier step.
                        if (beforeGrowthCount == 0)
                        {
                            growthObjs[growhCount].gameObject.transform.parent = this.gameObject.transform;
                        }
                        else
                        {
                            growthObjs[growhCount].gameObject.transform.parent = growthObjs[beforeGrowthCount - 1].gameObject.transform;
                            var beforeObjScale = growthObjs[beforeGrowthCount - 1].gameObject.transform.lossyScale;
                            var currentObjScale = growthObjs[growhCount].transform.lossyScale;
                            var localScale = growthObjs[growhCount].transform.localScale;
                            Vector3 targetScale;
                            // Per axis, local scale divided by the branch's world scale and
                            // multiplied by the parent's; local 1, world 0.5 and parent world 0.8
                            // give local 1.6.
                            Vector3 localTargetScale = new Vector3((localScale.x / currentObjScale.x) * beforeObjScale.x, (localScale.y / currentObjScale.y) * beforeObjScale.y, (localScale.z / currentObjScale.z) * beforeObjScale.z);
                            growthObjs[growhCount].transform.localScale = localTargetScale;
                            targetScale = localTargetScale;
                            float angle = 290 * UnityEngine.Random.value;
                            var srcPosition = sunObj.transform.position;
                            // The aim point shifts along X by i times a random value up to 290, so
                            // sibling branches face different ways.
                            var centerPosition = new Vector3(srcPosition.x + (i * angle), sunObj.transform.position.y, sunObj.transform.position.z);
                            growthObjs[growhCount].transform.LookAt(centerPosition);
                            float offY = 1;
                            // The new branch sits 0.7 units above its parent in world Y, at the
                            // parent's X and Z.
                            Vector3 localPosition = new Vector3(growthObjs[beforeGrowthCount - 1].gameObject.transform.position.x,
                                growthObjs[beforeGrowthCount - 1].gameObject.transform.position.y + (offY * 0.7f),
                                growthObjs[beforeGrowthCount - 1].gameObject.transform.position.z);
                            growthObjs[growhCount].gameObject.transform.position = localPosition;

                            this.gameObject.transform.localScale = new Vector3(1, 1, 1);
                        }

                        growhCount += 1;
                    }
                    // After the loop this marks where this step's slots end, and
                    // beforeBranchRangeStart marks where they began.
                    beforeBranchRangeEnd = growhCount;
                }
            }

            timeleft = 1.0f;
            spanCount += 1;
        }
    }
}
