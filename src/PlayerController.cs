/*
 * Drives a first-person CharacterController. It reads the move and look input given to SetInput,
 * applies gravity and jumping, and layers camera effects on top: head bob, forward and side tilt,
 * a spring-like landing tilt, and a speed-based field of view. Update runs ground detection,
 * sitting height, rotation speed and look every frame. When CanMove is true it also runs movement,
 * the effects, any queued landing sound and tilt, then the field of view. Move records the highest
 * point reached while descending and, on touchdown, turns the drop into flags that Update consumes
 * in the same frame. Awake already uses cam and runModule, while controller is only assigned in
 * Start.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(CharacterController))]
public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// When false, movement, gravity and every camera effect stop, but grounding, sitting height
    /// and look still update.
    /// </summary>
    public bool CanMove = true;
    /// <summary>
    /// When false, horizontal movement is zeroed and look and sitting height are frozen, while
    /// gravity keeps acting.
    /// </summary>
    public bool CanControl = true;
    
    [SerializeField]
    private float moveSpeed;

    [SerializeField]
    private float mouseSensitivity;

    [SerializeField]
    private float jumpHeight;

    [SerializeField]
    private float gravity;

    [SerializeField]
    private float minCameraAngle;
    [SerializeField]
    private float maxCameraAngle;
    
    /// <summary>
    /// Extra downward rays from these points catch ground that CharacterController.isGrounded
    /// misses, such as ledges and slopes.
    /// </summary>
    [SerializeField]
    private Transform[] raycastPoints;
    [SerializeField]
    private float raycastLength;
    
    [SerializeField]
    private RunModule runModule;

    [SerializeField]
    private LayerMask groundMask;

    private CharacterController controller;

    [Header("Camera Smoothing")]
    [SerializeField]
    private float cameraSmoothTime = 0.1f;

    [SerializeField]
    private bool enableCameraSmoothing = true;
    
    [SerializeField]
    private Transform cameraTransform;

    [SerializeField]
    private bool enableHeadBob = true;

    [SerializeField]
    private float headBobFrequency = 1.5f;

    [SerializeField]
    private float headBobAmplitude = 0.1f;
    [SerializeField]
    private float headBobSmoothTime = 0.1f;

    [Header("Camera Effects")]
    [SerializeField]
    private float fallShakeIntensity = 5f;

    [SerializeField]
    private float fallShakeDuration = 0.5f;

    [SerializeField]
    private float forwardTiltAmount = 2f;

    [SerializeField]
    private float turnTiltAmount = 3f;

    [SerializeField]
    private float mouseTurnTiltAmount = 2f;

    [SerializeField]
    private float tiltSmoothTime = 0.2f;

    [SerializeField]
    private float maxSpeedForShake = 10f;

    [SerializeField]
    private AnimationCurve speedShakeCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);

    [Header("Fall Effect")]
    [SerializeField]
    private float maxFallDistanceForEffect = 10f;

    /// <summary>
    /// Minimum fall distance required to trigger the fall effect (camera tilt)
    /// Prevents effect during normal stairs walking or small steps
    /// </summary>
    [SerializeField]
    private float minFallDistanceForEffect = 0.3f;

    /// <summary>
    /// Minimum fall distance required to play fall sound effect
    /// Lower than minFallDistanceForEffect to play sound on stairs but not during normal walking
    /// </summary>
    [SerializeField]
    private float minFallDistanceForSound = 0.1f;

    /// <summary>
    /// Eases phases one and three of the landing tilt.
    /// </summary>
    [SerializeField]
    private AnimationCurve fallSpringCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);

    [SerializeField]
    private float springOvershoot = 0.3f; // Насколько выступает за ноль (как пружина)

    [SerializeField]
    private float jumpLandEffectIntensity = 0.8f;

    private float targetFov;

    /// <summary>
    /// Vertical speed in units per second, positive upward, added to the horizontal move each
    /// frame.
    /// </summary>
    private float verticalVelocity;
    /// <summary>
    /// Camera pitch in degrees, clamped between minCameraAngle and maxCameraAngle.
    /// </summary>
    private float xRotation = 0f;

    private Vector3 inputVelocity;

    private float cameraOriginalY;
    private float headBobTimer = 0f;

    private float headBobCurrentAmplitude = 0f;
    private float headBobTargetAmplitude = 0f;

    private Vector2 currentMouseDelta = Vector2.zero;
    private Vector2 currentMouseDeltaVelocity = Vector2.zero;

    private Vector3 originalCameraLocalPos;
    private float currentForwardTilt = 0f;
    private float currentSideTilt = 0f;
    private float forwardTiltVelocity = 0f;
    private float sideTiltVelocity = 0f;

    /// <summary>
    /// The highest y seen since the last grounded frame or jump. Landing distance is measured from
    /// here.
    /// </summary>
    private float maxFallHeight = 0f;
    private Coroutine fallShakeCoroutine;
    private float currentFallTilt = 0f;

    private Vector3 currentShakeOffset = Vector3.zero;
    private bool isInFallEffect = false;
    private bool wasGrounded = true;
    /// <summary>
    /// Written by Move on landing and consumed by Update in the same frame, so each landing
    /// triggers at most one effect and one sound.
    /// </summary>
    private float pendingFallDistance = 0f;
    private bool hasPendingFall = false;
    private bool hasPendingFallSound = false;

    private bool isFalling;

    private float previousRotationY = 0f;
    private float rotationSpeed = 0f;
    /// <summary>
    /// Based on the raw input direction, not on controller.velocity.
    /// </summary>
    public bool IsMoving => inputVelocity.magnitude > 0;
    
    [Header("Sitting")]
    [SerializeField]
    private Transform upPoint;
    [SerializeField]
    private float sitSpeed;
    [SerializeField]
    private float sitY;
    [Range(0, 1), SerializeField]
    private float sitSpeedMultiplier;

    private float stayY;

    private bool isSitting = false;
    public CharacterController Controller => controller;
    public bool IsSitting => isSitting;

    /// <summary>
    /// The CharacterController is disabled around the assignment because, while enabled, it can
    /// override a position set directly on the transform.
    /// </summary>
    public void SetPosition(Vector3 pos)
    {
        controller.enabled = false;
        transform.position = pos;
        controller.enabled = true;
    }

    /// <summary>
    /// Turns the body toward the target on the horizontal plane only. It also clears pitch and
    /// pending mouse input, so the camera ends up level. Targets within 0.01 units horizontally are
    /// skipped, because LookRotation has no direction to use there.
    /// </summary>
    public void RotateToPoint(Transform target)
    {
        if (target == null) return;
        Vector3 direction = target.position - transform.position;
        direction.y = 0;
        if (direction.magnitude < 0.01f) return;
        Quaternion lookRotation = Quaternion.LookRotation(direction);
        transform.rotation = lookRotation;
        mouseInput = Vector2.zero;
        xRotation = 0f;
        cameraTransform.localEulerAngles = new Vector3(0f, 0f, 0f);
    }
    
    private FootStepGenerator footStepGenerator;

    private bool isGrounded;

    public bool OnGround => isGrounded;

    /// <summary>
    /// Executed when the player jump
    /// </summary>
    public System.Action OnJump;

    /// <summary>
    /// Consumed by the next Move whether or not the player is grounded, so a jump pressed in
    /// mid-air is dropped rather than buffered.
    /// </summary>
    private bool jumpCommand;
    private Vector2 mouseInput;
    private Vector2 moveInput;

    public void Jump()
    {
        jumpCommand = true;
    }

    public void ChangeSitting()
    {
        isSitting = !isSitting;
    }

    public void SetSittingMode(bool m)
    {
        isSitting = m;
    }

    public void SetInput(Vector2 move, Vector2 mouse)
    {
        moveInput = move;
        mouseInput = mouse;
    }

    private void Awake()
    {
        targetFov = cam.fieldOfView;
        runModule.Init(this);
    }

    public void SetFootStep(FootStepGenerator f)
    {
        // Only the first generator is kept, and later calls are ignored.
        if (footStepGenerator == null)
        {
            footStepGenerator = f;
        }
    }

    public void Start()
    {
        // controller is assigned here rather than in Awake, so Controller and SetPosition have no
        // controller until Start has run.
        controller = GetComponent<CharacterController>();
        // These rest values are captured once. Sitting, head bob and shake are all measured from
        // them.
        stayY = upPoint.localPosition.y;
        cameraOriginalY = cameraTransform.localPosition.y;
        originalCameraLocalPos = cameraTransform.localPosition;
        maxFallHeight = transform.position.y;
        previousRotationY = transform.eulerAngles.y;
    }

    [Header("FOV")]
    [Space, SerializeField]
    private Camera cam;
    [SerializeField]
    private float minFov;
    [SerializeField]
    private float maxFov;
    [SerializeField]
    private float fovChangeSpeed;

    [SerializeField]
    private float maxFovSpeed;

    private void UpdateFov()
    {
        Vector3 velocity = controller.velocity;
        velocity.y = 0;
        float speed = velocity.magnitude;
        // Vertical speed was removed first so that falling does not widen the view. Lerp clamps
        // the fraction, so any speed above maxFovSpeed gives maxFov, and MoveTowards limits the
        // change to fovChangeSpeed degrees per second.
        float target = speed / maxFovSpeed;
        // The fraction spans minFov..maxFov, so with minFov 60 and maxFov 90, 0.5 gives 75.
        targetFov = Mathf.Lerp(minFov, maxFov, target);
        cam.fieldOfView = Mathf.MoveTowards(cam.fieldOfView, targetFov, fovChangeSpeed * Time.deltaTime);
    }

    private void Update()
    {
        isGrounded = IsGrounded();
        UpdateSittig();
        UpdateRotationSpeed();
        RotateCamera();
        if (!CanMove) return;
        
        Move();
        UpdateHeadBob();
        UpdateCameraEffects();
        // Both flags are cleared once handled, so a single landing plays the sound and starts the
        // tilt only once.
        if (hasPendingFallSound)
        {
            footStepGenerator.OnFall();
            hasPendingFallSound = false;
        }
        if (hasPendingFall)
        {
            TriggerFallEffect(pendingFallDistance);
            hasPendingFall = false;
        }
        UpdateFov();
    }

    private void UpdateSittig()
    {
        if (!CanControl) return;
        // Height only changes on the ground, so toggling sitting in mid-air takes effect after
        // landing.
        if (!OnGround) return;
        float step = sitSpeed * Time.deltaTime;
        // The target is (0, height, 0), so upPoint's local x and z are also pulled to zero. With a
        // sitSpeed of 2 at 50 frames per second, it moves 0.04 units per frame.
        upPoint.localPosition = Vector3.MoveTowards(upPoint.localPosition,  Vector3.up * ( isSitting ? sitY : stayY), step);
    }

    private void UpdateRotationSpeed()
    {
        float currentRotationY = transform.eulerAngles.y;
        // DeltaAngle handles wraparound. Going from 359 to 1 degrees gives +2, not -358.
        float deltaAngle = Mathf.DeltaAngle(previousRotationY, currentRotationY);

        // A paused frame gives rotationSpeed 0, since a zero deltaTime cannot be divided by.
        if (Time.deltaTime <= 0f)
        {
            rotationSpeed = 0f;
        }
        else
        {
            rotationSpeed = deltaAngle / Time.deltaTime;
        }

        previousRotationY = currentRotationY;
    }

    private void Move()
    {
        // Built from the body's right and forward vectors, so input is relative to where the
        // player faces. A diagonal input has a magnitude of about 1.41 until it is normalized
        // below.
        inputVelocity = transform.right * moveInput.x + transform.forward * moveInput.y;
        Vector3 move = inputVelocity;
        
        if (!CanControl)
        {
            move = Vector3.zero;
        }

        // Height is only tracked once the player is moving downward. The first descending frame is
        // near the top of a jump, so the drop is measured from roughly the apex.
        if (!isGrounded && verticalVelocity < 0f)
        {
            isFalling = true;
            if (transform.position.y > maxFallHeight)
            {
                maxFallHeight = transform.position.y;
            }
        }

        if (!wasGrounded && isGrounded && isFalling)
        {
            // For example, an apex of 3.2 and a landing at 1.0 give 2.2, which queues both the
            // tilt and the sound. A 0.2 step down with the default thresholds queues only the
            // sound.
            float fallDistance = maxFallHeight - transform.position.y;
            if (fallDistance >= minFallDistanceForEffect)
            {
                pendingFallDistance = fallDistance;
                hasPendingFall = true;
            }

            if (fallDistance >= minFallDistanceForSound)
            {
                hasPendingFallSound = true;
            }
            isFalling = false;
            maxFallHeight = transform.position.y;
        }

        if (isGrounded)
        {
            maxFallHeight = transform.position.y;
        }

        wasGrounded = isGrounded;
        if (isGrounded)
        {
            // A small downward speed each grounded frame, rather than zero, keeps the capsule
            // pressed against the ground so grounding stays stable.
            verticalVelocity = -gravity * Time.deltaTime;
            if (jumpCommand)
            {
                // This is v = sqrt(2gh). With a jumpHeight of 1.5 and a gravity of 20, it gives
                // sqrt(60), about 7.75 units per second, which rises 1.5 units before gravity
                // stops it.
                verticalVelocity = Mathf.Sqrt(jumpHeight * 2 * gravity);
                maxFallHeight = transform.position.y;
                OnJump?.Invoke();
            }
        }
        else
        {
            verticalVelocity -= gravity * Time.deltaTime;
        }

        jumpCommand = false;

        // Only magnitudes above 1 are normalized, so partial analog input keeps its reduced speed.
        if (move.magnitude > 1)
        {
            move = move.normalized;
        }
        move = move * GetSpeed() + Vector3.up * verticalVelocity;
        controller.Move(move * Time.deltaTime);

        headBobTargetAmplitude = (IsMoving && OnGround) ? headBobAmplitude : 0f;
    }

    private float GetSpeed()
    {
        // Speed is run multiplier times moveSpeed, scaled again while sitting. For example, 1.5 ×
        // 4 × 0.5 gives 3.
        float mother = runModule.GetSpeedMultiplier() * moveSpeed;
        if (isSitting)
        {
            mother *= sitSpeedMultiplier;
        }
        return mother;
    }

    private bool IsGrounded()
    {
        // The raycasts only run when the controller reports no ground, and a hit from any single
        // ray counts.
        if (controller.isGrounded) return true;
        foreach (Transform t in raycastPoints)
        {
            if (Physics.Raycast(t.position, Vector3.down, raycastLength, groundMask))
            {
                return true;
            }
        }

        return false;
    }

    private void RotateCamera()
    {
        // Look input is ignored while time is stopped.
        if (Time.timeScale == 0) return;
        if (!CanControl) return;
        
        float mouseX = mouseInput.x * mouseSensitivity;
        float mouseY = mouseInput.y * mouseSensitivity;

        if (enableCameraSmoothing)
        {
            Vector2 targetDelta = new Vector2(mouseX, mouseY);
            // SmoothDamp carries velocity across frames, so the view keeps drifting briefly after
            // the mouse stops.
            currentMouseDelta = Vector2.SmoothDamp(currentMouseDelta, targetDelta, ref currentMouseDeltaVelocity,
                cameraSmoothTime);
            mouseX = currentMouseDelta.x;
            mouseY = currentMouseDelta.y;
        }

        xRotation -= mouseY;
        xRotation = Mathf.Clamp(xRotation, minCameraAngle, maxCameraAngle);

        // When CanMove is true, ApplyCameraTilts later in the same frame rebuilds this rotation
        // from xRotation plus the tilts.
        cameraTransform.localRotation = Quaternion.Euler(xRotation, 0f, 0f);

        transform.Rotate(Vector3.up * mouseX);
    }

    private void UpdateHeadBob()
    {
        if (!enableHeadBob) return;

        // The blend factor is headBobSmoothTime times deltaTime, so larger values approach the
        // target faster. At 0.1 and 60 frames per second, it closes about 0.17 percent of the gap
        // per frame.
        headBobCurrentAmplitude = Mathf.Lerp(headBobCurrentAmplitude, headBobTargetAmplitude,
            headBobSmoothTime * Time.deltaTime);

        if (headBobCurrentAmplitude > 0.01f)
        {
            headBobTimer += Time.deltaTime * headBobFrequency;
            // The phase advances headBobFrequency radians per second, so the default of 1.5 gives
            // one full bob about every 4.2 seconds.
            float bobOffset = Mathf.Sin(headBobTimer) * headBobCurrentAmplitude;

            Vector3 cameraPos = cameraTransform.localPosition;
            cameraPos.y = cameraOriginalY + bobOffset;
            cameraTransform.localPosition = cameraPos;
        }
        else
        {
            Vector3 cameraPos = cameraTransform.localPosition;
            cameraPos.y = Mathf.Lerp(cameraPos.y, cameraOriginalY, headBobSmoothTime * Time.deltaTime);
            cameraTransform.localPosition = cameraPos;
        }
    }

    private void UpdateCameraEffects()
    {
        UpdateForwardTilt();
        UpdateTurnTilt();
        ApplyCameraTilts();
        ApplyCameraShake();
    }

    private void ApplyCameraShake()
    {
        // The height keeps the head bob that UpdateHeadBob set just before.
        Vector3 finalPosition = originalCameraLocalPos + currentShakeOffset;
        finalPosition.y = cameraTransform.localPosition.y;
        cameraTransform.localPosition = finalPosition;
    }

    private void UpdateForwardTilt()
    {
        float targetTilt = 0f;

        if (IsMoving && OnGround && !isInFallEffect)
        {
            // The tilt scales with actual speed. At 5 units per second, with a maxSpeedForShake of
            // 10 and a forwardTiltAmount of 2, the target is -1 degree.
            targetTilt = -Mathf.Clamp01(controller.velocity.magnitude / maxSpeedForShake) * forwardTiltAmount;
        }

        currentForwardTilt = Mathf.SmoothDamp(currentForwardTilt, targetTilt, ref forwardTiltVelocity, tiltSmoothTime);
    }

    private void UpdateTurnTilt()
    {
        float targetTilt = 0f;

        // - tiltDirection: наклон от нажатия A/D (влево = -1, вправо = +1)
        // - rotationSpeed: фактическая скорость поворота камеры в градусах/секунду
        //   При вращении вправо rotationSpeed положительный, при вращении влево - отрицательный
        // - mouseTurnTiltAmount * 0.01f: коэффициент преобразования скорости поворота в угол наклона
        //   (например, 2 * 0.01 = 0.02 градуса наклона на каждый градус/сек скорости)
        // - Обрезка для ограничения максимального наклона
        // То есть игрок может наклонить камеру и руками и мышью

        if (OnGround && !isInFallEffect)
        {
            // For example, full right input with a turnTiltAmount of 3 gives -3. A turn at 90
            // degrees per second with a mouseTurnTiltAmount of 2 adds -1.8, and the sum of -4.8 is
            // clamped to -4.5.
            float tiltDirection = -moveInput.x * turnTiltAmount;
            float rotationTilt = -rotationSpeed * mouseTurnTiltAmount * 0.01f;
            targetTilt = tiltDirection + rotationTilt;
            targetTilt = Mathf.Clamp(targetTilt, -turnTiltAmount * 1.5f, turnTiltAmount * 1.5f);
        }

        currentSideTilt = Mathf.SmoothDamp(currentSideTilt, targetTilt, ref sideTiltVelocity, tiltSmoothTime);
    }

    private void ApplyCameraTilts()
    {
        if (float.IsNaN(currentSideTilt) || float.IsNaN(currentFallTilt) || float.IsNaN(currentForwardTilt))
        {
            return; // Don't apply NaN values
        }

        // Применяем вертикальное вращение камеры (pitch)
        Quaternion pitchRotation = Quaternion.Euler(xRotation, 0f, 0f);

        // Комбинируем наклоны (forward/back, side tilt и fall tilt)
        Quaternion tiltRotation = Quaternion.Euler(currentForwardTilt + currentFallTilt, 0f, currentSideTilt);

        // Pitch is applied first, so the tilts act around the camera's already pitched axes.
        cameraTransform.localRotation = pitchRotation * tiltRotation;
    }

    private void TriggerFallEffect(float fallDistance)
    {
        // A landing during a running effect restarts it from phase one instead of stacking the
        // two.
        if (fallShakeCoroutine != null)
        {
            StopCoroutine(fallShakeCoroutine);
        }

        fallShakeCoroutine = StartCoroutine(FallSpringEffect(fallDistance));
    }

    private IEnumerator FallSpringEffect(float fallDistance)
    {
        isInFallEffect = true;

        // Если это обычный прыжок на ровной поверхности, делаем эффект слабее
        float effectMultiplier = 1f;
        float durationMultiplier = 1f;

        // A drop under 1 uses the fixed jumpLandEffectIntensity at 60 percent duration, so 0.8 × 5
        // gives 4 degrees over 0.3 seconds. Larger drops scale linearly between the two
        // thresholds. A drop of 5 gives (5 − 0.3) / (10 − 0.3), about 0.48, or roughly 2.4 degrees
        // over the full duration.
        if (fallDistance < 1f)
        {
            effectMultiplier = jumpLandEffectIntensity;
            durationMultiplier = 0.6f;
        }
        else
        {
            effectMultiplier = Mathf.Clamp01((fallDistance - minFallDistanceForEffect) /
                                             (maxFallDistanceForEffect - minFallDistanceForEffect));
        }

        float maxTilt = effectMultiplier * fallShakeIntensity;

        float effectDuration = fallShakeDuration * durationMultiplier;

        // ФАЗА 1: Быстрый наклон назад (компенсация удара)
        float elapsed = 0f;
        // The three phases take 15, 60 and 25 percent of effectDuration, which adds up to the
        // whole duration.
        float tiltTime = effectDuration * 0.15f;
        while (elapsed < tiltTime)
        {
            float t = elapsed / tiltTime;
            currentFallTilt = Mathf.Lerp(0f, maxTilt, fallSpringCurve.Evaluate(t));
            elapsed += Time.deltaTime;
            yield return null;
        }

        // Snaps to the exact peak, because the loop's last frame stops just short of it.
        currentFallTilt = maxTilt;

        // ФАЗА 2: Пружинистое покачивание с overshoot
        elapsed = 0f;
        float springTime = effectDuration * 0.6f;
        float overshootTilt = -maxTilt * springOvershoot;

        while (elapsed < springTime)
        {
            float t = elapsed / springTime;

            // Within phase two, the first 20 percent rises 10 percent past the peak, the next 30
            // percent swings to the negative overshoot, and the rest returns toward zero. With a
            // maxTilt of 4 and a springOvershoot of 0.3, that goes 4, 4.4, -1.2, then 0.
            if (t < 0.2f)
            {
                float localT = t / 0.2f;
                currentFallTilt = Mathf.Lerp(maxTilt, maxTilt * 1.1f, localT);
            }
            else if (t < 0.5f)
            {
                float localT = (t - 0.2f) / 0.3f;
                currentFallTilt = Mathf.Lerp(maxTilt * 1.1f, overshootTilt, localT);
            }
            else
            {
                float localT = (t - 0.5f) / 0.5f;
                currentFallTilt = Mathf.Lerp(overshootTilt, 0f, localT);
            }

            elapsed += Time.deltaTime;
            yield return null;
        }

        // ФАЗА 3: Возврат к нулю
        elapsed = 0f;
        float returnTime = effectDuration * 0.25f;
        // Phase three starts from wherever phase two stopped, usually close to zero because its
        // last frame ends just before t reaches 1.
        float startReturnTilt = currentFallTilt;

        while (elapsed < returnTime)
        {
            float t = elapsed / returnTime;
            currentFallTilt = Mathf.Lerp(startReturnTilt, 0f, fallSpringCurve.Evaluate(t));
            elapsed += Time.deltaTime;
            yield return null;
        }

        currentFallTilt = 0f;
        isInFallEffect = false;
        fallShakeCoroutine = null;
    }

    private void OnDisable()
    {
        // Cleared so IsMoving reads false while the component is disabled.
        inputVelocity = Vector3.zero;
    }
    
    [HideInInspector]
    public bool UsingTest;
    /// <summary>
    /// Must be started as a coroutine. It clears UsingTest only after the current frame has
    /// finished rendering.
    /// </summary>
    public IEnumerator StopUsingTest()
    {
        yield return new WaitForEndOfFrame();
        UsingTest = false;
    }
}
