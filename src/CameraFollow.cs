/*
 * Singleton camera controller. During gameplay it eases vertically toward the target plus
 * PositionOffset and never moves down. For menus, a coroutine eases it to a fixed position. It can
 * also start a shake through CameraShake and play a boss-entry animation. FixedUpdate and the menu
 * coroutine share velocityVector for their smoothing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CameraFollow : MonoBehaviour
{
    public static CameraFollow instance;
    private Transform myTransform;

    private Vector3 StartPosition;
    private Vector3 velocityVector;
    public Transform ChildCameraTranform;

    public float followSpeed = 0.1f;
    public float MaxFollowSpeed = 20.0f;
    public Vector3 PositionOffset;
    public Transform TargetTransform;
    public CameraShake myShaker;

    public Animation myCamAnimator;
    // Use this for initialization
    void Awake()
    {
        myTransform = transform;
        // Reset and SetMainMenu return to this position, captured before any movement.
        StartPosition = myTransform.position;
        instance = GetComponent<CameraFollow>();
    }

    void Start()
    {
        Reset();
    }

    public void Reset()
    {
        myTransform.position = StartPosition;
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        // No following outside the GAME state or before a target is set.
        if (GameStateManager.GAME_STATE != GameStateManager.GameState.GAME || TargetTransform == null)
        {
            return;
        }
        // Camera only ever rises: if target plus offset sits below the current y, it holds still.
        if ((PositionOffset + TargetTransform.position).y < myTransform.position.y)
        {
            return;
        }

        Vector3 targetPosition = Vector3.SmoothDamp(myTransform.position, PositionOffset + TargetTransform.position, ref velocityVector, followSpeed, MaxFollowSpeed);
        // Only y follows the target; x and z are kept as they are.
        targetPosition.x = myTransform.position.x;
        targetPosition.z = myTransform.position.z;
        this.myTransform.position = targetPosition;
    }
    public void SetPlayerTransform(Transform player)
    {
        TargetTransform = player;
    }

    public void StartShake()
    {
        // CameraShake counts this down in its Update, so the camera jitters for about 0.15 s with
        // decreaseFactor 1.
        myShaker.shakeDuration = 0.15f;
    }

    public void SetMainMenu()
    {
        // Stops an earlier menu move so two coroutines don't fight over the position.
        StopAllCoroutines();
        StartCoroutine(ISetCameraPos(StartPosition));
    }
    public void SetMarketMenu()
    {
        StopAllCoroutines();
        // Keeps the current x and z and moves only y, to -4.75.
        StartCoroutine(ISetCameraPos(new Vector3(myTransform.position.x, -4.75f, myTransform.position.z)));
    }
    IEnumerator ISetCameraPos(Vector2 pos)
    {
        while (Vector2.Distance(myTransform.position, pos) > 0.1f)
        {
            Vector2 currentVel = Vector2.zero;
            myTransform.position = Vector2.SmoothDamp(myTransform.position, pos, ref currentVel, 10f, 5000f, Time.deltaTime);
            yield return null;
        }
        yield return null;
    }

    IEnumerator ISetCameraPos(Vector3 pos)
    {
        // Distance is measured in x and y only, so a z difference never keeps the loop running;
        // the loop ends within 0.1 units.
        while (Vector2.Distance(myTransform.position, pos) > 0.1f)
        {
            Vector3 targetPosition = Vector3.SmoothDamp(myTransform.position, pos, ref velocityVector, followSpeed, MaxFollowSpeed);
            targetPosition.z = myTransform.position.z;
            this.myTransform.position = targetPosition;
            yield return null;
        }
        yield return null;
    }
    
    public void PlayBossFirstCame()
    {
        myCamAnimator.Play("LinearMoveBossCame");
    }
}
