/*
 * Passes trigger entries on this collider to ObjToSendEvent as a HitData tagged with Type, through
 * its vOnTriggerEnter2D message.
 */
using UnityEngine;

public class ColliderEventHandler : MonoBehaviour {
    public HitData.eType Type;
    public GameObject ObjToSendEvent;
    // Use this for initialization
    void Start () {
	
	}

    void OnTriggerEnter2D(Collider2D collision)
    {
        HitData myHitData = new HitData(collision, Type);
        // Nothing is sent when the target is unset or inactive.
        if (ObjToSendEvent && ObjToSendEvent.activeSelf)
            ObjToSendEvent.SendMessage("vOnTriggerEnter2D", myHitData);
    }

}
