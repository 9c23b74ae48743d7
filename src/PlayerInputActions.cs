/*
 * Turns input-system callbacks into player movement, aiming, charged shots, dashes and pause
 * toggling. Awake builds the input wrapper, OnEnable subscribes the handlers and enables it, and
 * OnDisable removes them. Movement and aim handlers only record state such as moveVector,
 * miraVector and isMoving. Update then reads that state each frame: it picks an aim direction,
 * enables actions by game state, grows the hold timer, ramps currentSpeed and writes the Rigidbody
 * velocity. Releasing a held attack fires an arrow scaled by hold percentage, and a dash coroutine
 * drives the velocity while isDash is true.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public class PlayerInputActions : MonoBehaviour
{
    //Movimentação
    private Vector2 lastVector;


    //Physics
    [Header("Physics")]
    private float aceleracao = 1.01f;
    public float friccao = 5f;
    public float friccao_inicial = 0.05f;
    /// <summary>
    /// Set by the movement handler and clamped to length 1 in Update; it is zeroed each frame while
    /// canMove is false.
    /// </summary>
    public Vector2 moveVector = Vector2.zero;
    public Vector2 miraVector = Vector2.zero;
    /// <summary>
    /// Starts pointing right and is copied back into miraVector when aiming is released.
    /// </summary>
    private Vector2 lastMiraVector = Vector2.right;

    //Atributos do Player

    [Header("Weapon")]
    public Transform arco;
    public GameObject arrowPrefab;

    [Header("Atributos do Player")]
    public float MOVMENT_BASE_SPEED = 5f;
    /// <summary>
    /// currentSpeed ranges from 0 up to this cap; velocity is moveVector * currentSpeed *
    /// MOVMENT_BASE_SPEED, so full speed with the defaults gives a magnitude of 2 * 5 = 10.
    /// </summary>
    private float maxSpeed = 2f;
    private float minSpeed = 1f;
    [Header("Dash Mechanics")]
    private float dashSpeed = 20f;
    /// <summary>
    /// Seconds that isDash stays true; during that time Update writes no velocity, so the dash
    /// velocity set at the start of the dash carries on.
    /// </summary>
    public float dashDuration = 2f;

    [Header("fake3d")]
    public Vector2 groundDispenseVelocity;
    /// <summary>
    /// x and y are the lower and upper bounds of Random.Range for an arrow's vertical speed;
    /// groundDispenseVelocity scales the aim direction component by component.
    /// </summary>
    public Vector2 verticalDispenseVelocity;

    //Controle de Ataque
    [Header("Controle de Ataque")]
    private bool pressAttack;


    //Dash
    public bool isDash;
    /// <summary>
    /// Checked before the cooldown, so a disabled dash neither runs nor starts a cooldown.
    /// </summary>
    public bool dashDisabled;

    //Character Statistics
    public Vector2 currentVelocity;
    [Header("Character Statistics")]
    public float currentSpeed = 1f;
    /// <summary>
    /// Copy of currentSpeed that Animate sends to the animator's Speed parameter.
    /// </summary>
    public float moveSpeed = 5f;
    public bool isMoving;
    public bool canMove = true;

    [Header("Charge Mechanics")]
    private float holdTime;
    /// <summary>
    /// Cap for holdTime, so a hold of 2 s or longer reads as 100 percent.
    /// </summary>
    private const float maxHoldTime = 2f;
    private float currentCharge;
    /// <summary>
    /// Maps hold time onto charge-animator progress from 0 to 1; with the default 1, the bar is
    /// full after one second while holdTime keeps growing to 2.
    /// </summary>
    public float chargeTime = 1f;
    private bool isCharging;

    //Referencias
    [Header("Referencias")]
    private Rigidbody2D rb;
    public Animator animator;
    public Animator chargeAnimator;
    public DialogManager dialogManager;
    public PauseMenu pauseMenu;
    
    public GameObject mira_player;
    /// <summary>
    /// The skill HUD reads this same Cooldown to draw the dash icon.
    /// </summary>
    [SerializeField] public Cooldown cooldown;
    private float timer;
    /// <summary>
    /// Replaced in Awake by a new InputManager, so any value set on the serialized field is not
    /// used.
    /// </summary>
    [SerializeField] public InputManager input;
    public Camera _maincamera;
    private Vector3 mousePos;
    private int offset;

    //Áudio
    [Header("Áudio")]
    [SerializeField] private AudioPlayer audioPlayer;
    [SerializeField] private GameStateManager gameStateManager;
    //Awake
    private void Awake()
    {
        timer = 0;
        pressAttack = false;
        // Awake runs before OnEnable, so the wrapper exists when OnEnable subscribes to its
        // actions.
        input = new InputManager();
        rb = GetComponent<Rigidbody2D>();
    }
    //Ativaçoes
    private void OnEnable()
    {
        input.Player.Movement.performed += OnMovementPerformed;
        input.Player.Movement.canceled += OnMovementCancelled;

        input.Player.Mira.performed += OnMiraPerformed;
        input.Player.Mira.canceled += OnMiraCancelled;

        input.Player.Attack.performed += OnAttackPerformed;
        input.Player.Click.performed += OnClickPerformed;

        input.Player.Dash.performed += OnDashPerformed;

        input.Player.holdAttack.performed += OnHoldPerformed;
        input.Player.holdAttack.canceled += OnHoldCanceled;

        input.UI.NextSentence.performed += NextSentence;
        input.UI.NextSentence.canceled += CancelNextSentence;

        // CallPause calls pauseMenu, so its handlers are attached only when a menu is assigned;
        // OnDisable applies the same test before detaching them.
        if (pauseMenu != null)
        {
            input.UI.Pause.performed += CallPause;
            input.UI.Pause.canceled += CancelCallPause;
        }

        // Enables every action; Update then switches individual Player actions on or off each
        // frame according to the game state.
        input.Enable();
    }

    //Desativaçoes
    private void OnDisable()
    {
        input.Player.Movement.performed -= OnMovementPerformed;
        input.Player.Click.performed -= OnClickPerformed;

        input.Player.Mira.performed -= OnMiraPerformed;
        input.Player.Mira.canceled -= OnMiraCancelled;

        input.Player.Attack.performed -= OnAttackPerformed;

        input.Player.Dash.performed -= OnDashPerformed;

        input.Player.Movement.canceled -= OnMovementCancelled;

        input.Player.holdAttack.performed -= OnHoldPerformed;
        input.Player.holdAttack.canceled -= OnHoldCanceled;

        input.UI.NextSentence.performed -= NextSentence;
        input.UI.NextSentence.canceled -= CancelNextSentence;

        if(pauseMenu != null)
        {
            input.UI.Pause.performed -= CallPause;
            input.UI.Pause.canceled -= CancelCallPause;
        }


        input.Disable();
    }
    private bool usingGamepad = false;
    private Vector2 aimDir;
    void Update()
    {
        // Gamepad aim applies only on frames where some joystick or gamepad sent data; every other
        // frame aims at the mouse.
        usingGamepad = JoystickAtivo();

        if (usingGamepad)
        {
            // A squared length of 0.1 is a stick length of about 0.32; a smaller tilt such as
            // (0.2, 0.2), squared 0.08, keeps the previous aim.
            if (miraVector.sqrMagnitude > 0.1f)
            {
                aimDir = miraVector.normalized;
                lastMiraVector = aimDir;
                Debug.Log(lastMiraVector);
            }
        }
        else if (!usingGamepad)
        {
            Vector2 mousePos = Mouse.current.position.ReadValue();
            // The camera returns a 3D point; the Vector2 cast drops z before the direction to the
            // player is taken.
            Vector2 mouseWorld = _maincamera.ScreenToWorldPoint(mousePos);
            aimDir = (mouseWorld - (Vector2)transform.position).normalized;
        }

        // Atualiza rotação da mira no player
        if (aimDir.sqrMagnitude > 0.01f)
        {
            // Angle from the +x axis, so aiming at (0, 1) turns the aim object to 90 degrees.
            float angle = Mathf.Atan2(aimDir.y, aimDir.x) * Mathf.Rad2Deg;
            mira_player.transform.rotation = Quaternion.Euler(0, 0, angle);
        }

        // Paused blocks all four Player actions, NoBattle allows only movement, and any other
        // state enables all four.
        if (gameStateManager.GetState().Equals(GameState.Paused))
        {
            input.Player.Attack.Disable();
            input.Player.Dash.Disable();
            input.Player.holdAttack.Disable();
            input.Player.Movement.Disable();

        } else if (gameStateManager.GetState().Equals(GameState.NoBattle))
        {
            input.Player.Attack.Disable();
            input.Player.Dash.Disable();
            input.Player.holdAttack.Disable();
            input.Player.Movement.Enable();
        }
        else
        {
            input.Player.Attack.Enable();
            input.Player.Dash.Enable();
            input.Player.holdAttack.Enable();
            input.Player.Movement.Enable();
        }


        if (input.Player.holdAttack.IsPressed())
        {

            // Grows only while the hold action is pressed and stops at maxHoldTime.
            holdTime += Time.deltaTime;
            holdTime = Mathf.Clamp(holdTime, 0f, maxHoldTime);
        }



        if (isCharging)
        {
            // Rebuilt from holdTime each frame plus one frame's delta; with holdTime 0.5,
            // chargeTime 1 and delta 0.016, progress is 0.516.
            currentCharge = Mathf.Clamp(holdTime, 0f, chargeTime);
            currentCharge += Time.deltaTime;
            float progress = Mathf.Clamp01(currentCharge / chargeTime);
            chargeAnimator.SetFloat("ChargeProgress", progress);

        }

        Timer();

        if (moveVector != Vector2.zero)
        {
            // Keeps the last non-zero direction so a dash from standing still goes the way the
            // player last moved.
            lastVector = moveVector;
        }

        moveVector = Vector2.ClampMagnitude(moveVector, 1.0f);

        if (canMove)
        {
            if (isMoving)
            {

                // The clamp lifts speed to at least minSpeed as soon as movement starts. Each second
                // then adds 1.01, so going from 1 to 2 takes about a second at any frame rate.
                float aceleracaoAtual = currentSpeed < minSpeed ? friccao_inicial : 1f;
                currentSpeed = Mathf.Clamp(currentSpeed + (aceleracao * aceleracaoAtual )* Time.deltaTime, minSpeed, maxSpeed);
            }
            else
            {
                // Example: 5 per second, so from maxSpeed 2 the player stops after 0.4 s.
                currentSpeed -= friccao * Time.deltaTime;
                // Stops friction from pushing the speed below zero.
                currentSpeed = Mathf.Clamp(currentSpeed, 0f, maxSpeed);
            }
        }
        else
        {
            moveVector = Vector2.zero;
            currentSpeed = 0f;
        }

        // Kept in sync for Animate, which runs later in this frame.
        moveSpeed = currentSpeed;

        if (!isDash && !pressAttack)
        {
            rb.linearVelocity = moveVector * currentSpeed * MOVMENT_BASE_SPEED;
        }

        if (!isDash && pressAttack)
        {
            // Aiming a charged shot slows walking to a seventh, for example from 10 to about 1.43.
            rb.linearVelocity = moveVector * currentSpeed * MOVMENT_BASE_SPEED / 7f;
        }

        Animate();
        // The walk sound gets the ramped speed, so it follows the slowdown once input stops.
        audioPlayer.PlayWalk(currentSpeed);

    }
    /// <summary>
    /// Returns true as soon as any joystick in Joystick.all, or the current gamepad, reports an
    /// update this frame.
    /// </summary>
    private bool JoystickAtivo()
    {
        foreach (var joystick in Joystick.all)
        {
            if (joystick != null && joystick.wasUpdatedThisFrame)
            {
                return true;
            }
        }
        if (Gamepad.current != null && Gamepad.current.wasUpdatedThisFrame)
        {
            return true;
        }
        return false;
    }
    //Metodos de chamada e desativaçao de ação
    private void OnMovementPerformed(InputAction.CallbackContext value)
    {
        isMoving = true;
        moveVector = value.ReadValue<Vector2>();
        // Normalizing makes a partial stick tilt give full direction, since speed comes from the
        // currentSpeed ramp; a zero vector stays zero.
        moveVector.Normalize();

    }

    //Captura o neutral do mouse na direção do player
    void OnMiraPerformed(InputAction.CallbackContext value)
    {
        miraVector = value.ReadValue<Vector2>();

        // Stored before normalizing; usingGamepad holds the value from the last Update.
        lastMiraVector = miraVector;
        if (usingGamepad)
        {
            // Só normaliza se for maior que zero pra evitar divisão por zero
            if (miraVector.sqrMagnitude > 0.1f)
                miraVector = miraVector.normalized;
        }

    }

    void OnMiraCancelled(InputAction.CallbackContext value)
    {
        miraVector = lastMiraVector;
        // On release, aim falls back to the last aim vector at unit length.
        miraVector = miraVector.normalized;
    }

    private void OnDashPerformed(InputAction.CallbackContext value)
    {

        if (dashDisabled) return;
        if (cooldown.IsCoolingDown) return;

        // The dash starts and the cooldown begins in the same call, so a second press is refused
        // by IsCoolingDown.
        StartCoroutine(Dash());
        cooldown.StartCooldown();
    }

    private System.Collections.IEnumerator Dash()
    {
        isDash = true;
        audioPlayer.PlayDash(isDash);
        // Set once; the Update branches skip writing velocity while isDash is true, so this value
        // is not replaced there.
        rb.linearVelocity = lastVector * dashSpeed;
        yield return new WaitForSeconds(dashDuration);
        isDash = false;
    }

    private void OnMovementCancelled(InputAction.CallbackContext value)
    {
        isMoving = false;

    }

    /// <summary>
    /// Resets the progress parameter before hiding the animator object, so the next hold starts the
    /// bar from zero.
    /// </summary>
    private void ResetCharge()
    {
        isCharging = false;
        currentCharge = 0f;
        chargeAnimator.SetFloat("ChargeProgress", 0f);
        chargeAnimator.gameObject.SetActive(false);
    }

    private void NextSentence(InputAction.CallbackContext context)
    {
        // Advances dialogue only when a manager is assigned and a dialogue is running.
        if(dialogManager && dialogManager.isDialogueActive)
            dialogManager.DisplayNextSentence();
    }

    private void CancelNextSentence(InputAction.CallbackContext context)
    {
        if (dialogManager)
        {
            if (dialogManager.isDialogueActive)
            {
            }
        }
    }

    private void OnHoldPerformed(InputAction.CallbackContext context)
    {
        holdTime = 0;
        isCharging = true;
        chargeAnimator.gameObject.SetActive(true);
        chargeAnimator.SetFloat("ChargeProgress", 0f);

        // Also switches Update to the one-seventh walking speed until the hold ends.
        pressAttack = true;
    }

    private void OnHoldCanceled(InputAction.CallbackContext context)
    {

        // Releases of 0.1 s or less, and a hold cut short by pausing, fire nothing. Both paths clear
        // pressAttack and the charge.
        if (context.canceled && holdTime > 0.1f && !gameStateManager.GetState().Equals(GameState.Paused))
        {
            //Quando o botão é solto, ele dispara
            ShootArrow2();
            pressAttack = false;
            ResetCharge();

        } else
        {
            pressAttack = false;
            ResetCharge();
        }

        // Cleared after ShootArrow2 has read the hold percentage, so GetHoldPercentage returns 0
        // until the next hold.
        holdTime = 0f;
    }

    //Função para disparo
    private void ShootArrow()
    {

        mousePos = _maincamera.ScreenToWorldPoint(Mouse.current.position.ReadValue());
        Vector2 direction = new Vector2(this.mousePos.x - transform.position.x,
                                     this.mousePos.y - transform.position.y).normalized;

        Vector3 difference = transform.position - mousePos;

        float rotationZ = Mathf.Atan2(difference.y, difference.x);

        GameObject ArrowClone = Instantiate(arrowPrefab, transform.position, Quaternion.identity);

        Shoot flecha = ArrowClone.GetComponent<Shoot>();

        float rotation_angulo = Mathf.Atan2(difference.y, difference.x) * Mathf.Rad2Deg;

        // Damage is 10 plus the hold percentage: a 1 s hold gives 50 percent and 60 damage.
        flecha.dano = 10 + (1 * GetHoldPercentage());
        Debug.Log($"Dano da Flecha: {flecha.dano} e a porcentagem é {GetHoldPercentage()}%");

        flecha.direcao = direction;
        // difference points from the mouse to the player, so 180 degrees is added to face the
        // mouse.
        flecha.rotacao_angulo = rotation_angulo + 180f;

        // Each arrow is destroyed 2 s after it is spawned.
        Destroy(ArrowClone, 2f);

        audioPlayer.PLayShot(ArrowClone);

        pressAttack = false;

    }

    //Função pra testes
    private void ShootArrow2()
    {
        mousePos = _maincamera.ScreenToWorldPoint(Mouse.current.position.ReadValue());
        Vector2 direction = aimDir.normalized;

        GameObject ArrowClone = Instantiate(arrowPrefab, transform.position, Quaternion.identity);

        // Passes the ground velocity, a random vertical speed between the two bounds, and the hold
        // percentage from 0 to 100.
        ArrowClone.GetComponent<FakeHeight>().Initialize(direction * groundDispenseVelocity, Random.Range(verticalDispenseVelocity.x, verticalDispenseVelocity.y), 1f * GetHoldPercentage());

        Destroy(ArrowClone, 2f);

        audioPlayer.PLayShot(ArrowClone);
    }

    //Função de chamada e fechamento dos menus
    public void CallPause(InputAction.CallbackContext context)
    {
        // Acts only on the performed phase of the pause action.
        if (!context.performed) return;
        var currentState = gameStateManager.GetState();
        Debug.Log(gameStateManager.GetPrevState());
        //Verifica se o menu esta ativo, caso esteja o joga totnou o menu prev
        if (currentState == GameState.Paused)
        {
            // Returns to the state saved when pausing, for example NoBattle, so Update restores
            // the matching actions.
            gameStateManager.SetState(gameStateManager.GetPrevState());
            pauseMenu.Hide();
        }
        else
        {
            //Caso contrario o estado para pausado
            gameStateManager.SetPrevState(currentState);
            // The current state is saved just above so unpausing can return to it.
            gameStateManager.SetState(GameState.Paused);
            pauseMenu.Show();
        }


    }

    public void CancelCallPause(InputAction.CallbackContext context)
    {

    }

    //Calculo da porcentagem do hold_Time
    public float GetHoldPercentage()
    {
        // For example, holdTime 1.5 gives 1.5 / 2 * 100 = 75.
        return (holdTime / maxHoldTime) * 100f;
    }

    //Exibição de inforrmações pra desenvolvimento
    private void OnGUI()
    {
        // Draws the hold percentage and the list of connected joysticks on every GUI pass.
        GUILayout.Label($"Hold Percentage: {GetHoldPercentage():F2}%");

        if (Joystick.all.Count > 0)
        {
            GUILayout.Label("Joysticks Ativos:");
            foreach (var joystick in Joystick.all)
            {
                GUILayout.Label($"- {joystick.displayName} ({joystick.deviceId})");
            }
        }
        else
        {
            GUILayout.Label("Nenhum joystick ativo");
        }

    }
    //Função de temporizador pra auxiliar na hold mechanic
    private void Timer()
    {
        if (pressAttack)
        {
            // Counts seconds while an attack is held and returns to zero once it ends.
            timer += Time.deltaTime;
        }
        else
        {
            timer = 0;
        }
    }

    private void OnPressArrowPerformed(InputAction.CallbackContext value)
    {
        Debug.Log("Press");
        mousePos = _maincamera.ScreenToWorldPoint(Mouse.current.position.ReadValue());
        Vector3 difference = transform.position - mousePos;
        float rotation_angulo = Mathf.Atan2(difference.y, difference.x) * Mathf.Rad2Deg;

        GameObject ArrowClone = Instantiate(arrowPrefab, transform.position, Quaternion.Euler(0f, 0f, rotation_angulo + offset));
        Shoot flecha = ArrowClone.GetComponent<Shoot>();
    }

    void OnAttackPerformed(InputAction.CallbackContext value)
    {

    }

    public void OnClickPerformed(InputAction.CallbackContext context)
    {

        if (context.started) return;

        // Casts a 2D ray from the camera through the mouse position.
        var hit = Physics2D.GetRayIntersection(_maincamera.ScreenPointToRay(Mouse.current.position.ReadValue()));

    }


    //Animação do Player  animated = less bounded by jutting aspects of reality

    void Animate()
    {
        // Direction parameters are updated only while there is movement input, so standing still
        // keeps the last facing direction.
        if (moveVector != Vector2.zero)
        {
            //Animation: Velocity
            animator.SetFloat("Horizontal", moveVector.x);
            animator.SetFloat("Vertical", moveVector.y);
        }


        //Animaion: Speed (if speed >0 ; moving)
        animator.SetFloat("Speed", moveSpeed);
    }
}
