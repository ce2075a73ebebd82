/*
 * Decorates a stage by placing one or two random environment prefabs from the active act's
 * customization set under EnvParent. Custumize picks one of seven combinations of bottom, middle
 * and top rows and draws prefabs from the matching lists. It hands each prefab to a placement
 * helper, which gives it a random x from the left side, the right side or both sides. Every prefab
 * is placed by local position at depth 9.9.
 */
using System.Collections.Generic;
using UnityEngine;

public class StageCustumizer : MonoBehaviour
{
    public bool isCustumizeEnabled;
    public int SetId;
    public Transform EnvParent;
    private float InstZ = 9.9f;
    /// <summary>
    /// Row heights: index 0 is the bottom row, 1 the middle row and 2 the top row.
    /// </summary>
    public float[] Vertical = { 0, 1.25f, 2.462f };
    public float[] HorizontalLeft = { -1.5f, -1.75f, -2f, -2.25f };
    public float[] HorizontalRight = { 1.5f, 1.75f, 2f, 2.25f };
    public List<float> Horizontal = new List<float>();
    public void Custumize()
    {
        // Horizontal is built from both side arrays only when it is empty, so repeated calls add
        // no duplicates and entries set in the inspector are used as they are.
        if(Horizontal.Count == 0)
        {
            Horizontal.AddRange(HorizontalLeft);
            Horizontal.AddRange(HorizontalRight);
        }
        StageController myController = GetComponent<StageController>();
        //set number
        int SetCombinationId = Random.Range(0, 7);
        int ObjIndex = 0;
        GameObject prefabObj = null;
        // Each prefab list that the chosen combination draws from must be non-empty, or indexing
        // into it fails.
        CustimizationSet mySet = myController.GetLevelController().myActController.Set;
        #region combinations
        if (SetCombinationId == 0)
        {
            ObjIndex = Random.Range(0, mySet.prfBottom.Count);
            prefabObj = mySet.prfBottom[ObjIndex];
            InstatiateObjectHorizontalRandom(prefabObj, Vertical[0]);
        }
        else if(SetCombinationId == 1)
        {
            ObjIndex = Random.Range(0, mySet.prfMidItems.Count);
            prefabObj = mySet.prfMidItems[ObjIndex];
            InstatiateObjectHorizontalRandom(prefabObj, Vertical[1]);
        }
        else if (SetCombinationId == 2)
        {
            ObjIndex = Random.Range(0, mySet.prfTopItems.Count);
            prefabObj = mySet.prfTopItems[ObjIndex];
            InstatiateObjectHorizontalRandom(prefabObj, Vertical[2]);
        }
        else if (SetCombinationId == 3)
        {
            int MidItemId = Random.Range(0, mySet.prfMidItems.Count);
            prefabObj = mySet.prfMidItems[MidItemId];
            InstatiateObjectHorizontalRandom(prefabObj, Vertical[1]);
            int BottomItemId = Random.Range(0, mySet.prfBottom.Count);
            // Redraws the bottom index while it equals the middle index, but only when the bottom
            // list has more than one prefab, so the loop can end.
            while(BottomItemId == MidItemId && mySet.prfBottom.Count > 1)
            {
                BottomItemId = Random.Range(0, mySet.prfBottom.Count);
            }
            prefabObj = mySet.prfBottom[BottomItemId];
            InstatiateObjectHorizontalRandom(prefabObj, Vertical[0]);
        }
        else if(SetCombinationId == 4)
        {
            ObjIndex = Random.Range(0, mySet.prfBottom.Count);
            prefabObj = mySet.prfBottom[ObjIndex];
            // One bottom prefab goes left and one goes right, so the two never share a side.
            InstatiateObjectHorizontalLeftRandom(prefabObj, Vertical[0]);
            ObjIndex = Random.Range(0, mySet.prfBottom.Count);
            prefabObj = mySet.prfBottom[ObjIndex];
            InstatiateObjectHorizontalRightRandom(prefabObj, Vertical[0]);
        }
        else if(SetCombinationId == 5)
        {
            ObjIndex = Random.Range(0, mySet.prfMidItems.Count);
            prefabObj = mySet.prfMidItems[ObjIndex];
            InstatiateObjectHorizontalRandom(prefabObj, Vertical[1]);
            ObjIndex = Random.Range(0, mySet.prfTopItems.Count);
            prefabObj = mySet.prfTopItems[ObjIndex];
            InstatiateObjectHorizontalRandom(prefabObj, Vertical[2]);
        }
        else if(SetCombinationId == 6)
        {
            ObjIndex = Random.Range(0, mySet.prfBottom.Count);
            prefabObj = mySet.prfBottom[ObjIndex];
            // The bottom prefab is kept to the left, while the top one may land on either side.
            InstatiateObjectHorizontalLeftRandom(prefabObj, Vertical[0]);
            ObjIndex = Random.Range(0, mySet.prfTopItems.Count);
            prefabObj = mySet.prfTopItems[ObjIndex];
            InstatiateObjectHorizontalRandom(prefabObj, Vertical[2]);
        }
        #endregion
    }
    private void InstatiateObjectHorizontalRandom(GameObject prefab , float yPos)
    {
        // Drawing an index over the combined list makes every left and right position equally
        // likely; for example, 8 entries give each a one-in-eight chance.
        float xLeftRight = Horizontal[Random.Range(0, Horizontal.Count)];
        Vector3 InstPos = new Vector3(xLeftRight, yPos, InstZ);
        GameObject myObj = Instantiate(prefab, EnvParent);
        myObj.transform.localPosition = InstPos;
    }
    private void InstatiateObjectHorizontalLeftRandom(GameObject prefab, float yPos)
    {
        float xLeftRight = HorizontalLeft[Random.Range(0, HorizontalLeft.Length)];
        Vector3 InstPos = new Vector3(xLeftRight, yPos, InstZ);
        GameObject myObj = Instantiate(prefab, EnvParent);
        myObj.transform.localPosition = InstPos;
    }
    private void InstatiateObjectHorizontalRightRandom(GameObject prefab, float yPos)
    {
        float xLeftRight = HorizontalRight[Random.Range(0, HorizontalRight.Length)];
        Vector3 InstPos = new Vector3(xLeftRight, yPos, InstZ);
        GameObject myObj = Instantiate(prefab, EnvParent);
        myObj.transform.localPosition = InstPos;
    }
}
