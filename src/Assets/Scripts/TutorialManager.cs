/*
 * Drives the tutorial scene as a fixed series of steps, each advanced by a player action. Start
 * subscribes to the player's kill, dodge, pick-up and hit events, and each handler, like Move,
 * passes its step type to NextStep. NextStep ignores any action that is not the step expected at
 * stepCount, updates the hint text and scene objects for the following stage, then counts up; at
 * stepCount 5 it plays the win sequence and shows the continue button. Continue clears
 * GameManager.tutorial and loads scene index 1.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TutorialManager : MonoBehaviour
{

    public BaseController player;
    public BaseController aI;
    public Transform indicator;
    public GameObject ball;
    public GameObject ballShadow;
    public TextMeshProUGUI text;

    public GameObject tutorialBackground;
    public GameObject continueButton;
    public GameObject confetti;

    public enum Steps
    {
        move,
        ball,
        dodge,
        kill,
        hit
    }

    public static TutorialManager tutorialManager;
    /// <summary>
    /// Step order is set in the inspector; texts needs at least seven entries, as Start reads
    /// texts[0] and NextStep reads up to texts[6].
    /// </summary>
    public List<Steps> steps;
    public List<string> texts;

    public int stepCount;

    private void Awake()
    {
        // Raised here and lowered only in Continue.
        GameManager.tutorial = true;
        tutorialManager = this;
    }

    private IEnumerator Start()
    {

        Melmenix.PlayerData.StartTime();
        AnalyticsManager.TutorialGame();

        GameManager.gameManager.fingerUpMove = true;
        // Ball and shadow stay hidden until the step after the dodge stage.
        Camera.main.GetComponent<CameraManager>().ChangeCameraPosition(2, null);

        ball.SetActive(false);
        ballShadow.SetActive(false);

        player.running = true;

        player.KillEvent += Player_KillEvent;
        player.DodgeEvent += Player_DodgeEvent;
        player.PickUpEvent += Player_PickUpEvent;
        player.HitEvent += Player_HitEvent;

        text.text = texts[0];

        // Start runs as a coroutine, so the background is hidden two seconds after setup.
        yield return new WaitForSeconds(2);
        tutorialBackground.SetActive(false);
    }


    private void Player_HitEvent()
    {
        NextStep(Steps.hit);
    }

    private void Player_PickUpEvent()
    {
        NextStep(Steps.ball);
    }

    private void Player_DodgeEvent()
    {
        NextStep(Steps.dodge);
    }

    private void Player_KillEvent(int obj)
    {
        NextStep(Steps.kill);
    }

    public void Move()
    {
        NextStep(Steps.move);
    }

    public void NextStep(Steps step)
    {
        if (stepCount >= steps.Count)
        {
            return;
        }

        // An action that is not the expected step is ignored; a dodge while the ball pick-up is
        // expected does nothing.
        if (steps[stepCount] != step)
        {
            return;
        }

        // The branch is chosen by stepCount before the increment, and each branch shows
        // texts[stepCount + 1].
        if (stepCount == 0)
        {
            text.text = texts[1];
            indicator.transform.position = new Vector3(5.87f, 0, -3.8f);
        }
        else if (stepCount == 1)
        {
            text.text = texts[2];
            indicator.gameObject.SetActive(false);
        }
        else if (stepCount == 2)
        {
            text.text = texts[3];
            ball.SetActive(true);
            ballShadow.SetActive(true);
        }
        else if (stepCount == 3)
        {
            text.text = texts[4];
            aI.gameObject.SetActive(true);
        }
        else if (stepCount == 4)
        {
            text.text = texts[5];
            aI.gameObject.SetActive(true);
        }
        else if (stepCount == 5)
        {
            // Reached only when steps has at least six entries; this branch ends the tutorial with
            // the win pose, confetti and continue button.
            text.text = texts[6];
            Camera.main.GetComponent<CameraManager>().ChangeCameraPosition(3, player.transform);
            player.GetComponent<Animator>().SetTrigger("win1");
            player.transform.rotation = Quaternion.Euler(0, 180, 0);
            player.won = true;
            continueButton.SetActive(true);

            Instantiate(confetti, player.transform.position + new Vector3(0, 5, 0), Quaternion.identity);
            Instantiate(confetti, player.transform.position + new Vector3(1.5f, 5, 0), Quaternion.identity);
            Instantiate(confetti, player.transform.position + new Vector3(-1.5f, 5, 0), Quaternion.identity);
            AnalyticsManager.TutorialGameTimeFinish(Melmenix.PlayerData.FinishTime());
        }

        // Analytics gets the count after the increment, so the first completed step reports 1.
        stepCount++;
        AnalyticsManager.TutorialGameStepFinish(stepCount);
    }

    public void Continue()
    {
        GameManager.tutorial = false;
        SceneManager.LoadScene(1);
    }
}
