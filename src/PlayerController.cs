/*
 * Drives the player in a side-scrolling runner. Each frame, Update picks the run speed from
 * distance or level, then sets the rigidbody velocity and animation from playerStates and
 * whichever ride is active. Input handlers and trigger callbacks change that state. Each power-up
 * sets its flags, speed bonus, layers and timer UI, then schedules its Cancel method through
 * DelayAction; that Cancel method undoes them. The fields cutRate and addRate add to runSpeed in
 * most states, and whatIsGround gains or loses the Water and Ground-Force layers as rides start
 * and end. Bananas fill a surf meter that also sets how far Enemy.Wave is placed.
 */
using System.Collections;
using UnityEngine;
using Color = UnityEngine.Color;

/// <summary>
/// Awake reads this required Rigidbody2D into rigid, which every movement method then writes to.
/// </summary>
[RequireComponent(typeof(Rigidbody2D))]
public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so with several players in a scene the last one awakened is the one
    /// reached through Instance.
    /// </summary>
    public static PlayerController Instance;

    [HideInInspector]
    public Rigidbody2D rigid;
    /// <summary>
    /// Update switches on this value every frame to decide horizontal speed, gravity and follow-up
    /// calls, so setting it is how the other methods change movement.
    /// </summary>
    public PlayerStates playerStates;
    public Vector2 gravity = new Vector2(0, -20);
    public float runSpeed;

    public float jumpSpeed;
    /// <summary>
    /// In endless mode, Update indexes this by travelled distance divided by distanceSteps, using
    /// the last entry once the distance passes the end of the array.
    /// </summary>
    public float[] runSpeeds;
    public float distanceSteps = 500;
    public AnimationControl animator;

    [HideInInspector]
    public bool haveKey;
    [HideInInspector]
    public bool haveBox;

    [Header("SETTIING FOR SUFT STATE")]
    public bool canbeSuft;
    [Tooltip("Suft")]
    public GameObject fxSurt;
    public float timeSuft = 1f;
    public float speedSuft = 5f;
    /// <summary>
    /// Bananas gathered toward the surf meter. UpdateSuftProcess caps it at sBananaRequire. It
    /// returns to 0 on Surf and on CancelAllTranform with resetBanana.
    /// </summary>
    private int sBananaCount;
    public int sBananaRequire = 5;

    [Header("SETTING GROUND CHECK")]
    public Transform groundCheck;
    public float groundedRadius;
    public LayerMask whatIsGround;
    /// <summary>
    /// Circle overlap at groundCheck. While riding the rhino the radius grows by rhinoRadius, so
    /// the mount counts as grounded from further away.
    /// </summary>
    public bool isGrounded
    {
        get
        {
            if (usingRhino)
            {
                return Physics2D.OverlapCircle(groundCheck.position, groundedRadius + rhinoRadius, whatIsGround);
            }
            else
            {
                return Physics2D.OverlapCircle(groundCheck.position, groundedRadius, whatIsGround);
            }
        }
        set { }
    }
    /// <summary>
    /// Casts groundedRadius + 3 downward, so it reports ground before the player touches it. Roll
    /// and CheckJumpDown use this to start landing animations early.
    /// </summary>
    private bool isGroundedToRun
    {
        get
        {
            return Physics2D.Raycast(groundCheck.position, Vector3.down, groundedRadius + 3, whatIsGround);
        }
        set { }
    }
    public Collider2D bodyCollider;

    public GameObject parachute;
    public Sprite[] parachutes;
    [Header("SETTING PARACHUTE")]
    public float parachuteScale = 0.05f;

    [Header("WHEN USING RHINO")]
    public bool usingRhino;
    public GameObject Rhino;
    /// <summary>
    /// Like the magnet, protect, double-banana, carpet and skateboard durations, this default is
    /// replaced in ResetState by the value for the current upgrade level.
    /// </summary>
    private float rhinoTime = 60f;
    public float rhinoRadius = 1f;
    public float rAddSpeed = 1f;

    [Header("WHEN USING APPLE")]
    public bool usingApple;
    public float appleTime = 10f;

    [Header("WHEN USING X2 BANANA")]
    public bool usingX2Banana;
    private float x2BananaTime = 10f;

    [Header("WHEN USING SKATEBOARD")]
    public bool usingSkateboard;
    private float skaterboardTime = 60f;
    public GameObject skateboard;
    public float sAddSpeed = 1f;

    [Header("WHEN USING BIRD")]
    public bool usingBird;
    private float birdTime = 10f;
    public GameObject Bird;
    public float jumpSpeedBird = 5f;

    [Header("WHEN USING FLYING CARPET")]
    public bool usingFlyingCarpet;
    public float flyingSensitivity = 2f;
    private float flyingTime = 5f;
    public GameObject flyingCarpet;
    public float fAddSpeed = 1f;

    [Header("WHEN USING PROTECT")]
    public bool usingProtect;
    private float protectTime = 5f;
    public GameObject protect;

    [Header("WHEN USING MAGNET")]
    public bool usingMagnet;
    private float magnetTime = 5f;
    public GameObject magnet;

    [Header("WHEN USING VINES")]
    public bool usingVines;
    [Tooltip("Tốc độ cộng thêm với tốc độ x hiện tại.")]
    public float speedXVines = 0;
    [Tooltip("Tốc độ cộng thêm với y khi buông dây")]
    public float speedYVines = 0;

    [Header("SOUND FX")]
    public AudioClip soundJump;
    public AudioClip soundSuft;
    public AudioClip soundDown;
    public AudioClip soundReborn;
    public AudioClip[] deadClips;
    public AudioClip soundFail;
    public AudioClip soundComplete;
    public PagePlay pagePlay;

    /// <summary>
    /// Endless distance saved by an earlier run. Start adds it to x, so the meter and the speed
    /// steps continue from there.
    /// </summary>
    private int startPoint = 0;

    /// <summary>
    /// Time.time at the last ResetState. Dead and the EndGame trigger report Time.time minus this
    /// as play time.
    /// </summary>
    private float lastTime = 0;

    /// <summary>
    /// Deaths the lucky charm can still absorb. ResetState sets it to 1 when the module is owned,
    /// and Dead spends it.
    /// </summary>
    private float totalLuckyCharm = 0;

    [HideInInspector]
    public float counterWObstacle = 0;

    [HideInInspector]
    public float counterWEnemy = 0;

    // Use this for initialization
    void Awake()
    {
        Instance = this;
        rigid = GetComponent<Rigidbody2D>();
        // With drag at 0, the horizontal speed that Update writes each frame isn't reduced between
        // frames.
        rigid.drag = 0;
        if (fxSurt)
        {
            // Zero scale keeps the surf effect invisible until Surf sets its scale to one.
            fxSurt.transform.localScale = Vector3.zero;
        }
    }

    void Start()
    {
        // Physics2D.gravity is global, so this changes gravity for every 2D body in the scene, not
        // just the player.
        Physics2D.gravity = gravity;
        ResetState();
        string distance = SaveLoadData.LoadData("EndlessMetter", true);
        // If the saved text doesn't parse, TryParse leaves startPoint at 0.
        int.TryParse(distance, out startPoint);
        // Writing back "0" means a saved distance carries over into one run only.
        SaveLoadData.SaveData("EndlessMetter", "0", true);
    }

    public void ResetState()
    {
        // Override mode cancels rides without a forced jump or sound change, and resetBanana
        // empties the surf meter.
        CancelAllTranform(true, true);
        CancelMagnet();
        CancelProtect();
        // Restores the draw order that a river death lowers to -7.
        animator.skeletonAnimation.gameObject.GetComponent<MeshRenderer>().sortingOrder = 2;
        lastTime = Time.time;
        // Each duration comes from the list entry at the matching upgrade level, so every level
        // value has to be a valid index into its list.
        magnetTime = Modules.listLevelMagnet[Modules.levelMagnet].effectItem;
        protectTime = Modules.listLevelProtect[Modules.levelProtect].effectItem;
        x2BananaTime = Modules.listLevel2XBanana[Modules.level2XBanana].effectItem;
        rhinoTime = Modules.listLevelRhino[Modules.levelRhino].effectItem;
        flyingTime = Modules.listLevelCarpet[Modules.levelCarpet].effectItem;
        skaterboardTime = Modules.listLevelSkateboard[Modules.levelSkateboard].effectItem;
        pagePlay.UpdateTimer(0);
        isCompleted = false;
        // With the water-bounce module and no bounce used yet, water counts as ground;
        // CancelSkateboard keeps the same rule when it removes the layer.
        if (Modules.waterBounce && jumpWaterCount == 0)
        {
            whatIsGround = whatIsGround | LayerMask.GetMask("Water");
        }
        if (Modules.luckyCharm)
        {
            totalLuckyCharm = 1;
        }
    }

    /// <summary>
    /// Clears both allowances, then grants them by ride and upgrade level. For example, rhino level
    /// 5 or higher gives enemy 2 and obstacle -1, levels 2 to 4 give 1 and -1, and lower levels or
    /// the bird give nothing.
    /// </summary>
    private void SetCounterCollision(ItemType itemType = ItemType.None)
    {
        counterWEnemy = 0;
        counterWObstacle = 0;
        switch (itemType)
        {
            case ItemType.Bird:
                break;
            case ItemType.Rhino:
                if (Modules.levelRhino >= 5)
                {
                    counterWEnemy = 2;
                    counterWObstacle = -1;
                }
                else if (Modules.levelRhino >= 2)
                {
                    counterWEnemy = 1;
                    counterWObstacle = -1;
                }
                break;
            case ItemType.FlyingCarpet:
                if (Modules.levelCarpet >= 5)
                {
                    counterWEnemy = 0.5f;
                    counterWObstacle = 0.5f;
                }
                else if (Modules.levelCarpet >= 2)
                {
                    counterWEnemy = 0;
                    counterWObstacle = 1;
                }
                break;
            case ItemType.Skateboard:
                if (Modules.levelSkateboard >= 5)
                {
                    counterWEnemy = 0.5f;
                    counterWObstacle = 0.5f;
                }
                else if (Modules.levelSkateboard >= 2)
                {
                    counterWEnemy = 0;
                    counterWObstacle = 1;
                }
                break;
        }
    }

    /// <summary>
    /// A hit first spends an allowance of its own kind if at least 1 is left. Otherwise that kind
    /// is zeroed and the other kind pays, floored at 0. For example, carpet level 5 starts at
    /// 0.5/0.5; one obstacle hit sets obstacle to 0 and enemy to -0.5, which is clamped to 0.
    /// Unknown type strings change nothing.
    /// </summary>
    public void UpdateCounterCollision(string type = "obstacle")
    {
        switch (type)
        {
            case "obstacle":
                if (counterWObstacle >= 1)
                {
                    counterWObstacle--;
                }
                else
                {
                    counterWObstacle = 0;
                    counterWEnemy--;
                    if (counterWEnemy < 0)
                    {
                        counterWEnemy = 0;
                    }
                }
                break;
            case "enemy":
                if (counterWEnemy >= 1)
                {
                    counterWEnemy--;
                }
                else
                {
                    counterWEnemy = 0;
                    counterWObstacle--;
                    if (counterWObstacle < 0)
                    {
                        counterWObstacle = 0;
                    }
                }
                break;
            default:
                break;
        }
    }

    void Update()
    {
        if (Modules.runEndless)
        {
            // The int cast truncates, so distance advances in whole units. lastd starts at -1, so
            // on the first frame lastd is set equal to dis and the delta credited is 0.
            int dis = (int)(transform.position.x + startPoint);
            if (lastd == -1)
            {
                lastd = dis;
            }

            pagePlay.UpdateMetter(dis);
            // Only one task gets each frame's distance, chosen in this order: bird, carpet, rhino,
            // skateboard, then on foot.
            if (usingBird)
            {
                Achievements.CheckTaskCollectStupidBird(dis - lastd);
            }
            else if (usingFlyingCarpet)
            {
                Achievements.CheckTaskRunFlying(dis - lastd);
            }
            else if (usingRhino)
            {
                Achievements.CheckTaskRunRhino(dis - lastd);
            }
            else if (usingSkateboard)
            {
                Achievements.CheckTaskRunSkateboard(dis - lastd);
            }
            else
            {
                Achievements.CheckTaskRunMarathon(dis - lastd);
            }
            lastd = dis;
        }
        else
        {
            // Level mode reports progress as a percentage of the map length. For example, x 150 on
            // a 600 map gives 25.
            var process = transform.position.x / GroundController.Instance.mapLenght * 100;
            pagePlay.UpdateProcess(process);
        }

        if (Modules.runEndless)
        {
            // Subtracting the remainder before dividing gives the whole number of steps. For
            // example, startPoint 1000 plus x 234 with distanceSteps 500 gives (1234 - 234) / 500
            // = 2, so runSpeeds[2] is used.
            int speedStep = (int)(((startPoint + transform.position.x) - ((startPoint + transform.position.x) % distanceSteps)) / distanceSteps);
            if (speedStep >= runSpeeds.Length)
                speedStep = runSpeeds.Length - 1;

            runSpeed = runSpeeds[speedStep];
        }
        else
        {
            // Outside endless mode, speed grows with level: level 20 gives 5 + 20 × 0.05 = 6.
            runSpeed = 5f + Modules.levelRun * 0.05f;
        }
        // The carpet ignores the state machine. Gravity stays zero and the return skips everything
        // below, so vertical motion comes only from Draging and InputRelease.
        if (usingFlyingCarpet)
        {
            rigid.gravityScale = 0;
            animator.Play("flying_carpet", true);
            return;
        }

        switch (playerStates)
        {
            case PlayerStates.Idle:
                rigid.velocity = new Vector2(0, rigid.velocity.y);
                break;
            case PlayerStates.Dead:
                // After the EndGame trigger, the player is in Dead state but keeps running off at
                // runSpeed. A real death only stops horizontal motion.
                if (isCompleted)
                {
                    animator.Play("run", true, 1.5f);
                    rigid.velocity = new Vector2(runSpeed, rigid.velocity.y);
                }
                else
                {
                    rigid.velocity = new Vector2(0, rigid.velocity.y);
                }
                break;
            case PlayerStates.Parachute:
                // Reduced gravity slows the fall. Run changes state only on the ground, since in
                // the air it goes to FloatingAnimator, which leaves Parachute alone, so gliding
                // lasts until landing.
                rigid.velocity = new Vector2(runSpeed + cutRate + addRate, rigid.velocity.y);
                rigid.gravityScale = parachuteScale;
                if (rigid.velocity.y <= 0)
                {
                    Run();
                }
                break;
            case PlayerStates.Jump:

                rigid.velocity = new Vector2(runSpeed + cutRate + addRate, rigid.velocity.y);
                // The landing check starts only once the player is no longer rising. Vines and the
                // bird warm-up skip it. A bird rider goes to Run, which ends the bird ride if
                // grounded.
                if (rigid.velocity.y <= 0 && !usingVines && !isWaitingBird)
                {
                    if (usingBird)
                    {
                        Run();
                    }
                    else
                    {
                        CheckJumpDown();
                    }
                }
                break;
            case PlayerStates.Surf:
                rigid.velocity = new Vector2(speedSuft, 0);
                animator.Play("Surfing", true);
                break;
            case PlayerStates.Down:
                rigid.velocity = new Vector2(runSpeed + cutRate + addRate, rigid.velocity.y);
                // isRolling blocks repeated Roll calls while the roll animation from the first
                // call is still running.
                if (rigid.velocity.y <= 0 && !isRolling)
                {
                    Roll();
                }
                break;
            default:
                // Run and any state not listed keep running speed and call Run every frame, which
                // also plays the air animation when the ground drops away.
                rigid.velocity = new Vector2(runSpeed + cutRate + addRate, rigid.velocity.y);
                Run();
                break;
        }
        if (parachute)
        {
            // Shows the parachute object only while in the Parachute state.
            parachute.SetActive(playerStates == PlayerStates.Parachute);
        }
        if (usingBird)
        {
            animator.Play("monkey_riding_bird", true);
        }
        if (usingSkateboard)
        {
            animator.Play("windsurfing", true);
        }
        // Puts gravity back to normal whenever the carpet object is still active but its flag is
        // off.
        if (!usingFlyingCarpet && flyingCarpet.activeSelf)
        {
            rigid.gravityScale = 1;
        }
        if (usingRhino)
        {
            animator.Play("monkey_riding", true);
        }
        // These two checks keep the surf effect's visibility matched to the Surf state.
        if (playerStates == PlayerStates.Surf && false == fxSurt.activeSelf)
        {
            fxSurt.SetActive(true);
        }
        if (playerStates != PlayerStates.Surf && fxSurt.activeSelf)
        {
            fxSurt.SetActive(false);
        }

        // On level 1, once surfing is no longer available (or the level is done), the surf
        // tutorial panel is hidden. OnShowTutorial is set back to true so UpdateSuftProcess can
        // show the panel again the next time the meter fills.
        if (Modules.levelRun == 1)
        {
            if ((!canbeSuft || isCompleted)
                && !usingFlyingCarpet && !DataManager.Instance.OnShowTutorial)
            {
                pagePlay.tutorial.SetActive(false);
                DataManager.Instance.OnShowTutorial = true;
            }
        }
    }

    private Coroutine coroutineCutRate;
    private float cutRate = 0;
    private float addRate = 0;
    /// <summary>
    /// cutRate is added to the running speed in the moving states for inTime seconds. A new call
    /// replaces the value and stops the previous reset timer, so only the latest duration counts.
    /// </summary>
    public void CutRate(float cut, float inTime)
    {
        cutRate = cut;
        if (coroutineCutRate != null)
        {
            StopCoroutine(coroutineCutRate);
        }
        coroutineCutRate = StartCoroutine(DelayAction(inTime, () =>
        {
            cutRate = 0;
        }));
    }

    public void Run()
    {
        // Dead, carpet, Down, rolling, vines and the bird warm-up each keep their own motion, so
        // Run leaves them untouched.
        if (playerStates == PlayerStates.Dead || usingFlyingCarpet
            || playerStates == PlayerStates.Down || isRolling
            || usingVines || isWaitingBird)
        {
            return;
        }

        if (isGrounded)
        {
            // Skateboard and rhino have their own looping animations set in Update.
            if (!usingSkateboard && !usingRhino)
            {
                animator.Play("run", true, 1.5f);
            }
            playerStates = PlayerStates.Run;
            rigid.gravityScale = 1;

            // Touching ground while on the bird ends the bird ride.
            if (usingBird)
            {
                CancelBird();
            }
            if (usingSkateboard)
            {
                var ani = skateboard.GetComponent<AnimationControl>();
                // A short ray under the feet picks the board animation: the water animation if the
                // hit collider is tagged Water, otherwise the ground animation.
                var ray = Physics2D.Raycast(groundCheck.position, Vector3.down, 0.5f, whatIsGround);
                if (ray && ray.collider.tag == "Water")
                {
                    ani.Play("water", true);
                }
                else
                {
                    ani.Play("ground", true);
                }
            }
        }
        else
        {
            // FloatingAnimator calls Run back only when grounded, and this branch runs only when
            // not grounded, so the two calls don't loop.
            FloatingAnimator();
        }
    }

    [HideInInspector]
    public bool isRolling = false;

    private Coroutine coroutineRoll;
    /// <summary>
    /// Uses the longer ray, so the roll starts just before contact. The state stays Down until the
    /// 0.75 s timer moves it to Run. Another roll stops the older timer first. Riders switch to Run
    /// at once.
    /// </summary>
    public void Roll()
    {
        if (isGroundedToRun)
        {
            if (!usingSkateboard && !usingRhino)
            {
                animator.Play("jump_down", true, 1.25f);
                isRolling = true;
                if (coroutineRoll != null)
                {
                    StopCoroutine(coroutineRoll);
                }
                coroutineRoll = StartCoroutine(DelayAction(0.75f, () =>
                {
                    // A surf started during the roll keeps its state; only the rolling flag is
                    // cleared.
                    if (playerStates == PlayerStates.Surf)
                    {
                        isRolling = false;
                        return;
                    }
                    if (isRolling
                        && playerStates != PlayerStates.Dead)
                    {
                        isRolling = false;
                        playerStates = PlayerStates.Run;
                        FloatingAnimator();
                    }
                }));
            }
            else
            {
                playerStates = PlayerStates.Run;
            }

            rigid.gravityScale = 1;

            if (usingBird)
            {
                CancelBird();
            }
        }
        else
        {
            FloatingAnimator();
        }
    }

    /// <summary>
    /// Called every falling frame from Update. Once ground is within the ray range, it plays the
    /// landing animation, then clears rolling and runs.
    /// </summary>
    private void CheckJumpDown()
    {
        if (usingVines && playerStates == PlayerStates.Dead) return;
        if (isGroundedToRun && playerStates == PlayerStates.Jump)
        {
            animator.Play("jump_ down_2", false, 1, () =>
            {
                isRolling = false;
                Run();
            });
        }
    }

    /// <summary>
    /// Water bounces used so far. It is 0 until WaitWaterJump's delay completes, and the water
    /// layer is added as ground only while it is 0.
    /// </summary>
    [HideInInspector]
    public int jumpWaterCount = 0;
    private bool isWaitingWaterJump = false;
    /// <summary>
    /// True while the first water bounce is still available, and during the one-second wait that
    /// WaitWaterJump starts before counting it as used.
    /// </summary>
    public bool CheckWaterJump()
    {
        if ((Modules.waterBounce && jumpWaterCount == 0) || isWaitingWaterJump)
        {
            return true;
        }
        return false;
    }

    public void WaitWaterJump()
    {
        isWaitingWaterJump = true;
        StartCoroutine(DelayAction(1f, () =>
        {
            jumpWaterCount++;
            isWaitingWaterJump = false;
        }));
    }

    private int jumpCount = 0;
    public void Jump()
    {
        if (playerStates == PlayerStates.Dead)
        {
            return;
        }
        isRolling = false;

        // In the air on the bird, each press gives a flap at jumpSpeedBird.
        if (usingBird && !isGrounded)
        {
            Jump(jumpSpeedBird);
        }

        // A grounded jump is always allowed. With the apple or air bounce, one extra jump is
        // allowed in the air. Jump(float) counts jumps, so the grounded jump makes jumpCount 1,
        // the air jump makes it 2, and further presses are refused until landing resets it.
        if (!usingFlyingCarpet && (isGrounded
            || (usingApple && jumpCount <= 1)
            || (Modules.airBounce && jumpCount <= 1)))
        {
            // Zeroing vertical speed first makes the air jump reach the same height however fast
            // the player was falling.
            rigid.velocity = new Vector2(rigid.velocity.x, 0);
            rigid.gravityScale = 1;
            float jspeed = 0;
            if (usingSkateboard || usingRhino)
            {
                // Riders get 3 added to the jump speed.
                jspeed = 3f;
            }
            if (isGrounded)
            {
                jumpCount = 0;
            }
            if (jumpCount == 0)
            {
                Jump(jumpSpeed + jspeed);
            }
            else
            {
                Jump((jumpSpeed + jspeed) * 1f);
            }
        }

    }

    public void Jump(float v = 0)
    {
        if (playerStates == PlayerStates.Dead || playerStates == PlayerStates.Surf || usingFlyingCarpet)
        {
            return;
        }
        // 0 means the default jumpSpeed, so a call can't ask for zero vertical speed. CancelVines
        // relies on this when speedYVines is 0.
        if (v == 0)
        {
            v = jumpSpeed;
        }

        rigid.velocity = new Vector2(rigid.velocity.x, v);
        // Every accepted jump increments jumpCount, including bird flaps and forced jumps when a
        // ride ends. Only Jump() resets it, and only on the ground.
        playerStates = PlayerStates.Jump;
        jumpCount++;
        if (!usingSkateboard && !usingRhino && !usingBird)
        {
            if (jumpCount == 1)
            {
                // The loop animation follows only if the player is still airborne, still jumping
                // and not rolling when the launch animation ends.
                animator.Play("jump_up", false, 1, () =>
                {
                    if (!isGrounded && playerStates == PlayerStates.Jump
                        && !isRolling)
                    {
                        animator.Play("jump", true);
                    }
                });
            }
            else
            {
                if (usingApple || Modules.airBounce)
                {
                    if (!isGrounded)
                    {
                        animator.Play("jump_down", false, 1.45f, () =>
                        {
                            if (!isGrounded && playerStates == PlayerStates.Jump
                                && !isRolling)
                            {
                                animator.Play("jump_down", false, 1.45f);
                            }
                        });
                    }
                    // Returns here, so air jumps with the apple or air bounce reach neither the
                    // skateboard block nor the jump sound below.
                    return;
                }
                else
                {
                    animator.Play("jump_down", false, 1.25f, () =>
                    {
                        if (!isGrounded && playerStates == PlayerStates.Jump
                            && !isRolling)
                        {
                            animator.Play("jump", false);
                        }
                    });
                }
            }
        }
        if (usingSkateboard)
        {
            var ani = skateboard.GetComponent<AnimationControl>();
            float time = 0;
            // Picks one of two board spin animations at random. Play returns its length, and a
            // length of 0 skips the board dip.
            if (Random.value <= 0.5f)
            {
                time = ani.Play("xoay1", false, 1);
            }
            else
            {
                time = ani.Play("xoay2", false, 1);
            }

            if (time > 0)
            {
                // Lowers the board's first child to local y -0.3 during the spin, and the delayed
                // call raises it back to 0.
                iTween.MoveTo(skateboard.transform.GetChild(0).gameObject, iTween.Hash("y", -0.3f, "isLocal", true, "time", 0.5f));

                StartCoroutine(DelayAction(time, () =>
                {
                    iTween.MoveTo(skateboard.transform.GetChild(0).gameObject, iTween.Hash("y", 0f, "isLocal", true, "time", 0.5f));
                    // The ride may have ended during the spin; then the board is only raised back,
                    // with no animation change.
                    if (!usingSkateboard) return;
                    if (isGrounded)
                    {
                        var ray = Physics2D.Raycast(groundCheck.position, Vector3.down, 0.5f, whatIsGround);
                        if (ray && ray.collider.tag == "Water")
                        {
                            ani.Play("water", true);
                        }
                        else
                        {
                            ani.Play("ground", true);
                        }
                    }
                    else
                    {
                        ani.Play("jump", true);
                    }
                }));
            }
        }

        AudioSource.PlayClipAtPoint(soundJump, Camera.main.transform.position, Modules.soundSetting);
    }

    /// <summary>
    /// Carpet steering: vertical speed is proportional to the gap between the target and the body.
    /// For example, target y 3, body y 1 and sensitivity 2 give 4 upward, shrinking as the gap
    /// closes. cutRate is not applied here.
    /// </summary>
    public void Draging(Vector2 vector)
    {
        rigid.velocity = new Vector2(runSpeed + addRate, (vector.y - rigid.position.y) * flyingSensitivity);
    }

    public void Parachute()
    {
        if (usingBird || usingVines || playerStates == PlayerStates.Dead
            || usingFlyingCarpet || usingRhino || usingSkateboard || playerStates == PlayerStates.Surf)
        {
            return;
        }

        // Opens only while falling from a jump. Update then keeps the horizontal speed and applies
        // parachuteScale gravity.
        if (playerStates == PlayerStates.Jump && !isGrounded)
        {
            if (rigid.velocity.y <= 0)
            {
                animator.Play("fly", true, 1.5f);
                playerStates = PlayerStates.Parachute;

                rigid.velocity = new Vector2(runSpeed + cutRate + addRate, 0);
            }
        }
    }

    public void Surf(bool isForced = false)
    {
        if (playerStates == PlayerStates.Dead || usingFlyingCarpet)
        {
            return;
        }
        // Unforced surfing needs a full meter; Dead (after a lucky charm) and UsingRevival force
        // it.
        if (!isForced && !canbeSuft)
        {
            return;
        }
        playerStates = PlayerStates.Surf;
        // Emptying the meter makes canbeSuft false and moves the wave to its far tier through
        // UpdateSuftProcess.
        sBananaCount = 0;
        UpdateSuftProcess();
        pagePlay.CheckSurfing();
        animator.Play("Surfing", true);
        if (fxSurt)
        {
            fxSurt.SetActive(true);
            fxSurt.transform.localScale = Vector3.one;
            AudioSource.PlayClipAtPoint(soundSuft, Camera.main.transform.position, Modules.soundSetting);
        }

        // The velocity before surfing is kept so CancelSuft can restore a fall that the surf
        // interrupted.
        var oldV = rigid.velocity;
        rigid.velocity = new Vector2(speedSuft, 0);
        rigid.gravityScale = 0;

        StartCoroutine(DelayAction(timeSuft, () =>
        {
            // If the state changed before the timer ran out, this surf was already ended
            // elsewhere, so nothing is undone.
            if (playerStates != PlayerStates.Surf
                || playerStates == PlayerStates.Dead)
            {
                return;
            }
            CancelSuft(oldV);
            // Without graphics this gives 1.5 s of protection, unless protection is already on, in
            // which case it's left as is.
            UsingProtect(false, false);
        }));
    }

    public void CancelSuft(Vector2 oldV)
    {
        rigid.gravityScale = 1;

        // On ground the surf turns into a run. In the air, a saved downward velocity is restored
        // and the state becomes Jump. EndGame passes zero, so no velocity is restored there.
        if (isGrounded)
        {
            Run();
        }
        else
        {
            if (oldV.y < 0)
            {
                rigid.velocity = oldV;
            }
            playerStates = PlayerStates.Jump;
        }
        if (fxSurt)
        {
            // The effect is hidden 0.3 s later, not at once.
            StartCoroutine(DelayAction(0.3f, () =>
            {
                fxSurt.SetActive(false);
            }));
        }
    }

    public void Down()
    {
        if (usingFlyingCarpet || usingBird || playerStates == PlayerStates.Dead
            || playerStates == PlayerStates.Down || playerStates == PlayerStates.Surf)
        {
            return;
        }

        RaycastHit2D hit;
        // Looks up to 25 units down for the surface below. If it is a one-way platform, the
        // Player, Skateboard and Transform layers are removed from its collider mask so the player
        // falls through.
        hit = Physics2D.Raycast(groundCheck.position, Vector3.down, 25, whatIsGround);
        if (hit)
        {
            var platform = hit.transform.GetComponent<PlatformEffector2D>();
            if (platform != null)
            {
                var pEffector = hit.transform.GetComponent<EffectorPassThrough>();
                if (pEffector)
                {
                    pEffector.resetMask = false;
                    pEffector.wasEnable = true;
                }
                platform.colliderMask &= ~LayerMask.GetMask("Player");
                platform.colliderMask &= ~LayerMask.GetMask("Skateboard");
                platform.colliderMask &= ~LayerMask.GetMask("Transform");
                AudioSource.PlayClipAtPoint(soundDown, Camera.main.transform.position, Modules.soundSetting);

                // This method never adds the layers back to the mask itself. After one second it
                // only sets resetMask back to true on the EffectorPassThrough.
                StartCoroutine(DelayAction(1, () =>
                {
                    if (pEffector)
                    {
                        pEffector.resetMask = true;
                    }
                }));
            }
        }

        playerStates = PlayerStates.Down;
        // The Down state applies even when no platform is hit. Gravity scale 5 gives a fast drop,
        // and Update rolls on landing.
        rigid.gravityScale = 5;
    }

    private Rigidbody2D lastVines = null;
    public void ChangeToVines(Rigidbody2D rigidbody2D)
    {
        if (playerStates == PlayerStates.Dead)
        {
            return;
        }
        // Grabbing the vine just used is ignored, so touching the same vine again after release
        // does nothing.
        if (lastVines == rigidbody2D)
        {
            return;
        }
        lastVines = rigidbody2D;
        // The vine is made dynamic and pinned to the player by the HingeJoint2D, so they swing
        // together. addRate adds the vine speed bonus.
        rigidbody2D.bodyType = RigidbodyType2D.Dynamic;
        GetComponent<HingeJoint2D>().connectedBody = rigidbody2D;
        GetComponent<HingeJoint2D>().enabled = true;
        addRate = speedXVines;
        usingVines = true;
        pagePlay.CheckTeeter();
        animator.Play("swing", true);

        // The swing lasts half a second, then CancelVines releases it unless the player died
        // meanwhile.
        StartCoroutine(DelayAction(0.5f, () =>
        {
            if (playerStates == PlayerStates.Dead)
            {
                return;
            }
            CancelVines();
        }));
    }

    public void CancelVines()
    {
        GetComponent<HingeJoint2D>().enabled = false;
        GetComponent<HingeJoint2D>().connectedBody = null;
        animator.Play("jump", true);
        addRate = 0;
        usingVines = false;
        // Releasing while moving downward gives an upward push. With speedYVines at 0, Jump uses
        // jumpSpeed instead.
        if (rigid.velocity.y < 0)
        {
            Jump(speedYVines);
        }
    }

    /// <summary>
    /// A spare lucky charm absorbs the death and gives a short protection window with no shield
    /// graphic. A wave hit also forces surfing. No death comes while protected.
    /// </summary>
    public void Dead(string type = "")
    {
        if (usingProtect)
        {
            return;
        }
        if (Modules.luckyCharm)
        {
            if (totalLuckyCharm > 0)
            {
                UsingProtect(false, false, 0.5f);
                totalLuckyCharm--;
                if (type == EnemyType.Wave.ToString())
                {
                    Surf(true);
                }
                return;
            }
        }

        // A rhino or skateboard absorbs the hit: every ride is cancelled with its sound switched
        // back, and the player survives.
        bool wasRhinoOrSkateboard = usingRhino || usingSkateboard;
        CancelAllTranform(false);
        if (wasRhinoOrSkateboard)
        {
            return;
        }
        if (playerStates == PlayerStates.Dead)
        {
            return;
        }
        // A real death silently cancels every ride, empties the surf meter and turns off magnet
        // and protection.
        CancelAllTranform(true, true);
        CancelMagnet();
        CancelProtect();
        string aniName = "die1";

        if (type == ObstacleType.Fire.ToString())
        {
            aniName = "die4";
        }
        else if (type == ObstacleType.StoneColumn.ToString()
                || type == ObstacleType.Cliff.ToString())
        {
            if (UnityEngine.Random.value <= 0.5f)
            {
                aniName = "die2";
            }
            else
            {
                aniName = "die3";
            }
            // deadClips needs at least one clip for these two obstacle types.
            AudioSource.PlayClipAtPoint(deadClips[0], Camera.main.transform.position, Modules.soundSetting);
        }

        print("call dead by " + type);

        // The save-level page and play time appear only after the death animation finishes.
        animator.Play(aniName, false, 1, () =>
        {
            print("recall");
            pagePlay.ShowSaveLevel();
            pagePlay.UpdateTimePlay(Time.time - lastTime);
        });
        playerStates = PlayerStates.Dead;
        rigid.velocity = new Vector2(0, -5);  //mac dinh di xuong
        // A lower sorting order draws the body behind other sprites. ResetState and UsingRevival
        // set it back to 2.
        if (type == ObstacleType.River.ToString())
        {
            animator.skeletonAnimation.gameObject.GetComponent<MeshRenderer>().sortingOrder = -7;
        }
    }

    public void ChangeToSkateboard()
    {
        usingSkateboard = true;
        // Water becomes ground, so the board rides on it.
        whatIsGround = whatIsGround | LayerMask.GetMask("Water");
        skateboard.SetActive(usingSkateboard);
        Achievements.CheckTaskCollectSkateboard();

        // The body collider's object is hidden for the whole ride.
        bodyCollider.gameObject.SetActive(false);

        // A second pickup restarts the timer instead of stacking a second one.
        if (coroutineSkateboard != null)
        {
            StopCoroutine(coroutineSkateboard);
        }
        // When time runs out the board is dropped without a jump, followed by 1.5 s of protection
        // without the graphic.
        coroutineSkateboard = StartCoroutine(DelayAction(skaterboardTime, () =>
        {
            CancelSkateboard();
            UsingProtect(false, false);
        }));
        animator.Play("windsurfing", true);
        pagePlay.UpdateTimer(skaterboardTime, ItemType.Skateboard);
        addRate = sAddSpeed;
        SoundsInGame.Instance.ChangeSound(true);
        SetCounterCollision(ItemType.Skateboard);
    }
    private Coroutine coroutineSkateboard;

    public void CancelSkateboard(bool isForced = false, bool isOverride = false)
    {
        // Water stays ground only while the water-bounce module still has its first bounce,
        // matching ResetState.
        if (!Modules.waterBounce || jumpWaterCount != 0)
        {
            whatIsGround = whatIsGround & ~LayerMask.GetMask("Water");
        }

        usingSkateboard = false;
        skateboard.SetActive(usingSkateboard);

        addRate = 0;
        bodyCollider.gameObject.SetActive(true);
        if (coroutineSkateboard != null)
        {
            StopCoroutine(coroutineSkateboard);
        }
        // Override mode (used by CancelAllTranform) skips both the forced jump and the sound
        // switch-back.
        if (!isOverride)
        {
            if (isForced)
            {
                Jump(jumpSpeed);
            }
            SoundsInGame.Instance.ChangeSound(false);
        }
        pagePlay.UpdateTimer(0, ItemType.None);
        SetCounterCollision(ItemType.None);
    }

    private Coroutine coroutineFlyingCarpet;

    public void ChangeToFlyingCarpet()
    {
        usingFlyingCarpet = true;
        flyingCarpet.SetActive(usingFlyingCarpet);
        Achievements.CheckTaskCollectFlying();
        animator.Play("flying_carpet", true);
        pagePlay.UpdateTimer(flyingTime, ItemType.FlyingCarpet);

        if (coroutineFlyingCarpet != null)
        {
            StopCoroutine(coroutineFlyingCarpet);
        }
        // On expiry CancelFlyingCarpet(true) runs. It clears usingFlyingCarpet before calling
        // Jump, so Jump's carpet check doesn't block the exit jump.
        coroutineFlyingCarpet = StartCoroutine(DelayAction(flyingTime, () =>
        {
            CancelFlyingCarpet(true);
            UsingProtect(false, false);
        }));
        addRate = fAddSpeed;
        SoundsInGame.Instance.ChangeSound(true);
        SetCounterCollision(ItemType.FlyingCarpet);
    }

    public void CancelFlyingCarpet(bool isForced = false, bool isOverride = false)
    {
        rigid.gravityScale = 1;
        usingFlyingCarpet = false;
        flyingCarpet.SetActive(usingFlyingCarpet);
        addRate = 0;
        if (coroutineFlyingCarpet != null)
        {
            StopCoroutine(coroutineFlyingCarpet);
        }
        if (!isOverride)
        {
            if (isForced)
            {
                Jump(jumpSpeed);
            }
            SoundsInGame.Instance.ChangeSound(false);
        }
        pagePlay.UpdateTimer(0, ItemType.None);
        SetCounterCollision(ItemType.None);
    }

    private Coroutine coroutineRhino;
    public void ChangeToRhino()
    {
        print("tê giác 1 sừng");
        usingRhino = true;
        Rhino.SetActive(usingRhino);
        Achievements.CheckTaskCollectRhino();

        SoundsInGame.Instance.ChangeSound(true);
        animator.Play("monkey_riding", true);
        pagePlay.UpdateTimer(rhinoTime, ItemType.Rhino);
        // As with the skateboard, the body collider's object is off while riding. isGrounded also
        // uses a larger radius during this ride.
        bodyCollider.gameObject.SetActive(false);

        if (coroutineRhino != null)
        {
            StopCoroutine(coroutineRhino);
        }
        // A new pickup replaces the pending expiry. On expiry the player jumps off and gets short
        // protection.
        coroutineRhino = StartCoroutine(DelayAction(rhinoTime, () =>
        {
            CancelRhino(true);
            UsingProtect(false, false);
        }));
        addRate = rAddSpeed;
        SetCounterCollision(ItemType.Rhino);
    }

    public void CancelRhino(bool isForced = false, bool isOverride = false)
    {
        usingRhino = false;
        Rhino.SetActive(usingRhino);
        addRate = 0;
        bodyCollider.gameObject.SetActive(true);

        if (coroutineRhino != null)
        {
            StopCoroutine(coroutineRhino);
        }
        if (!isOverride)
        {
            if (isForced)
            {
                Jump(jumpSpeed);
            }
            SoundsInGame.Instance.ChangeSound(false);
        }
        pagePlay.UpdateTimer(0, ItemType.None);
        SetCounterCollision(ItemType.None);
    }

    bool isWaitingBird = false;
    private Coroutine coroutineBird;
    public void ChangeToBird()
    {
        usingBird = true;
        // For one second isWaitingBird blocks Run and the landing checks, and CancelBird ignores
        // non-override cancels, so the ride can't end while the player is still on the ground.
        isWaitingBird = true;
        animator.Play("monkey_riding_bird", true);
        Bird.SetActive(usingBird);
        SoundsInGame.Instance.ChangeSound(true);
        StartCoroutine(DelayAction(1f, () =>
        {
            isWaitingBird = false;
            // A ride cancelled with override during the warm-up gets no timer and no layer change.
            if (!usingBird) return;
            // Ground-Force stops counting as ground for the flight; CancelBird adds it back.
            whatIsGround = whatIsGround & ~LayerMask.GetMask("Ground-Force");
            pagePlay.UpdateTimer(birdTime, ItemType.Bird);
            Achievements.CheckTaskCollectStupidBird();
            SetCounterCollision(ItemType.Bird);
            if (coroutineBird != null)
            {
                StopCoroutine(coroutineBird);
            }
            coroutineBird = StartCoroutine(DelayAction(birdTime, () =>
            {
                CancelBird(true);
                UsingProtect(false, false);
            }));
        }));
    }

    public void CancelBird(bool isForced = false, bool isOverride = false)
    {
        if (isWaitingBird && !isOverride)
        {
            return;
        }

        whatIsGround = whatIsGround | LayerMask.GetMask("Ground-Force");

        usingBird = false;
        pagePlay.UpdateTimer(0, ItemType.None);
        Bird.SetActive(usingBird);
        if (coroutineBird != null)
        {
            StopCoroutine(coroutineBird);
        }
        if (!isOverride)
        {
            SoundsInGame.Instance.ChangeSound(false);
        }
        SetCounterCollision(ItemType.None);
        //phanh
        rigid.gravityScale = 1;
        isWaitingBird = false;
    }

    private Coroutine coroutineApple;
    public void ChangeToApple()
    {
        print("táo cắn dở");
        usingApple = true;
        SoundsInGame.Instance.ChangeSound(true);
        pagePlay.UpdateTimer(appleTime, ItemType.Apple);

        // Only a positive duration schedules the end; otherwise the apple lasts until CancelApple
        // is called.
        if (appleTime > 0)
        {
            if (coroutineApple != null)
            {
                StopCoroutine(coroutineApple);
            }
            coroutineApple = StartCoroutine(DelayAction(appleTime, () =>
            {
                CancelApple();
            }));
        }
    }

    public void CancelApple(bool isForced = false, bool isOverride = false)
    {
        usingApple = false;
        if (!isOverride)
        {
            SoundsInGame.Instance.ChangeSound(false);
        }
        pagePlay.UpdateTimer(0, ItemType.None);
    }

    private Coroutine coroutineMagnet;
    public void UsingMagnet()
    {
        print("nam châm");
        usingMagnet = true;
        magnet.SetActive(usingMagnet);
        Achievements.CheckTaskCollectMagnet();
        pagePlay.CheckGetMagnet();

        if (coroutineMagnet != null)
        {
            StopCoroutine(coroutineMagnet);
        }
        coroutineMagnet = StartCoroutine(DelayAction(magnetTime, () =>
        {
            CancelMagnet();
        }));
    }

    public void CancelMagnet()
    {
        usingMagnet = false;
        magnet.SetActive(usingMagnet);
    }

    public void UsingRevival()
    {
        // The body runs from a coroutine, so its effects appear on a later frame instead of during
        // this call.
        StartCoroutine(DelayAction(0, () =>
        {
            print("hồi sinh ở đây");
            playerStates = PlayerStates.Run;
            animator.Play("run", true);
            animator.skeletonAnimation.gameObject.GetComponent<MeshRenderer>().sortingOrder = 2;
            rigid.gravityScale = 1;
            rigid.velocity = Vector2.zero;
            transform.localPosition = new Vector2(transform.localPosition.x, 1.5f);
            RaycastHit2D hit;
            // Looks up to 25 units below for water only. Landing on water starts a forced surf.
            hit = Physics2D.Raycast(groundCheck.position, Vector3.down, 25, 1 << LayerMask.NameToLayer("Water"));
            if (hit)
            {
                Surf(true);
                print("call suf");
            }
            Run();

            // Revival protection lasts 2.5 s and shows the shield.
            UsingProtect(true);
            isRolling = false;

            // orthographicSize is half the camera height, so the wave moves that far behind the
            // player. For example, x 100 with size 5 puts it at 95.
            Enemy.Wave.transform.position = new Vector3(transform.position.x - Camera.main.orthographicSize, Enemy.Wave.transform.position.y, Enemy.Wave.transform.position.z);
            Enemy.Wave.WaveTeleport(-1);
            if (soundReborn)
            {
                AudioSource.PlayClipAtPoint(soundReborn, Camera.main.transform.position, Modules.soundSetting);
            }
        }));
    }

    private Coroutine coroutineProtect;
    public void UsingProtect(bool isReborn = false, bool useGraphic = true, float inTime = -1f)
    {
        // A graphic-less request while already protected changes nothing, so it can't shorten or
        // hide an active shield. Graphic requests always restart the timer.
        if (usingProtect && !useGraphic)
        {
            return;
        }
        print("được bảo vệ");
        usingProtect = true;
        protect.SetActive(usingProtect);
        protect.transform.GetChild(0).gameObject.SetActive(true);
        float pTime = protectTime;

        // Durations: revival 2.5 s; no graphic 1.5 s, or inTime with the shield child hidden (the
        // lucky charm passes 0.5); a collected shield uses protectTime and counts toward tasks.
        if (isReborn)
        {
            pTime = 2.5f;
        }
        else if (!useGraphic)
        {
            pTime = 1.5f;

            if (inTime != -1f)
            {
                pTime = inTime;
                protect.transform.GetChild(0).gameObject.SetActive(false);
            }
        }
        else
        {
            Achievements.CheckTaskCollectProtect();
            pagePlay.CheckGetProtect();
        }

        // Only the newest timer ends protection; an older one is stopped first.
        if (coroutineProtect != null)
        {
            StopCoroutine(coroutineProtect);
        }
        coroutineProtect = StartCoroutine(DelayAction(pTime, () =>
        {
            CancelProtect();
        }));
    }

    public void CancelProtect()
    {
        usingProtect = false;
        protect.SetActive(usingProtect);
    }

    private Coroutine coroutineX2Banana;
    public void UsingX2Banana()
    {
        Achievements.CheckTaskCollect2XBanana();
        usingX2Banana = true;
        if (coroutineX2Banana != null)
        {
            StopCoroutine(coroutineX2Banana);
        }
        // A second pickup restarts the full duration.
        coroutineX2Banana = StartCoroutine(DelayAction(x2BananaTime, () =>
        {
            usingX2Banana = false;
        }));
    }

    public void EatBanana()
    {
        int baseNum = 1;
        // Double banana and golden banana together triple the gain, and either one alone doubles
        // it, so one banana counts 1, 2 or 3.
        if (usingX2Banana && Modules.goldenBanana)
        {
            baseNum *= 3;
        }
        else if (usingX2Banana || Modules.goldenBanana)
        {
            baseNum *= 2;
        }
        pagePlay.UpdateCoin(baseNum);
        pagePlay.CheckCollectBanana(baseNum);

        sBananaCount += baseNum;
        UpdateSuftProcess();
    }

    private void UpdateSuftProcess()
    {
        // Capping the count keeps the fraction at most 1.
        if (sBananaCount >= sBananaRequire)
        {
            sBananaCount = sBananaRequire;
        }
        float process = sBananaCount / (float)sBananaRequire;
        pagePlay.UpdateSuft(process);
        // The wave is placed by meter fill. With sBananaRequire 5, two bananas give 0.4 (tier 1),
        // four give 0.8 (tier 2), five give tier 3, and fewer than two give -1.
        if (process >= 1)
        {
            Enemy.Wave.WaveTeleport(3);
        }
        else if (process >= 0.75f)
        {
            Enemy.Wave.WaveTeleport(2);
        }
        else if (process >= 0.4f)
        {
            Enemy.Wave.WaveTeleport(1);
        }
        else
        {
            Enemy.Wave.WaveTeleport(-1);
        }

        canbeSuft = sBananaCount >= sBananaRequire;
        // The surf tutorial shows on level 1 outside endless mode, at most three times.
        // OnShowTutorial must have been re-armed by Update since the last showing.
        if (Modules.levelRun == 1 && canbeSuft && !usingFlyingCarpet && !Modules.runEndless
            && !Modules.firstTutorial && DataManager.Instance.numberTutorial < 3
            && DataManager.Instance.OnShowTutorial)
        {
            DataManager.Instance.OnShowTutorial = false;
            pagePlay.tutorial.SetActive(true);
            DataManager.Instance.numberTutorial++;
            // After the third showing the tutorial is marked finished, saved, and logged as
            // completed.
            if (DataManager.Instance.numberTutorial >= 3)
            {
                Modules.firstTutorial = true;
                SaveLoad.SaveFirstTutorial();
                FacebookController.Instance.LogCompletedTutorialEvent(true);
            }
        }
    }

    public void EatBananaBunch()
    {
        // A bunch is worth three bananas before the same multipliers, so 3, 6 or 9.
        int baseNum = 3;
        if (usingX2Banana && Modules.goldenBanana)
        {
            baseNum *= 3;
        }
        else if (usingX2Banana || Modules.goldenBanana)
        {
            baseNum *= 2;
        }
        pagePlay.UpdateCoin(baseNum);
        pagePlay.CheckCollectBanana(baseNum);
        sBananaCount += baseNum;
        UpdateSuftProcess();
    }

    public void EatWatermelon()
    {
    }

    /// <summary>
    /// Cancels every ride and the apple, and detaches any vine joint. The default override skips
    /// forced jumps and sound changes. The meter UI and wave tier are refreshed even when the count
    /// is kept.
    /// </summary>
    public void CancelAllTranform(bool isOverride = true, bool resetBanana = false)
    {
        CancelBird(false, isOverride);
        CancelFlyingCarpet(false, isOverride);
        CancelRhino(false, isOverride);
        CancelSkateboard(false, isOverride);
        CancelApple(false, isOverride);
        GetComponent<HingeJoint2D>().connectedBody = null;
        GetComponent<HingeJoint2D>().enabled = false;
        if (resetBanana)
        {
            sBananaCount = 0;
        }
        UpdateSuftProcess();
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        // A dead player ignores triggers. The EndGame branch sets Dead, which keeps later contacts
        // from repeating it.
        if (playerStates == PlayerStates.Dead)
        {
            return;
        }

        switch (collider.tag)
        {
            case "Dead":
                Dead(string.Empty);
                break;

            case "EndGame":
                // isCompleted keeps the Dead state running forward in Update, and the Dead state
                // blocks input.
                isCompleted = true;
                CancelAllTranform();
                CancelSuft(Vector2.zero);
                //không cho lặn phục vụ end game nè
                playerStates = PlayerStates.Dead;
                rigid.gravityScale = 1;
                pagePlay.UpdateTimePlay(Time.time - lastTime);
                StartCoroutine(DelayAction(4f, () =>
                {
                    if (Modules.levelRun == 72)
                    {
                        pagePlay.ShowCongrateLevel72();
                    }

                    DataManager.Instance.game_Finish = GAME_FINISH.Victory;
                    // Range on ints excludes the upper bound, so rand is 0 or 1, giving each popup
                    // half the time.
                    int rand = UnityEngine.Random.Range(0, 2);
                    Debug.LogError("spin: " + rand);
                    if(rand ==0)
                    {
                        pagePlay.ShowPopupLuckySpin();
                    }
                    else 
                    {
                        pagePlay.ShowCompleteLevel();
                    }

                    // After the popup, the player stops where they are.
                    isCompleted = false;
                    playerStates = PlayerStates.Dead;
                }));
                break;
        }
    }

    void OnTriggerStay2D(Collider2D collider)
    {
        // Because EndGame sets Dead on entry, this guard keeps the stay callback from repeating
        // the end sequence.
        if (playerStates == PlayerStates.Dead)
        {
            return;
        }

        // Stay re-runs the enter logic each frame, so a player still inside a Dead trigger dies
        // once no protection is left.
        OnTriggerEnter2D(collider);
    }

    /// <summary>
    /// -1 marks no distance recorded yet, so Update's first endless frame credits nothing.
    /// </summary>
    private int lastd = -1;

    public void InputDrag(Direction dragDirection)
    {
        // A downward swipe drops through platforms or dives, and a swipe to the right asks to
        // surf, which needs a full meter. Up and left do nothing.
        switch (dragDirection)
        {
            case Direction.DOWN:
                Down();
                break;
            case Direction.UP:
                break;
            case Direction.LEFT:
                break;
            case Direction.RIGHT:
                Surf();
                break;
            default:
                break;
        }
    }

    [HideInInspector]
    public bool isCompleted = false;

    public void InputRelease()
    {
        // On the carpet, releasing holds the current altitude.
        if (usingFlyingCarpet)
        {
            rigid.velocity = new Vector2(rigid.velocity.x, 0);
            return;
        }

        if (playerStates == PlayerStates.Parachute)
        {
            // Closing the parachute starts a slow fall. The state then becomes Jump, so the
            // parachute object is hidden.
            rigid.velocity = new Vector2(rigid.velocity.x, -1);
        }
        if (isGrounded)
        {
            Run();
        }
        else
        {
            playerStates = PlayerStates.Jump;
            FloatingAnimator();

            if (!usingBird)
            {
                rigid.gravityScale = 1;
            }
            else
            {
                // On the bird, release gives a half-gravity glide.
                rigid.gravityScale = 0.5f;
            }
        }
    }

    /// <summary>
    /// Returns for every ride, rolling, Dead and Surf, since those set their own animations. In the
    /// air it loops the jump animation, and on the ground it hands over to Run.
    /// </summary>
    private void FloatingAnimator()
    {
        if (usingBird || usingFlyingCarpet || usingSkateboard || usingVines
            || usingRhino || isRolling || usingVines
            || playerStates == PlayerStates.Dead || playerStates == PlayerStates.Surf)
        {
            return;
        }
        if (playerStates == PlayerStates.Jump && !isGrounded)
        {
            animator.Play("jump", true);
        }
        else if (isGrounded)
        {
            Run();
        }
    }

    //////////////////////////
    ///  coroutine
    IEnumerator DelayAction(float timeDelay, System.Action action)
    {
        // WaitForSeconds uses scaled time, so pausing through timeScale also delays these
        // callbacks. Stopping the coroutine through a stored handle cancels its callback.
        yield return new WaitForSeconds(timeDelay);
        action?.Invoke();
    }
}
