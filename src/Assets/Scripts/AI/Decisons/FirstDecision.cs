/*
 * Holds stateList entry 0 until waitTime elapses, then picks entry 1 if ballRun is set and entry 2
 * otherwise.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "AI/Decisions/First")]
public class FirstDecision : Decision
{

    public override int Decide(StateController controller)
    {
        return First(controller);
    }

    private int First(StateController controller)
    {
        if (!controller.CheckIfCountDownElapsed(controller.waitTime))
            return 0;
        if (controller.ballRun)
            return 1;
        else
            return 2;
    }
}
