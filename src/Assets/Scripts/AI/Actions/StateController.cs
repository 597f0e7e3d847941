/*
 * Runs one AI character's state machine, updating the current State each frame while the game
 * manager's AIActive flag is set. Decisions and actions share its fields: direction steers
 * movement, waitTime and a timer gate state changes, and isDodge, isThrow and fireTime pass flags
 * between them. Entering a state resets these and sets per-state wait times by state name, while a
 * coroutine rolls dodges during EscapeState.
 */
using System.Collections;
using UnityEngine;

public class StateController : MonoBehaviour
{
    public State currentState;
    public State remainState;

    public Vector3 direction;

    private float stateTimeElapsed;
    [HideInInspector] public float overlapRadius;
    [HideInInspector] public AIController _AIController;
    [HideInInspector] public float waitTime;
    [HideInInspector] public bool ballRun;
    [HideInInspector] public bool isThrow;
    [HideInInspector] public bool isDodge;
    [HideInInspector] public Transform fireTransform;
    public bool fireTime = false;

    private int dodgeCount;
    private void Start()
    {
        // Random starting heading with x and z each in 0 to 1. Roam and Escape decisions replace
        // it only when it is exactly zero.
        direction = new Vector3(Random.Range(0f, 1f), 0, Random.Range(0f, 1f));
        _AIController = GetComponent<AIController>();
        overlapRadius = 3;
        StartCoroutine(EscapeStateDodge());
    }

    /// <summary>
    /// Update the state of the StateController while the AI is active
    /// </summary>
    void Update()
    {
        if(GameManager.gameManager.AIActive)
            currentState.UpdateState(this);
    }


    void OnDrawGizmos()
    {
        if(currentState != null)
        {
            Gizmos.color = currentState.sceneGizmoColor;
            Gizmos.DrawWireSphere(transform.position, overlapRadius);
        }
    }

    public void TransitionToState(State nextState)
    {
        // Returning remainState keeps the current state and its timer. Any other state, even the
        // current one, restarts the timer and clears the flags.
        if(nextState != remainState)
        {
            currentState = nextState;
            OnExitState();

            if(currentState.name == "FireState")
            {
                waitTime = Random.Range(GameManager.gameManager.minFireWaitTime, GameManager.gameManager.maxFireWaitTime);
                fireTransform = GameManager.SortTransform(this.transform);
            }
            else if (currentState.name == "ThrowState")
            {
                waitTime = GameManager.gameManager.throwWaitTime;
                isThrow = false;
            }
            else if(currentState.name == "BallState")
            {
                waitTime = Random.Range(0f, GameManager.gameManager.ballStateDodgeUseTime);
                // Random.Range(0, 100) yields 0 to 99, and the chance scales with dodgeCount. With
                // ballStateDodgeChance 20, the first entry never dodges and the fourth dodges on
                // 60 of 100 rolls.
                if(Random.Range(0, 100) < GameManager.gameManager.ballStateDodgeChance * dodgeCount)
                {
                    isDodge = true;
                    dodgeCount = 0;
                }
                else
                {
                    dodgeCount++;
                }
            }
            
        }
    }

    public bool CheckIfCountDownElapsed(float duration)
    {
        // Flags the last fireDirectionTime seconds of the countdown: with duration 3 and
        // fireDirectionTime 1, fireTime is set once more than 2 seconds have passed. Every call
        // adds one frame's delta.
        if(duration - stateTimeElapsed < GameManager.gameManager.fireDirectionTime)
            fireTime = true;
        stateTimeElapsed += Time.deltaTime;
        
        return (stateTimeElapsed >= duration);
    }

    public void OnExitState()
    {
        fireTime = false;
        isDodge = false;
        stateTimeElapsed = 0;
    }

    private void Dodge()
    {
        isDodge = true;
    }

    /// <summary>
    /// While in EscapeState, re-rolls the dodge delay and the dodge chance every
    /// escapeDodgeQueryTime seconds.
    /// </summary>
    IEnumerator EscapeStateDodge()
    {
        while (true)
        {
            if(currentState.name == "EscapeState")
            {
                waitTime = Random.Range(0f, GameManager.gameManager.escapeDodgeUseTime);
                if (Random.Range(0, 100) < GameManager.gameManager.escapeDodgeUseChance * dodgeCount)
                {
                    dodgeCount = 0;
                    isDodge = true;
                }
                else
                {
                    dodgeCount++;
                }
            }
            yield return new WaitForSeconds(GameManager.gameManager.escapeDodgeQueryTime);
        }
    }
}
