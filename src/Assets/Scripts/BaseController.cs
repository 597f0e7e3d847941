/*
 * Movement, dodge, ball handling and stun and death logic for player and AI characters. Update
 * counts down the stun, cant-move, dodge-cooldown and dodge timers and sets speed from them, and
 * FixedUpdate moves along _moveDirection when the platform allows. Touching the ball either picks
 * up a free ball or, if someone else owns it, bounces it and calls GetHit. GetHit stuns on the
 * first hit and kills on a hit that lands while still stunned. Hits and kills are credited to the
 * ball's current owner through Hit and Kill, and the events announce each outcome.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BaseController : MonoBehaviour
{
    /// <summary>
    /// True for the whole stunDuration; a hit while it is true kills the character.
    /// </summary>
    public bool isStunned;

    /// <summary>
    /// Blocks movement, dodging and pickup. It can end before isStunned because it has its own
    /// timer, which taps shorten.
    /// </summary>
    public bool cantMove;

    public bool carryingBall;

    public bool inThrowingAnimation;

    public bool running;

    [SerializeField]
    private int _killCount;
    public int KillCount => _killCount;

    public bool won;

    private bool _dead;

    private bool _dodgeAvailable;

    /// <summary>
    /// False for 0.3 s after a throw so the thrower does not catch its own ball.
    /// </summary>
    private bool _canPickUp;

    /// <summary>
    /// Dodge cooldown remaining; _dodgeAvailable becomes true once it reaches zero.
    /// </summary>
    private float _dodgeTimer;

    private float _remainingStunDuration;

    private float _remainingDodgeDuration;

    private float _remainingCantMoveDuration;

    public GameObject stunEffect;

    public GameObject dodgeBar;

    public GameObject dodgeEffect;

    public GameObject hasBallIndicator;

    public bool playerCharacter;

    public float _speed;

    private Animator _animator;

    private Vector3 _moveDirection;

    /// <summary>
    /// Stars currently shown by the stun effect, compared each frame with the count computed from
    /// the remaining stun time.
    /// </summary>
    private int _currentStarCount;

    private Material dodgeBarMaterial;

    private UnityEngine.AI.NavMeshAgent agent;

    public delegate void Action();
    public event Action StunEvent;
    public event System.Action<Transform, Transform> DieEvent;
    public event Action PickUpEvent;
    public event Action DodgeEvent;
    public event System.Action<int> KillEvent;
    public event Action HitEvent;

    void Start()
    {
        _animator = GetComponent<Animator>();
        _speed = GameManager.gameManager.playerSpeed;
        _canPickUp = true;
        agent = GetComponent<UnityEngine.AI.NavMeshAgent>();

        // playerCharacter is only ever set to true here, never back to false.
        if (GetComponent<PlayerController>() != null)
        {
            playerCharacter = true;
        }

        // Renderer.material returns this renderer's own material instance, so setting _Angle
        // changes only this character's bar.
        dodgeBarMaterial = dodgeBar.GetComponent<MeshRenderer>().material;
    }

    void Update()
    {
        // All timers pause while the character is dead or throwing.
        if (_dead || inThrowingAnimation)
        {
            return;
        }

        if (_remainingStunDuration > 0)
        {
            _remainingStunDuration -= Time.deltaTime;

            // Maps the remaining stun time linearly from maxStarCount down to minStarCount,
            // subtracting 0.5 before rounding. With max 5, min 1, stunDuration 5 and 3 s left: 4 *
            // 0.6 + 1 - 0.5 = 2.9, which rounds to 3.
            int starCount = Mathf.RoundToInt((GameManager.gameManager.maxStarCountDuringStun - GameManager.gameManager.minStarCountDuringStun) * (_remainingStunDuration / GameManager.gameManager.stunDuration) + GameManager.gameManager.minStarCountDuringStun - 0.5f);

            // Stars are only removed, one per drop, and never added back.
            if (starCount < _currentStarCount)
            {
                stunEffect.GetComponent<StunEffect>().RemoveRandomStar();
                _currentStarCount = starCount;
            }
        }
        else
        {
            isStunned = false;
            _remainingStunDuration = 0;
            stunEffect.SetActive(false);
        }

        // Cant-move time runs separately from stun time, so the character can move again while
        // still counting as stunned.
        if (_remainingCantMoveDuration > 0)
        {
            _remainingCantMoveDuration -= Time.deltaTime;
            SetStunBar();
        }
        else
        {
            _animator.SetBool("isStunned", false);
            cantMove = false;
            _remainingCantMoveDuration = 0;

            if (playerCharacter)
            {
                UIManager.uiManager.TurnStunImageOff();
                UIManager.uiManager.breakStunText.gameObject.SetActive(false);
            }
        }

        if (_dodgeTimer > 0)
        {
            _dodgeTimer -= Time.deltaTime;

            // Equals _dodgeTimer / dodgeCD * 360, so it falls from 360 toward 0. With dodgeCD 2
            // and 0.5 s left, it is 90.
            dodgeBarMaterial.SetFloat("_Angle", 360 - (GameManager.gameManager.dodgeCD - _dodgeTimer) / GameManager.gameManager.dodgeCD * 360);
        }
        else
        {
            _dodgeTimer = 0;
            _dodgeAvailable = true;
        }

        if (_remainingDodgeDuration > 0)
        {
            _remainingDodgeDuration -= Time.deltaTime;
        }
        else
        {
            _remainingDodgeDuration = 0;
            dodgeEffect.SetActive(false);
        }

        // Speed returns to playerSpeed only once no dodge time and no cant-move time remain.
        if (_remainingDodgeDuration == 0 && _remainingCantMoveDuration == 0 && running == true)
        {
            _speed = GameManager.gameManager.playerSpeed;
        }

        // Halving only when speed equals playerSpeed keeps it from being halved again on later
        // frames.
        if (carryingBall && _speed == GameManager.gameManager.playerSpeed)
        {
            _speed = _speed / 2;
        }
    }

    void FixedUpdate()
    {
        if (_dead || inThrowingAnimation)
        {
            return;
        }

        // The step is applied only while InArea accepts this object and direction; otherwise it is
        // skipped.
        if (GameManager.currentPlatformInfo.InArea(gameObject, _moveDirection))
        {
            transform.position += _moveDirection * _speed * Time.fixedDeltaTime;
        }
    }

    public void Move(Vector3 direction)
    {
        if (inThrowingAnimation || cantMove || _dead || running == false)
        {
            return;
        }

        // Direction input is ignored during a dodge so the dodge keeps its own heading.
        if (_remainingDodgeDuration > 0)
        {
            return;
        }

        // With fingerUpMove, zero input stops the character. Without it, zero input keeps the last
        // direction, so movement continues.
        if (direction.normalized == Vector3.zero && GameManager.gameManager.fingerUpMove == true)
        {
            _speed = 0;
            GetComponent<Animator>().SetBool("running", false);
            return;
        }
        else if (GameManager.gameManager.fingerUpMove == true)
        {
            _speed = GameManager.gameManager.playerSpeed;
            GetComponent<Animator>().SetBool("running", true);
        }
        else if (direction.normalized == Vector3.zero)
        {
            return;
        }

        _moveDirection = direction.normalized;

        if (direction != Vector3.zero)
        {
            transform.forward = direction;
        }
    }

    public void Dodge(Vector3 direction)
    {
        // Requires a finished cooldown, a non-zero direction, free movement and a running game.
        if (_dodgeAvailable == false || inThrowingAnimation || direction == Vector3.zero || cantMove || running == false)
        {
            return;
        }

        _animator.SetTrigger("dodge");

        direction = direction.normalized;

        // The dodge moves through the normal path: dodgeSpeed along the dodge direction until
        // _remainingDodgeDuration runs out and Update restores playerSpeed.
        _remainingDodgeDuration = GameManager.gameManager.dodgeDuration;
        _moveDirection = direction;
        _speed = GameManager.gameManager.dodgeSpeed;
        _dodgeTimer = GameManager.gameManager.dodgeCD;
        _dodgeAvailable = false;
        dodgeEffect.SetActive(true);

        if (DodgeEvent != null)
        {
            DodgeEvent();
        }
        if (playerCharacter)
        {
            AudioManager.PlaySound("dodge");
        }
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.layer == LayerMask.NameToLayer("Ball"))
        {
            if (Ball.ball.canBePickedUp && !cantMove)
            {
                // AI characters cannot pick up the ball during the tutorial; _canPickUp and won
                // also block pickup.
                if (!playerCharacter && GameManager.tutorial)
                {
                    return;
                }
                if (_canPickUp && !won)
                {
                    PickBallUp();
                }
            }
            else if (!Ball.ball.canBePickedUp && !Ball.ball.CurrentOwnerIs(gameObject))
            {
                // A ball in flight owned by another character hits this one. GetHit runs before
                // ResetCurrentOwner because GetHit and Die look up the owner to credit the hit or
                // the kill.
                Ball.ball.Bounce(transform.position);
                GetHit();

                Ball.ball.ResetCurrentOwner();
            }
        }
    }

    private void PickBallUp()
    {
        carryingBall = true;

        if (playerCharacter)
        {
            hasBallIndicator.SetActive(true);

        }
        _canPickUp = false;
        
        _animator.SetBool("hasBall", true);
        Ball.ball.GetPickedUp(gameObject);

        if (PickUpEvent != null)
        {
            PickUpEvent();
        }
    }

    public void Throw(Vector3 direction)
    {
        if (direction.normalized == Vector3.zero)
        {
            return;
        }

        carryingBall = false;
        if (playerCharacter)
        {
            hasBallIndicator.SetActive(false);
        }
        // The Invoke string must match ResetInThrowAnimation. Update, FixedUpdate and Move are
        // blocked for that 1 s.
        inThrowingAnimation = true;
        Invoke("ResetInThrowAnimation", 1f);

        StartCoroutine(ResetCanPickUp());

        _animator.SetTrigger("throw");
        // The throw trigger is cleared after about one frame so that an unconsumed trigger does
        // not linger.
        StartCoroutine(ResetThrowTrigger());

        _animator.SetBool("hasBall", false);

        direction = direction.normalized;

        // The ball is released after three times the current frame time, about 0.05 s at 60 frames
        // per second.
        StartCoroutine(DelayThrow(direction));
    }

    private void ResetInThrowAnimation()
    {
        inThrowingAnimation = false;
    }

    private IEnumerator ResetThrowTrigger()
    {
        yield return new WaitForSeconds(Time.deltaTime);
        _animator.ResetTrigger("throw");
    }

    private IEnumerator ResetCanPickUp()
    {
        yield return new WaitForSeconds(0.3f);
        _canPickUp = true;
    }

    private IEnumerator DelayThrow(Vector3 direction)
    {
        yield return new WaitForSeconds(3 * Time.deltaTime);
        Ball.ball.Move(direction);
    }

    public void GetHit()
    {
        AudioManager.PlaySound("hit");

        // A second hit while isStunned kills; otherwise the character becomes stunned.
        if (isStunned)
        {
            Die();
        }
        else
        {
            _animator.SetBool("isStunned", true);
            isStunned = true;
            cantMove = true;
            _speed = 0;
            stunEffect.SetActive(true);
            stunEffect.GetComponent<StunEffect>().starCount = GameManager.gameManager.maxStarCountDuringStun;
            _currentStarCount = GameManager.gameManager.maxStarCountDuringStun;
            stunEffect.GetComponent<StunEffect>().Initialize();

            if (playerCharacter)
            {
                UIManager.uiManager.TurnStunImageOn();
                UIManager.uiManager.breakStunText.gameObject.SetActive(true);
            }

            // A player's cant-move time equals its stun time. An AI gets a random cant-move time
            // between aiStunDurationMin and aiStunDurationMax, while its stun time stays
            // stunDuration.
            if (playerCharacter)
            {
                _remainingStunDuration = GameManager.gameManager.stunDuration;
                _remainingCantMoveDuration = _remainingStunDuration;
            }
            else
            {
                _remainingStunDuration = GameManager.gameManager.stunDuration;
                _remainingCantMoveDuration = UnityEngine.Random.Range(GameManager.gameManager.aiStunDurationMin, GameManager.gameManager.aiStunDurationMax);
            }
            SetStunBar();

            if (StunEvent != null)
            {
                StunEvent();
            }

            // Needs the ball to still have an owner with a BaseController, which is why the caller
            // resets the owner only after GetHit.
            Ball.ball.GetCurrentOwner().GetComponent<BaseController>().Hit();
        }
    }

    public void Die()
    {
        _animator.SetTrigger("die");

        // The killer is the ball's current owner and is credited before this character is
        // disabled.
        Ball.ball.GetCurrentOwner().GetComponent<BaseController>().Kill();

        _dead = true;
        // Disabling the collider and agent stops further triggers and navigation during the 3 s
        // before the object is destroyed.
        GetComponent<Collider>().enabled = false;
        agent.enabled = false;
        stunEffect.SetActive(false);

        Destroy(gameObject, 3);

        if (playerCharacter)
        {
            UIManager.uiManager.TurnStunImageOff();
        }

        if (DieEvent != null)
        {
            DieEvent(transform, Ball.ball.GetCurrentOwner().transform);
        }
    }

    public void Kill()
    {
        _killCount++;
        if (KillEvent != null)
        {
            KillEvent(_killCount);
        }
    }

    public void Hit()
    {
        if (this.HitEvent != null)
        {
            HitEvent();
        }
    }

    public void ReduceStunTimer()
    {
        // Each tap cuts stunTapAmount from the cant-move time only. Breaking it fully also starts
        // the dodgeCDAfterStunBreak cooldown.
        _remainingCantMoveDuration -= GameManager.gameManager.stunTapAmount;
        SetStunBar();

        if (_remainingCantMoveDuration <= 0)
        {
            _dodgeTimer = GameManager.gameManager.dodgeCDAfterStunBreak;
            _dodgeAvailable = false;
        }
    }

    private void SetStunBar()
    {
        if (playerCharacter)
        {
            // The fill grows as cant-move time falls, on a fixed 5 s scale: 2 s left gives (5 - 2)
            // / 5 = 0.6.
            UIManager.uiManager.stunImage.fillAmount = (5f - _remainingCantMoveDuration) / 5f;
        }
    }

    public Vector3 GetMoveDirection()
    {
        return _moveDirection;
    }
}
