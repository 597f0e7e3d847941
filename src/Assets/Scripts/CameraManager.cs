/*
 * Moves the camera between preset views chosen by an integer state: tweened menu and store views,
 * an in-game view that depends on inGameCameraMode, a winner view near a given character, and a
 * secret-unlock view. State 2 turns on _inGame, after which LateUpdate follows the player in the
 * zoom and rotate modes. RatioCamera steps the field of view until the visible renderer crosses
 * the edge of the view.
 */
using DG.Tweening;
using Melmenix;
using UnityEngine;

public class CameraManager : MonoBehaviour
{

    public enum InGameCameraMode
    {
        Standard,
        ZoomInFollow,
        RotateAroundMiddle
    }

    public InGameCameraMode inGameCameraMode;

    public Vector3 menuPosition;
    public Vector3 menuRotation;

    public Vector3 storePosition;
    public Vector3 storeRotation;

    public Vector3 gamePosition;
    public Vector3 gameRotation;

    public Vector3 gameZoomOffset;
    public Vector3 gameZoomRotation;

    public Vector3 gameRotatePosition;

    public Vector3 winnerPositionOffset;
    public Vector3 winnerRotation;

    public Vector3 secretCharacterUnlockPosition;
    public Vector3 secretCharacterUnlockRotation;

    /// <summary>
    /// Only state 3 stores its tweens here.
    /// </summary>
    public Tween moveTween;

    public Tween rotationTween;

    /// <summary>
    /// Reference renderer whose visibility RatioCamera uses to fit the field of view.
    /// </summary>
    public Renderer visible;

    private bool _inGame;

    public void ChangeCameraPosition(int cameraState, Transform lastCharacterTransform = null)
    {
        // Completes any running camera tweens first, so an unfinished move jumps to its end before
        // the new view is set.
        transform.DOKill(true);

        // Cleared for every state, so following stops unless state 2 sets it again.
        _inGame = false;

        switch (cameraState)
        {
            case 0:
                {
                    transform.DOMove(menuPosition, .5f);
                    transform.DORotate(menuRotation, .5f);
                    break;
                }
            case 1:
                {
                    transform.DOMove(storePosition, 0.5f);
                    transform.DORotate(storeRotation, 0.5f);
                    break;
                }
            case 2:
                {
                    _inGame = true;
                    switch (inGameCameraMode)
                    {
                        case InGameCameraMode.Standard:
                            {
                                transform.position = gamePosition;
                                transform.rotation = Quaternion.Euler(gameRotation);
                                RatioCamera();
                                break;
                            }
                        case InGameCameraMode.ZoomInFollow:
                            {
                                // Only the rotation is set here; LateUpdate places the camera at
                                // the player plus gameZoomOffset each frame.
                                transform.rotation = Quaternion.Euler(gameZoomRotation);
                                break;
                            }
                        case InGameCameraMode.RotateAroundMiddle:
                            {
                                transform.position = gameRotatePosition;
                                RatioCamera();
                                break;
                            }
                    }
                    break;
                }
            case 3:
                {
                    // States 3 and 4 need lastCharacterTransform. State 3 tweens to the winner
                    // view over 1 s, and state 4 snaps to it.
                    moveTween = transform.DOMove(lastCharacterTransform.position + winnerPositionOffset, 1);
                    rotationTween = transform.DORotate(winnerRotation, 1f);
                    break;
                }
            case 4:
                {
                    transform.position = lastCharacterTransform.position + winnerPositionOffset;
                    transform.rotation = Quaternion.Euler(winnerRotation);
                    break;
                }
            case 5:
                {
                    transform.position = secretCharacterUnlockPosition;
                    transform.rotation = Quaternion.Euler(secretCharacterUnlockRotation);
                    break;
                }

        }
    }

    void LateUpdate()
    {
        // LateUpdate runs after every Update in the frame, and the player check stops following
        // once the player object is gone.
        if (_inGame && GameManager.gameManager.player)
        {
            switch (inGameCameraMode)
            {
                case InGameCameraMode.ZoomInFollow:
                    {
                        transform.position = GameManager.gameManager.player.transform.position + gameZoomOffset;
                        break;
                    }
                case InGameCameraMode.RotateAroundMiddle:
                    {
                        // Places the camera on the line from the world origin through the player,
                        // at distance |gameRotatePosition.z|. ChangeY is then applied with
                        // gameRotatePosition.y, and the camera looks at the origin. A player at
                        // (3, 0, 4) with z = -10 gives (6, 0, 8) before ChangeY.
                        Vector3 pos = GameManager.gameManager.player.transform.position.normalized * Mathf.Abs(gameRotatePosition.z);

                        transform.position = pos.ChangeY(gameRotatePosition.y);

                        transform.LookAt(Vector3.zero);
                        break;
                    }
            }
        }
    }

    public void RatioCamera()
    {
        // Steps the field of view by 0.1 within one frame until visibility flips. It narrows while
        // the renderer is visible (down to 0.1) and widens while it is not (up to 179). Starting
        // at 60 and flipping at 55 takes about 50 steps.
        if (visible.IsVisibleFrom(GetComponent<Camera>()))
        {
            while (visible.IsVisibleFrom(GetComponent<Camera>()) && GetComponent<Camera>().fieldOfView > 0.1f)
            {
                GetComponent<Camera>().fieldOfView -= 0.1f;
            }
        }
        else
        {
            while (!visible.IsVisibleFrom(GetComponent<Camera>()) && GetComponent<Camera>().fieldOfView < 179)
            {
                GetComponent<Camera>().fieldOfView += 0.1f;
            }
        }
    }
}
