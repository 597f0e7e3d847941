using UnityEngine;

[CreateAssetMenu (menuName = "AI/State")]
public class State : ScriptableObject
{
    public MelmenixAction[] actions;
    public Transition[] transitions;
    public Color sceneGizmoColor = Color.grey;

    /// <summary>
    /// Check transitions & execute the actions
    /// </summary>
    /// <param name="controller"></param>
    public void UpdateState(StateController controller)
    {
        // If a transition switches state, this state's actions still run once this frame; the new
        // state's actions start on the next Update.
        CheckTransitions(controller);
        DoActions(controller);
    }

    /// <summary>
    /// Go through the actions that this state has and call Act() with the state controller
    /// </summary>
    /// <param name="controller"></param>
    private void DoActions(StateController controller)
    {
        for (int i = 0; i < actions.Length; i++)
        {
            actions[i].Act(controller);
        }
    }

    /// <summary>
    /// Evaluates the current state and all its transitions
    /// </summary>
    /// <param name="controller"></param>
    private void CheckTransitions(StateController controller)
    {
        for (int i = 0; i < transitions.Length; i++)
        {
            int decideResult = transitions[i].decision.Decide(controller);
            // Every transition is applied in order, so a later one can override an earlier switch;
            // the index from Decide must be valid for stateList.
            controller.TransitionToState(transitions[i].stateList[decideResult]);
        }
    }



}
