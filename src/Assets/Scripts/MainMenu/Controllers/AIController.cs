/*
 * Relays AI actions to BaseController and ignores moves while it cannot move. isPickUp is set by
 * BaseController's pick-up event, cleared on every throw, and read by the ball decisions.
 */
using UnityEngine;

[RequireComponent(typeof(BaseController), typeof(StateController))]
public class AIController : MonoBehaviour
{

    private BaseController _baseController;

    public bool isPickUp;

    private void Start()
    {
        _baseController = GetComponent<BaseController>();
        _baseController.PickUpEvent += BaseController_PickUpEvent;
    }

    private void BaseController_PickUpEvent()
    {
        isPickUp = true;
    }

    public void Move(Vector3 direction)
    {
        if (_baseController.cantMove == false)
        {
            _baseController.Move(direction);
        }
    }

    public void Throw(Vector3 direction)
    {
        // A zero throw or dodge vector falls back to the character's facing.
        if (direction == Vector3.zero)
            direction = transform.forward;
        isPickUp = false;
        _baseController.Throw(direction);
    }

    public void Dodge(Vector3 direction)
    {
        if (direction == Vector3.zero)
            direction = transform.forward;
        _baseController.Dodge(direction);
    }
}
