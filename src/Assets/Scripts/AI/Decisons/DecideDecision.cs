/*
 * Picks stateList entry 0 when the game manager's IsGoBall holds for this character, otherwise
 * entry 1.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "AI/Decisions/Decide")]
public class DecideDecision : Decision
{
    public override int Decide(StateController controller)
    {
        return Decision(controller);
    }

    private int Decision(StateController controller)
    {
        if (GameManager.gameManager.IsGoBall(controller.transform))
            return 0;
        else
            return 1;
    }
}
