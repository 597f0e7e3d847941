/*
 * Pairs a decision with the states that its returned index selects.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]public class Transition
{
    public Decision decision;
    public List<State> stateList;
}
