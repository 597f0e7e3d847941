/*
 * Steers the controller straight at the ball, using both positions passed through ChangeY(0). It
 * always returns 0, the first entry of the transition's stateList.
 */
using Melmenix;
using UnityEngine;

[CreateAssetMenu(menuName = "AI/Decisions/Ball")]
public class BallDecision : Decision
{
    Vector3 controllerPos;
    Vector3 ballPos;
    public override int Decide(StateController controller)
    {
        controllerPos = controller.transform.position.ChangeY(0);
        ballPos = Ball.ball.transform.position.ChangeY(0);
        return BallDecide(controller);
    }

    private int BallDecide(StateController controller)
    {
        controller.direction = ballPos - controllerPos;
        return 0;
    }
}
