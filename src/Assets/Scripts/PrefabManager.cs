/*
 * Holds inspector-assigned prefabs and two State references, reached through the static
 * prefabManager set in Awake. It does no work of its own.
 */
using UnityEngine;

public class PrefabManager : MonoBehaviour
{
    public static PrefabManager prefabManager;

    public GameObject sport;
    public GameObject beach;
    public GameObject roof;

    public GameObject characterAI;
    public GameObject characterPlayer;
    public GameObject NameFlag;

    public GameObject impact;

    public State firstState;
    public State remainState;

    private void Awake()
    {
        prefabManager = this;
    }
}
