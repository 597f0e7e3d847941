/*
 * Returns 0 until the throwWaitTime set on entering ThrowState has elapsed, then 1.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "AI/Decisions/Throw")]
public class ThrowDecision : Decision
{

    public override int Decide(StateController controller)
    {
        return Fire(controller);
    }

    private int Fire(StateController controller)
    {
        if (!controller.CheckIfCountDownElapsed(controller.waitTime))
            return 0;

        return 1;
    }
}
