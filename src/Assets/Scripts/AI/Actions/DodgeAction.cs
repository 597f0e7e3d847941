/*
 * Performs a pending dodge along the controller's direction once isDodge is set and waitTime has
 * elapsed. It then clears the flag and the timer through OnExitState, so each successful roll
 * yields one dodge.
 */
using UnityEngine;

[CreateAssetMenu (menuName = "AI/Actions/Dodge")]
public class DodgeAction : MelmenixAction
{
    public override void Act(StateController controller)
    {
        Dodge(controller);
    }

    private void Dodge(StateController controller)
    {
        if (controller.isDodge == false || !controller.CheckIfCountDownElapsed(controller.waitTime))
            return;

        controller.OnExitState();
        
        
        Vector3 moveVector = controller.direction.normalized;
        controller._AIController.Dodge(moveVector);
    }
}
