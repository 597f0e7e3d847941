/*
 * Drives the player's character from input. Each LateUpdate feeds the joystick into
 * BaseController.Move, taps either shorten a stun or throw a carried ball, and swipes ask for a
 * dodge. BaseController's hit, kill, stun and dodge events, hooked in Awake, update GameManager
 * counters, UI text and vibration. LeanTouch handlers are added in OnEnable and removed in
 * OnDisable, so a disabled or destroyed player stops reacting to touches.
 */
using Lean.Touch;
using Melmenix;
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    private BaseController _baseController;

    private void Awake()
    {
        _baseController = GetComponent<BaseController>();
        _baseController.HitEvent += BaseController_HitEvent;
        _baseController.KillEvent += BaseController_KillEvent;
        _baseController.StunEvent += BaseController_StunEvent;
        _baseController.DodgeEvent += BaseController_DodgeEvent;
    }

    private void OnEnable()
    {
        LeanTouch.OnFingerTap += LeanTouch_OnFingerTap;
        LeanTouch.OnFingerSwipe += LeanTouch_OnFingerSwipe;
    }

    private void OnDisable()
    {
        LeanTouch.OnFingerTap -= LeanTouch_OnFingerTap;
        LeanTouch.OnFingerSwipe -= LeanTouch_OnFingerSwipe;
    }

    // After BaseController.Update has set the speed, so a released stick (zero) stops the player when fingerUpMove is on.
    private void LateUpdate()
    {
        Vector2 direction = GameManager.gameManager.joystick.Direction;
        // Stick y becomes world z, and height is always 0.
        _baseController.Move(new Vector3(direction.x, 0, direction.y));
    }

    private void LeanTouch_OnFingerTap(LeanFinger finger)
    {
        // While cantMove is set, a tap works toward escaping instead of throwing. A free tap
        // without a ball does nothing.
        if (_baseController.cantMove)
        {
            _baseController.ReduceStunTimer();
            GameManager.playerTap++;
        }
        else if (_baseController.carryingBall)
        {
            _baseController.Throw(AimDirection());
            GameManager.playerThrow++;
        }
    }

    private void LeanTouch_OnFingerSwipe(LeanFinger finger)
    {
        _baseController.Dodge(new Vector3(finger.SwipeScreenDelta.x, 0, finger.SwipeScreenDelta.y));
    }

    /// <summary>
    /// Returns forward unless another character, flattened to the ground plane, lies within
    /// aimAssistDistance and within aimAssistAngle of forward. Each match shrinks the distance
    /// limit, so the nearest wins. For example, with a limit of 10 and an angle of 30, targets at 8
    /// units/20° and 5 units/10° give the 5-unit one, while one at 3 units/45° is skipped. The
    /// result is not normalized.
    /// </summary>
    private Vector3 AimDirection()
    {
        Vector3 direction = transform.forward;
        float nearestDistance = GameManager.gameManager.aimAssistDistance;

        foreach (Transform character in GameManager.characterList)
        {
            if (character == transform)
            {
                continue;
            }

            Vector3 toCharacter = (character.position - transform.position).ChangeY(0);
            if (toCharacter.magnitude <= nearestDistance && Vector3.Angle(transform.forward, toCharacter) <= GameManager.gameManager.aimAssistAngle)
            {
                nearestDistance = toCharacter.magnitude;
                direction = toCharacter;
            }
        }

        return direction;
    }

    private int ThrowDistance()
    {
        // The rounded distance from where the ball was thrown to where it is when the event fires.
        return Mathf.RoundToInt(Vector3.Distance(Ball.ball.throwLocation, Ball.ball.transform.position));
    }

    private void Vibrate(long milliseconds)
    {
        if (GameManager.gameManager.isVibration)
        {
            Vibration.Vibrate(milliseconds);
        }
    }

    private void BaseController_HitEvent()
    {
        GameManager.playerSetHit++;
        UIManager.uiManager.SetHitText(ThrowDistance(), 0);
        Vibrate(GameManager.gameManager.hitShakeTime);
    }

    private void BaseController_KillEvent(int killCount)
    {
        // The event carries the running total, so it is assigned rather than incremented.
        GameManager.playerKill = killCount;
        UIManager.uiManager.SetKillCountText(killCount);
        UIManager.uiManager.SetHitText(ThrowDistance(), 1);
        Vibrate(GameManager.gameManager.killShakeTime);
    }

    private void BaseController_StunEvent()
    {
        GameManager.playerGetHit++;
        Vibrate(GameManager.gameManager.stunShakeTime);
    }

    private void BaseController_DodgeEvent()
    {
        GameManager.playerDodge++;
    }
}
