/*
 * Moves a hovering player rigidbody. Each physics step it reads the movement keys and holds the
 * body near height _h above the ground with a spring-like upward push. While grounded it steers
 * velocity, and it copies CameraController's angles onto the body and Head. Changes in Grounded
 * tell FootSteps to play jump or landing sounds. Messages from HS update the hp text, play pain
 * sounds or end the round.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Менеджер контроля игрока. Парит над поверхостью. Управление кнопками WADS.
/// </summary>
public class NewPlayerController : MonoBehaviour
{
    public static NewPlayerController instance;

    public WeaponsController Weapons;
    public CameraController cameraController;
    public Rigidbody m_RigidBody;
    public Transform Head;
    public Transform camTr;
    public float floatingForce = 6f;
    public float _h = 1f;
    public LayerMask groundLayers;
    public float moveSpeed = 1f;
    public float runSpeed = 2f;
    private float velocity_multipler;
    public bool Grounded;
    private Vector3 moveDirection;
    private Vector3 moveDirectionCamRelative;
    public AudioSource Audiofx;
    public AudioClip[] painAudio;
    public bool running;    
    public Text hptext;
    public GameObject deathRepObject;
    private bool prev_running;

    private void Start()
    {
        Audiofx = gameObject.AddComponent<AudioSource>();
        Audiofx.playOnAwake = false;
        Audiofx.spatialBlend = 0.5f;
        instance = this;
        Weapons = GetComponent<WeaponsController>();
        m_RigidBody = GetComponent<Rigidbody>();
    }

    // Движение физ. тела ргидбоди. 
    private void FixedUpdate()
    {
        running = Input.GetKey(KeyCode.LeftShift);
        velocity_multipler = (running) ? runSpeed : moveSpeed;

        // Pressing K deals 100 damage to this player's own HS.
        if (Input.GetKeyDown(KeyCode.K)) GetComponent<HS>().GiveDamage(100f);

        if (GameConf.InputActive)
        {
            moveDirection = new Vector3(mInput.GetAxis("Horizontal"), 0, mInput.GetAxis("Vertical"));
            // Normalizing keeps diagonal movement as fast as straight movement.
            moveDirection.Normalize();
        }
        else moveDirection = Vector3.zero;
        moveDirectionCamRelative = transform.TransformDirection(moveDirection);

        //RaySpot control
        Vector3 spotStart = transform.position + Vector3.up;
        RaycastHit hit;
        // Casts _h units down from one unit above the pivot; a hit within that range means the
        // body is over ground.
        if (Physics.Raycast(spotStart, -transform.up, out hit, _h, groundLayers))
        {
            float dist = Vector3.Distance(hit.point, spotStart);
            float velocity = -m_RigidBody.velocity.y / 5f;
            // Lift grows as the body sinks below _h and while it falls. With _h 1, dist 0.8 and no
            // vertical speed, the push is 0.2 × 6 × 0.02 ≈ 0.024 m/s per 0.02 s step. Falling at 5
            // m/s adds 1 to the factor.
            m_RigidBody.AddForce(Vector3.up * (_h - dist + velocity) * floatingForce * Time.deltaTime, ForceMode.VelocityChange);
            if (!Grounded) GetComponent<FootSteps>().OnLand();
            Grounded = true;

            Debug.DrawRay(spotStart, -transform.up * _h, Color.green);
        }
        else
        {
            Debug.DrawRay(spotStart, -transform.up * _h, Color.red);
            if (Grounded) GetComponent<FootSteps>().OnFall();
            Grounded = false;
        }

        if (Grounded)
        {
            Vector3 curVelocity = m_RigidBody.velocity;
            curVelocity.y = 0;
            // When over speed or without input, one fifth of the horizontal velocity is removed
            // each step. The speed test uses the full velocity, vertical part included.
            if (m_RigidBody.velocity.magnitude > velocity_multipler || moveDirection.magnitude == 0f)
            {
                m_RigidBody.velocity -= curVelocity / 5f;
            }
            // Input velocity, scaled by the run or walk speed, is added on every grounded step.
            m_RigidBody.velocity += moveDirectionCamRelative * velocity_multipler;
        }
        //Camera control
        Head.localEulerAngles = new Vector3(cameraController.rotationY, 0f, 0f);
        transform.eulerAngles = new Vector3(0, cameraController.rotationX, 0);
    }

    /// <summary>
    /// Received from HS through SendMessageUpwards when hp drops below 1. It moves the camera onto
    /// the death object and tells MainGameLogic the round ended by death, not by time.
    /// </summary>
    private void OnDead() {
        GameConf.InputActive = false;
        GetComponent<FootSteps>().enabled = false;
        camTr.SetParent(deathRepObject.transform);
        deathRepObject.SetActive(true);
        transform.GetChild(0).gameObject.SetActive(false);
        m_RigidBody.freezeRotation = false;
        // Disabling the component stops FixedUpdate, so hovering, movement and camera copying all
        // end.
        enabled = false;
        MainGameLogic.instance.EndGame(false);
    }

    private void OnDamaged() {
        // painAudio needs at least one clip. hp is truncated for display, so 45.7 shows as 45.
        Audiofx.PlayOneShot(painAudio[0]);
        hptext.text = ((int)GetComponent<HS>().hp).ToString();
    }

    private void OnRegen() {
        hptext.text = ((int)GetComponent<HS>().hp).ToString();
    }
}
