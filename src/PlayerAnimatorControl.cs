/*
 * Drives the player's Animator through a trigger and a bool parameter, and reacts to finished
 * clips: a finished hit returns the player to IDLE, and a finished walk cycle plays a step sound
 * only while the game is running.
 */
using UnityEngine;

public class PlayerAnimatorControl : MonoBehaviour
{
    PlayerMain myMain;
    [HideInInspector]public Animator myAnimator;
    private void Awake()
    {
        myMain = GetComponent<PlayerMain>();
        myAnimator = GetComponent<Animator>();
    }
    public void PlayHit()
    {
        myAnimator.SetTrigger("Hit");
    }
    public void SetWalk(bool state)
    {
        myAnimator.SetBool("Walk", state);
    }

    public void OnAnimFinished_Hit()
    {
        myMain.SetState(PlayerMain.ePlayerState.IDLE);
    }
    public void OnAnimFinished_Walk()
    {
        if(GameStateManager.GAME_STATE == GameStateManager.GameState.GAME)
        {
            InGameAudioControl.instance.PlayWalk(3);
        }
    }
}
