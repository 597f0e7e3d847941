/*
 * Throws once per entry into ThrowState. It aims where the FireState target will be when the ball
 * arrives and, depending on a roll, rotates the aim off target.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "AI/Actions/Throw")]
public class ThrowAction : MelmenixAction
{
    public override void Act(StateController controller)
    {
        Throw(controller);
    }

    private void Throw(StateController controller)
    {
        // isThrow is reset only on entering ThrowState, so later frames in the same state do
        // nothing.
        if (controller.isThrow)
            return;
        controller.isThrow = true;
        Vector3 rayVector = RayPos(controller.transform, controller.fireTransform);
        if (GameManager.characterList.Count == 2)
        {
            // The aim is rotated when the 0 to 99 roll exceeds the chance: a chance of 70 rotates
            // on 29 rolls of 100. Any angle under 10 degrees becomes 8 to 12.
            if (GameManager.gameManager.aimAssistanceOneChance < Random.Range(0, 100))
            {
                float angle = Random.Range(-GameManager.gameManager.throwAngle * 2, GameManager.gameManager.throwAngle * 2);
                if (Mathf.Abs(angle) < 10)
                    angle = Random.Range(8, 13);
                rayVector = Quaternion.Euler(0f, angle, 0f) * rayVector;
            }
        }
        else
        {
            if (GameManager.gameManager.aimAssistanceChance < Random.Range(0, 100))
            {
                float angle = Random.Range(-GameManager.gameManager.throwAngle, GameManager.gameManager.throwAngle);
                rayVector = Quaternion.Euler(0f, angle, 0f) * rayVector;
            }
        }
        controller._AIController.Throw(rayVector);
    }

    private Vector3 RayPos(Transform transform, Transform fireTransform)
    {
        Vector3 fireDirection = fireTransform.GetComponent<BaseController>().GetMoveDirection();
        float fireSpeed = GameManager.gameManager.playerSpeed;
        if (fireTransform.GetComponent<BaseController>().cantMove)
        {
            fireDirection = Vector3.zero;
        }

        // Leads the target once. A distance of 10 and ballSpeed 20 give 0.5 s, so a target at
        // playerSpeed 4 moves 2 units. The flight time is then recomputed to that predicted point.
        float time = Vector3.Distance(fireTransform.position, transform.position) / GameManager.gameManager.ballSpeed;

        time = Vector3.Distance(fireTransform.position + (fireDirection * time * fireSpeed), transform.position) / GameManager.gameManager.ballSpeed;
        return (fireTransform.position + (fireDirection * time * fireSpeed)) - transform.position;

    }
}
