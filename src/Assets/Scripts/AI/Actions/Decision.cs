/*
 * Base for AI decisions; Decide returns an index into a transition's stateList.
 */
using UnityEngine;

public abstract class Decision : ScriptableObject
{
    public abstract int Decide(StateController controller);
}
