/*
 * Drives the game ball. While free, it slides along its throw direction each physics step and
 * checks each step against the current platform's area. When a step would leave that area, it
 * bounces. During a bounce it sinks and slows until it comes to rest. Other code passes it around
 * through GetPickedUp, which parents it to a player, and Move, which launches it from there. The
 * static ball field, canBePickedUp and the current owner are the state other scripts read. Update
 * keeps a shadow sprite under it.
 */
using Melmenix;
using UnityEngine;
public class Ball : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the last Ball to wake is the one other scripts reach.
    /// </summary>
    public static Ball ball;
    
    public bool isPickedUp;
    public bool canBePickedUp;
    
    public Vector3 throwLocation;
    

    public Transform shadow;
    public Vector3 rotateSpeed;

    private bool _bouncing;
    private float _speed;
    private Vector3 _throwDirection;
    private SphereCollider _sphereCollider;
    
    private GameObject _currentOwner;
    private GameObject _particleSystem;

    private void Awake()
    {
        ball = this;
        canBePickedUp = true;
        _sphereCollider = GetComponent<SphereCollider>();
        // Child 0 serves as the particle object. It is switched off on pickup and on at each
        // throw, unless SetParticle replaces it.
        _particleSystem = transform.GetChild(0).gameObject;
    }

    private void FixedUpdate()
    {
        if (!isPickedUp)
        {
            if (_bouncing)
            {
                // Speed starts at ballSpeed in Move and drops by ballSpeed per second only while
                // bouncing. So a bounce brings the ball to rest in about one second.
                if (_speed >= 0)
                {
                    _speed -= Time.fixedDeltaTime * GameManager.gameManager.ballSpeed;
                    // The ball sinks 6 units per second, clamped at 0.3. Once it is below
                    // maxBallHeightForStun it can be caught again.
                    var distance = transform.position.y - Time.fixedDeltaTime * 6;
                    if (distance < 0.3f)
                    {
                        distance = 0.3f;
                    }

                    if (distance < GameManager.gameManager.maxBallHeightForStun)
                    {
                        canBePickedUp = true;
                    }

                    transform.position =
                        new Vector3(transform.position.x, distance, transform.position.z);
                }
                else
                {
                    // Speed has gone negative, so the ball stops both moving and bouncing.
                    _bouncing = false;
                    _speed = 0;
                }
            }

            // The step is tested before it is applied. A step that leaves the platform is not
            // taken, and the ball bounces instead.
            if (GameManager.gameManager.currentPlatform.GetComponent<PlatformInfo>().InArea(gameObject,
                    _throwDirection * _speed * Time.fixedDeltaTime))
            {
                transform.position += _throwDirection * _speed * Time.fixedDeltaTime;
                transform.Rotate(rotateSpeed * _speed * Time.fixedDeltaTime);
            }
            else
            {
                Bounce();
            }
        }
    }

    private void Update()
    {
        
        shadow.position = transform.position.ChangeY(.1f);
        // Alpha rises as the ball drops: at y 2.3 it is 90, and at the 0.3 floor it is about 148.
        var alpha = 90 + (2.3f - transform.position.y) * 250/8.5f;
        shadow.GetComponent<SpriteRenderer>().color = new Color32(0, 0, 0, (byte)alpha);
    }

    public void GetPickedUp(GameObject player)
    {
        isPickedUp = true;
        canBePickedUp = false;
        _bouncing = false;
        _currentOwner = player;
        
        _particleSystem.SetActive(false);
        
        _sphereCollider.enabled = false;
        // While held, the ball follows the carrier at a fixed local offset with its collider
        // disabled.
        transform.parent = player.transform;
        transform.localPosition = new Vector3(.6f, 1.9f, 0);
        transform.rotation = Quaternion.identity;
    }

    /// <summary>
    /// Move calls this with false, so a thrown ball stays uncatchable until a bounce or the sinking
    /// height sets canBePickedUp.
    /// </summary>
    public void Reset(bool fullReset)
    {
        isPickedUp = false;
        _bouncing = false;
        transform.parent = null;
        if (fullReset) canBePickedUp = true;
    }

    public void Move(Vector3 direction)
    {
        _sphereCollider.radius = .75f;
        _sphereCollider.enabled = enabled;
        
        _particleSystem.SetActive(true);
        
        _throwDirection = direction;
        _speed = GameManager.gameManager.ballSpeed;
        throwLocation = transform.position;
        
        Reset(false);
    }

    public void Bounce()
    {
        _bouncing = true;
        _sphereCollider.radius = 1f;

        // The direction from the world origin to the ball serves as the surface normal. The
        // reflected direction is flattened to the ground plane and normalized.
        var bounceDirection = Vector3.Reflect(_throwDirection, transform.position.normalized);
        bounceDirection.y = 0;
        _throwDirection = bounceDirection.normalized;
        
        AudioManager.PlaySound("bounce");
        CreateImpact();
    }

    public void Bounce(Vector3 playerPosition)
    {
        _bouncing = true;
        canBePickedUp = true;
        _sphereCollider.radius = 1f;
        
        // Reverses the direction and turns it by a random whole angle from -120 to 119 degrees.
        // Unlike the other Bounce, this one plays no sound.
        _throwDirection = Quaternion.Euler(0, Random.Range(-120, 120), 0) * -_throwDirection;
        CreateImpact();
    }
    public float GetSpeed()
    {
        return _speed;
    }

    public bool CurrentOwnerIs(GameObject player)
    {
        if(_currentOwner != player) return false;
        return true;
    }

    public void ResetCurrentOwner()
    {
        _currentOwner = null;
    }

    public GameObject GetCurrentOwner()
    {
        return _currentOwner;
    }

    private void CreateImpact()
    {
        var impactGameObj = Instantiate(PrefabManager.prefabManager.impact);
        impactGameObj.transform.position = transform.position;
        impactGameObj.transform.rotation = Quaternion.identity;
        // Each impact object removes itself after two seconds.
        Destroy(impactGameObj,2);
    }

    public void SetParticle(Transform trans)
    {
        print(_particleSystem);
        print(trans.gameObject);
        _particleSystem = trans.gameObject;
    }
}
