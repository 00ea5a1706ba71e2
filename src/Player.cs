using UnityEngine;
using Dreamteck.Splines;

/// <summary>
/// The ball. It wears the chosen ball skin and trail, follows the current road's spline through
/// its SplineFollower, is steered sideways by dragging, and flies across the gap to the next road
/// when the roads are separated. Its shape decides which gates it may pass.
/// </summary>
public class Player : MonoBehaviour
{
    public Transform ballParent;            // the child the ball skin instance goes under
    public Trail trail;                     // the mesh ribbon, used for trails below 5
    public CameraController cameraController;

    // A drag across the whole screen width moves the ball 6 units sideways, over the 5-unit road.
    const float STEER_RATE = 6f;
    // A speed pad raises the follow speed by 30% for one second.
    const float SPEED_UP_RATE = 1.3f;
    const float SPEED_UP_TIME = 1f;
    const float INVINCIBLE_TIME = 3f;
    // Time to roll to a stop at the level's end.
    const float STOP_TIME = 1f;

    SplineFollower follower;
    GameObject ball;
    Skin skin;
    GameObject trailObject;                 // instance of ResourceManager.trail, for trails 5 and up
    TrailSkin trailSkin;

    Shape shape = Shape.RECTANGLE;
    float speed;                            // the run speed given by GameManager
    bool isMoving;
    bool isDie;
    bool isInvincible;
    float invincible_time;                  // left of the revive invincibility, 0 when none runs
    float speed_up_time;
    bool isStopping;
    float stop_time;

    // The flight between separated roads: to the new road's start, kept at the sideways offset.
    bool isFlying;
    Vector3 fly_point;
    Vector3 fly_right;
    Vector3 fly_up;

    bool isPressed;
    float last_pointer_x;

    void Start()
    {
        getFollower();
        PutOnBall();
        PutOnTrail();
        changeShape(Shape.RECTANGLE, false);
        // GameManager builds the first roads now and sets this player on the first one.
        GameManager.Instance.BindPlayer(this);
    }

    void Update()
    {
        Steer();

        if (isFlying && !isDie)
        {
            Fly();
        }

        if (speed_up_time > 0)
        {
            speed_up_time -= Time.deltaTime;
            if (speed_up_time <= 0)
            {
                speed_up_time = 0;
                ApplySpeed();
            }
        }

        if (isStopping)
        {
            stop_time -= Time.deltaTime;
            if (stop_time <= 0)
            {
                stop();
            }
            else
            {
                // Linear slow-down from the run speed to rest.
                follower.followSpeed = speed * stop_time / STOP_TIME;
            }
        }

        if (invincible_time > 0)
        {
            invincible_time -= Time.deltaTime;
            if (invincible_time <= 0)
            {
                invincible_time = 0;
                UpdateInvincibleLabel(0);
                Invincible(false);
            }
            else
            {
                UpdateInvincibleLabel(invincible_time);
            }
        }
    }

    /// <summary>
    /// While the pointer is held, its sideways movement since the last frame moves the ball across
    /// the road; reversed in GameMode.REVERSE.
    /// </summary>
    void Steer()
    {
        if (!Input.GetMouseButton(0))
        {
            isPressed = false;
            return;
        }
        float pointer_x = Input.mousePosition.x;
        // The first frame of a press only records where it starts.
        if (isPressed && CanSteer())
        {
            float dx = pointer_x - last_pointer_x;
            if (dx != 0)
            {
                if (GameManager.Instance.getGameMode() == GameMode.REVERSE)
                {
                    dx = -dx;
                }
                float limit = getOffsetLimit();
                Vector2 offset = follower.offset;
                offset.x = Mathf.Clamp(offset.x + dx / Screen.width * STEER_RATE, -limit, limit);
                follower.offset = offset;
            }
        }
        last_pointer_x = pointer_x;
        isPressed = true;
    }

    bool CanSteer()
    {
        GameManager gameManager = GameManager.Instance;
        return gameManager.getGameStart() && !gameManager.getGameOver() && !gameManager.getGamePause() && !isDie;
    }

    /// <summary>
    /// 5/3 of the lane distance: 3.0 on a 3-lane road, the inner face of its Borders, so a ball of
    /// radius 0.5 touches them only past the road's edge at 2.5.
    /// </summary>
    float getOffsetLimit()
    {
        return follower.computer.GetComponent<Road>().getRoadWidth() * 5f / 3f;
    }

    public void startMove(float speed)
    {
        this.speed = speed;
        isMoving = true;
        isDie = false;
        isStopping = false;
        // During a flight the follower stays off until the ball lands.
        if (!isFlying)
        {
            getFollower().follow = true;
        }
        ApplySpeed();
        if (trail.gameObject.activeInHierarchy)
        {
            trail.draw();
        }
    }

    public void stop()
    {
        isMoving = false;
        isStopping = false;
        getFollower().follow = false;
        follower.followSpeed = 0;
    }

    public void setComputer(SplineComputer computer)
    {
        getFollower().computer = computer;
    }

    public SplineFollower getFollower()
    {
        if (follower == null)
        {
            follower = GetComponent<SplineFollower>();
        }
        return follower;
    }

    /// <summary>
    /// The speed the ball moves forward at now; 0 when it stands.
    /// </summary>
    public float FollowSpeed()
    {
        if (isFlying)
        {
            return isDie ? 0 : speed * (speed_up_time > 0 ? SPEED_UP_RATE : 1f);
        }
        if (follower != null && follower.follow)
        {
            return follower.followSpeed;
        }
        return 0;
    }

    public Shape getShape()
    {
        return shape;
    }

    /// <summary>
    /// Whether the ball has died and not yet revived or restarted.
    /// </summary>
    public bool getDie()
    {
        return isDie;
    }

    public void changeShape(Shape shape, bool isEffect)
    {
        this.shape = shape;
        skin.ChangeShape(shape);
        if (isEffect)
        {
            skin.Blink(false, 0.1f, 0.2f);
        }
        if (trailSkin != null)
        {
            trailSkin.ChangeShape(shape);
        }
        trail.setPreShape(shape);
        GameManager.Instance.guideLine.setPreShape(shape);
    }

    /// <summary>
    /// A gate of the ball's shape was passed.
    /// </summary>
    public void throughGate()
    {
        skin.Blink(false, 0.1f, 0.2f);
    }

    public void eatDiamond()
    {
        GameData.Instance.addCoin(1);
        AudioManager.Instance.PlaySound(ResourceManager.Instance.sound_gem);
    }

    public void SpeedUp()
    {
        // A second pad restarts the boost instead of adding to it.
        speed_up_time = SPEED_UP_TIME;
        ApplySpeed();
        cameraController.showSpeedEffect();
    }

    /// <summary>
    /// GameManager.LeaveSwitchRoad has set the next road on the follower. A continuous road is run
    /// on from its start; across a gap the ball flies to the next road's start first. Then the old
    /// road goes and the new one is moved to the origin (GameManager.RemoveAndReset).
    /// </summary>
    public void MoveToNext(float speed)
    {
        if (GameManager.Instance.getRoadContinuous())
        {
            this.speed = speed;
            isMoving = true;
            isStopping = false;
            getFollower().SetPercent(0);
            follower.follow = true;
            ApplySpeed();
            GameManager.Instance.RemoveAndReset();
            // RemoveAndReset moved the new road and the ball to the origin; back onto the road.
            follower.SetPercent(0);
            ResetTrail();
        }
        else
        {
            StartFlight(speed);
        }
    }

    public void jump(float speed)
    {
        StartFlight(speed);
    }

    void StartFlight(float speed)
    {
        this.speed = speed;
        isMoving = true;
        isStopping = false;

        getFollower().follow = false;
        SplineSample sample = follower.computer.Evaluate(0);
        fly_point = sample.position;
        fly_up = sample.normal;
        fly_right = Vector3.Cross(sample.normal, sample.direction).normalized;

        // The follower is put at percent 0 of the new road now, so the progress counts the road as
        // reached during the flight; the ball itself stays where it is.
        Vector3 position = transform.position;
        Quaternion rotation = transform.rotation;
        follower.SetPercent(0);
        transform.position = position;
        transform.rotation = rotation;
        // Off during the flight, so it does not put the ball back on the spline.
        follower.enabled = false;
        isFlying = true;
        // Only shown while flying; the follower is off.
        follower.followSpeed = FollowSpeed();

        AudioManager.Instance.PlaySound(ResourceManager.Instance.sound_jump);
    }

    void Fly()
    {
        Vector3 target = fly_point + fly_right * follower.offset.x + fly_up * follower.offset.y;
        Vector3 to_target = target - transform.position;
        float step = FollowSpeed() * Time.deltaTime;
        if (to_target.magnitude <= step)
        {
            transform.position = target;
            Land();
        }
        else if (step > 0)
        {
            transform.position += to_target.normalized * step;
        }
    }

    void Land()
    {
        isFlying = false;
        follower.enabled = true;
        follower.SetPercent(0);
        follower.follow = isMoving;
        ApplySpeed();
        GameManager.Instance.RemoveAndReset();
        // RemoveAndReset moved the new road and the ball to the origin; back onto the road.
        follower.SetPercent(0);
        ResetTrail();
    }

    /// <summary>
    /// The level's end: the ball rolls on and slows to a stop.
    /// </summary>
    public void GoToStop()
    {
        speed_up_time = 0;
        isMoving = true;
        isStopping = true;
        stop_time = STOP_TIME;
        getFollower().follow = true;
        follower.followSpeed = speed;
    }

    public void Die()
    {
        stop();
        isDie = true;
        speed_up_time = 0;
        if (isInvincible)
        {
            Invincible(false);
        }
        cameraController.showDieEffect();
        // Stays lit until the next shape change (revive or restart).
        skin.Blink(true, 0f, 0f);
        trail.stop();
    }

    /// <summary>
    /// Runs on from where the ball died, invincible for three seconds.
    /// </summary>
    public void Revive(float speed)
    {
        isDie = false;
        // A ball that died in a border is brought back inside the outer lanes.
        getFollower();
        float road_width = getOffsetLimit() * 3f / 5f;
        Vector2 offset = follower.offset;
        offset.x = Mathf.Clamp(offset.x, -road_width, road_width);
        follower.offset = offset;
        // Clears the death blink.
        skin.ChangeShape(shape);
        startMove(speed);
        Invincible(true);
        invincible_time = INVINCIBLE_TIME;
        UpdateInvincibleLabel(invincible_time);
    }

    /// <summary>
    /// Turns invincibility on or off for good; a revive countdown still running is dropped, so a
    /// caller's choice is not undone when it would end.
    /// </summary>
    public void Invincible(bool isOn)
    {
        if (invincible_time > 0)
        {
            invincible_time = 0;
            UpdateInvincibleLabel(0);
        }
        isInvincible = isOn;
        GuideLine guideLine = GameManager.Instance.guideLine;
        if (isOn)
        {
            skin.Invincible();
            trail.Invincible();
            guideLine.Invincible();
        }
        else
        {
            skin.InvincibleOff();
            // The blink loop leaves its alpha where it stopped; the shape change sets it back.
            skin.ChangeShape(shape);
            trail.InvincibleOff();
            trail.setPreShape(shape);
            guideLine.InvincibleOff();
        }
    }

    public bool getInvincible()
    {
        return isInvincible;
    }

    /// <summary>
    /// Back to the start state; GameManager.Restart then puts the ball on the new first road.
    /// </summary>
    public void Restart()
    {
        if (isFlying)
        {
            isFlying = false;
            getFollower().enabled = true;
        }
        stop();
        isDie = false;
        speed_up_time = 0;
        invincible_time = 0;
        if (isInvincible)
        {
            Invincible(false);
        }
        Vector2 offset = getFollower().offset;
        offset.x = 0;
        follower.offset = offset;
        changeShape(Shape.RECTANGLE, false);
        trail.stop();
        ResetTrail();
    }

    /// <summary>
    /// Puts on the ball that ResourceManager holds for the chosen wheel.
    /// </summary>
    public void UpdateWheel()
    {
        ResourceManager.Instance.ReloadBall();
        if (ball != null)
        {
            // Destroy waits for the frame's end; taken off at once so the new one is alone.
            ball.transform.parent = null;
            Destroy(ball);
            ball = null;
        }
        PutOnBall();
        skin.ChangeShape(shape);
        if (isInvincible)
        {
            skin.Invincible();
        }
    }

    /// <summary>
    /// Puts on the trail that ResourceManager holds for the chosen trail.
    /// </summary>
    public void UpdateTrail()
    {
        ResourceManager.Instance.ReloadTrail();
        if (trailObject != null)
        {
            trailObject.transform.parent = null;
            Destroy(trailObject);
            trailObject = null;
        }
        PutOnTrail();
        if (trailSkin != null)
        {
            trailSkin.ChangeShape(shape);
        }
        trail.setPreShape(shape);
    }

    void PutOnBall()
    {
        ball = Instantiate(ResourceManager.Instance.ball) as GameObject;
        ball.transform.parent = ballParent;
        ball.transform.localPosition = Vector3.zero;
        ball.transform.localEulerAngles = Vector3.zero;

        skin = ball.GetComponentInChildren<Skin>();
        Animator animator = ball.GetComponentInChildren<Animator>();
        if (animator != null)
        {
            animator.SetBool("run", true);
        }
    }

    /// <summary>
    /// Trails 5 and up are prefabs (ResourceManager.trail) with a TrailSkin; the lower ones are the
    /// mesh ribbon with the trail's texture.
    /// </summary>
    void PutOnTrail()
    {
        trailSkin = null;
        if (ResourceManager.Instance.trail != null)
        {
            trailObject = Instantiate(ResourceManager.Instance.trail) as GameObject;
            trailObject.transform.parent = transform;
            trailObject.transform.localPosition = Vector3.zero;
            trailObject.transform.localEulerAngles = Vector3.zero;
            trailSkin = trailObject.GetComponentInChildren<TrailSkin>();
            trail.stop();
            trail.gameObject.SetActive(false);
        }
        else
        {
            trail.gameObject.SetActive(true);
            trail.UpdateTexture();
        }
    }

    void ApplySpeed()
    {
        if (isMoving && !isStopping && !isDie && follower != null)
        {
            follower.followSpeed = speed * (speed_up_time > 0 ? SPEED_UP_RATE : 1f);
        }
    }

    /// <summary>
    /// Collapses the ribbon onto the ball, e.g. after the ball was moved back to the origin.
    /// </summary>
    void ResetTrail()
    {
        if (trail.gameObject.activeInHierarchy)
        {
            trail.reset();
        }
    }

    void UpdateInvincibleLabel(float left)
    {
        GameManager.Instance.uiManager.gameStartRoot.UpdateInvincible(left);
    }
}
