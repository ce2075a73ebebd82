/*
 * Scene singleton that exposes an inspector list of melee item prefabs through instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class CommonMeleeItems : MonoBehaviour {
    public static CommonMeleeItems instance;

    public List<GameObject> prfMeleeItems = new List<GameObject>();
	// Use this for initialization
	void Awake () {
        instance = GetComponent<CommonMeleeItems>();
    }
	
}
