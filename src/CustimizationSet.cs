using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An act's scenery props, by the height StageCustumizer places them at.
/// </summary>
[System.Serializable]
public class CustimizationSet
{
    public List<GameObject> prfBottom = new List<GameObject>();
    public List<GameObject> prfMidItems = new List<GameObject>();
    public List<GameObject> prfTopItems = new List<GameObject>();
}
