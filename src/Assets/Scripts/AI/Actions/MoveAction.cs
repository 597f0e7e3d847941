/*
 * Moves the character along the controller's direction, normalized so that only the heading chosen
 * by decisions matters.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "AI/Actions/Move")]
public class MoveAction : MelmenixAction
{
    public override void Act(StateController controller)
    {
        Move(controller);
    }


    private void Move(StateController controller)
    {
        Vector3 moveVector = controller.direction.normalized;
        controller._AIController.Move(moveVector);
    }
}
