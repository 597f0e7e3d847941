/*
 * Keeps the controller heading away from the ball and inside the play area, and always returns 0.
 * A zero direction is replaced by the ball-to-AI heading turned by up to roamFirstAngle degrees.
 */
using Melmenix;
using UnityEngine;

[CreateAssetMenu(menuName = "AI/Decisions/Escape")]
public class EscapeDecision : Decision
{
    Vector3 controllerPos;
    Vector3 ballPos;
    public override int Decide(StateController controller)
    {
        controllerPos = controller.transform.position.ChangeY(0);
        ballPos = Ball.ball.transform.position.ChangeY(0);
        return Escape(controller);
    }

    private int Escape(StateController controller)
    {
        if (controller.direction == new Vector3(0f, 0f, 0f))
            controller.direction = Quaternion.Euler(0, Random.Range(-GameManager.gameManager.roamFirstAngle, GameManager.gameManager.roamFirstAngle), 0) * BallDirection().normalized;

        if (!GameManager.currentPlatformInfo.InArea(controller.gameObject, controller.direction.normalized * 1.5f))
        {
            // Rotates the AI's offset from the ball around the ball by up to roamRotateAngle,
            // giving a point at the same distance from it. The new heading points at that point.
            Vector3 end = Quaternion.Euler(new Vector3(0, Random.Range(-GameManager.gameManager.roamRotateAngle, GameManager.gameManager.roamRotateAngle), 0)) * (controllerPos - ballPos) + ballPos;
            controller.direction = end - controllerPos;
        }
        return 0;
    }

    private Vector3 BallDirection()
    {
        return controllerPos - Ball.ball.transform.position.ChangeY(0);
    }
}
