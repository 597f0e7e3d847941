/*
 * Returns 0 when the ball can be picked up, 1 when this AI does not hold it, and 2 otherwise.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "AI/Decisions/BallPick")]
public class BallPickDecision : Decision
{
    public override int Decide(StateController controller)
    {
        return BallPick(controller);
    }
    private int BallPick(StateController controller)
    {
        if (Ball.ball.canBePickedUp)
            return 0;
        else if (controller._AIController.isPickUp == false)
            return 1;
        else
            return 2;
    }

}
