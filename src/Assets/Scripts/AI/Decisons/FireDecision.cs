/*
 * Circles the target chosen on entering FireState, then heads straight at it once fireTime is set.
 * It returns 0 until waitTime elapses, then 1.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "AI/Decisions/Fire")]
public class FireDecision : Decision
{

    Vector3 controllerPos;
    Transform sortTransform;

    public override int Decide(StateController controller)
    {
        controllerPos = controller.transform.position;
        sortTransform = controller.fireTransform;
        return Fire(controller);
    }

    private int Fire(StateController controller)
    {
        // Rotating the target-to-AI offset by 10 degrees about the target gives a nearby point at
        // the same distance, so moving toward it orbits the target.
        Vector3 direction = Quaternion.Euler(new Vector3(0, 10, 0)) * (controllerPos - sortTransform.position) + sortTransform.position;

        if (controller.fireTime == false)
        {
            controller.direction = (direction - controllerPos).normalized;
        }
        else
        {
            controller.direction = sortTransform.position - controllerPos;
        }

        if (!controller.CheckIfCountDownElapsed(controller.waitTime))
            return 0;

        return 1;
    }
}
