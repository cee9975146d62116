/*
 * Plays footstep, jump and landing sounds for the player. Update reads the ground tag below, plus
 * the grounded state and speed from NewPlayerController. While the isStep gate is open, Update
 * starts a Step coroutine. Step picks a volume, a delay and a clip for the surface, plays the clip
 * and reopens the gate after the delay, so steps are spaced by time. The controller calls OnFall
 * and OnLand directly.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Менеджер звуков движения персонажа
/// </summary>
public class FootSteps : MonoBehaviour
{
    public AudioSource InstanceReference;
    public AudioClip m_JumpSound;
    public AudioClip m_LandSound;
    public AudioClip[] m_defaultSounds;
    public AudioClip[] m_concreteSounds;
    public AudioClip[] m_dirtSounds;
    public AudioClip[] m_woodSounds;
    public AudioClip[] m_metallSounds;


    private string m_MaterialHit;
    private string m_LastMaterialHit;
    public Rigidbody playerRigid;
    
    public NewPlayerController _PlC;
    private float m_magnitude;
    public float m_minSpeed = 2f;
    public float m_maxSpeed = 8f;

    public float audioStepLengthCrouch = 0.65f;
    public float audioStepLengthWalk = 0.45f;
    public float audioStepLengthRun = 0.25f;
    public float audioVolumeCrouch = 0.3f;
    public float audioVolumeWalk = 0.4f;
    public float audioVolumeRun = 1f;
    private bool isStep = true;
    private string state = string.Empty;
    public float volume_blend_speed = 10f;
    private float Vol = 0.1f;

    void Start()
    {
        // Adds a fresh AudioSource, which replaces anything assigned to InstanceReference in the
        // Inspector. A spatialBlend of 0.5 mixes 2D and 3D sound.
        this.InstanceReference = gameObject.AddComponent<AudioSource>();
        this.InstanceReference.playOnAwake = false;
        this.InstanceReference.spatialBlend = 0.5f;
    }

    void Update()
    {
        RaycastHit hit;
        // The tag of whatever lies within 10 units below picks the clip set; when nothing is hit,
        // the previous tag is kept.
        if (Physics.Raycast(transform.position, -Vector3.up, out hit, 10.0f))
        {
            m_MaterialHit = hit.collider.transform.tag;
        }

        if (_PlC.Grounded)
        {
            m_magnitude = _PlC.m_RigidBody.velocity.magnitude;

            if (m_magnitude > 0.01)
            {
                if (isStep)
                {
                    // With the defaults, speeds between 2 and 4 count as walking and speeds above
                    // 4 as running. Speeds from 0.01 up to 2, and exactly 4, play nothing.
                    if (m_magnitude > m_minSpeed && m_magnitude < m_maxSpeed / 2)
                    {
                        state = "Walk";
                        FootStep(state);
                    }
                    else
                    if (m_magnitude > m_maxSpeed / 2)
                    {
                        state = "Run";
                        FootStep(state);
                    }
                }
            }
            else
            if (isStep && state != "idle") state = "idle";
        }
    }

    private void FootStep(string curstate)
    {
        // Closing the gate here stops Update from starting another Step on the next frame while
        // this one is still pending.
        isStep = false;
        StartCoroutine("Step", curstate);
    }

    IEnumerator Step(string stepstate)
    {
        if (stepstate == "idle")
        {
            isStep = true;
            yield break;
        }

        isStep = false;
        float Length = 0f;
        if (stepstate == "Crouch")
        {
            Length = audioStepLengthCrouch;
            Vol = audioVolumeCrouch;
        }
        else
        if (stepstate == "Walk")
        {
            Length = audioStepLengthWalk;
            Vol = audioVolumeWalk;
        }
        else
        if (stepstate == "Run")
        {
            Length = audioStepLengthRun;
            Vol = audioVolumeRun;
        }

        // Volume moves only part of the way to the target on each step, by a factor of deltaTime ×
        // 10. It therefore reaches a new state's level over several steps, starting from whatever
        // OnFall or OnLand left.
        this.InstanceReference.volume = Mathf.Lerp(this.InstanceReference.volume, Vol, Time.deltaTime * volume_blend_speed);

        switch (m_MaterialHit)
        {
            case ("Concrete"):
                {
                    TrySetRandomClip(m_concreteSounds);
                    break;
                }
            case ("Dirt"):
                {
                   TrySetRandomClip(m_dirtSounds);                    
                    break;
                }
            case ("Wood"):
                {
                    TrySetRandomClip(m_woodSounds);
                    break;
                }
            case ("Metal"):
                {
                    TrySetRandomClip(m_metallSounds);                    
                    break;
                }
            default:
                {
                    TrySetRandomClip(m_defaultSounds);
                    break;
                }
        }

        this.InstanceReference.Play();
        yield return new WaitForSeconds(Length);
        // Reopening the gate after Length seconds sets the step rhythm: 0.45 s when walking and
        // 0.25 s when running.
        isStep = true;
    }

    private void TrySetRandomClip(AudioClip[] clips) {
        // An empty set falls back to m_defaultSounds, which must therefore hold at least one clip.
        // Integer Random.Range excludes its upper bound, so every index picked is valid.
        if (clips.Length == 0) clips = m_defaultSounds;
        this.InstanceReference.clip = clips[Random.Range(0, clips.Length)];
    }

    public void OnFall()
    {
        this.InstanceReference.volume = 0.6f;
        this.InstanceReference.clip = this.m_JumpSound;
        this.InstanceReference.Play();
    }

    public void OnLand()
    {
        this.InstanceReference.volume = 0.8f;
        this.InstanceReference.clip = this.m_LandSound;
        this.InstanceReference.Play();
    }
}
