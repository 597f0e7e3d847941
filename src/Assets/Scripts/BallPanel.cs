/*
 * Store panel that slides right at speed units per second, highlights the chosen ball's frame and
 * hides the lock overlay on unlocked balls. previewBalls must be in the same order as
 * BallManager.balls.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BallPanel : MonoBehaviour
{
    public static BallPanel ballPanel;

    public List<GameObject> previewBalls = new List<GameObject>();

    public float speed;

    void Awake()
    {
        ballPanel = this;
    }

    void Update()
    {
        transform.Translate(Vector3.right * speed * Time.deltaTime);
    }

    void OnEnable()
    {
        ChooseBall(BallManager.ballManager.chosenBall);
        SetLockImage(BallManager.ballManager.chosenBall);
        SetAllLockImages();
    }

    public void SetAllLockImages()
    {
        for (int i = 0; i < previewBalls.Count; i++)
        {
            SetLockImage(i);
        }
    }

    public void SetLockImage(int index)
    {
        // Only hides the overlay, which is the parent's second child; it never shows it again for
        // a locked ball.
        if (BallManager.ballManager.balls[index].unlocked == true)
        {
            previewBalls[index].transform.parent.GetChild(1).gameObject.SetActive(false);
        }
    }

    public void ChooseBall(int index)
    {
        // Every frame is reset to regularFrame before the chosen one gets chosenFrame, so exactly
        // one frame is highlighted.
        for (int i = 0; i < previewBalls.Count; i++)
        {
            previewBalls[i].transform.parent.GetComponent<MeshRenderer>().material.mainTexture = UIManager.uiManager.regularFrame;
        }
        previewBalls[index].transform.parent.GetComponent<MeshRenderer>().material.mainTexture = UIManager.uiManager.chosenFrame;
    }
}
