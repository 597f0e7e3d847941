/*
 * Base for AI actions; State calls Act on each of them every frame.
 */
using UnityEngine;

public abstract class MelmenixAction : ScriptableObject
{
    public abstract void Act(StateController controller);
}
