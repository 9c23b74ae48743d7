/*
 * Plays randomised sound effects for walking, shooting, dashing, taking damage and dying. Each
 * sound has its own AudioSource and clip array. The walk and shot sounds are rate-limited by their
 * own timers.
 */
using UnityEngine;

public class AudioPlayer : MonoBehaviour
{

    [SerializeField] AudioSource walkinAudioSource;
    [SerializeField] AudioSource shotAudioSource;
    [SerializeField] AudioSource dashAudioSource;

    [SerializeField] AudioSource damageAudioSource;
    [SerializeField] AudioSource deathAudioSource;

    [Space]
    [Header("Audio Clips")]

    [SerializeField] AudioClip[] walk;
    [SerializeField] AudioClip[] shot;
    [SerializeField] AudioClip[] dash;
    [SerializeField] AudioClip[] damage;
    [SerializeField] AudioClip[] death;


    [Space]
    [Header("Walk")]
    [SerializeField] float timer = 1f;
    private float walkTimer = 0;

    [Space]
    [Header("Shot")]
    [SerializeField] float timerShot = 0.5f;
    private float current_time;

    public void PlayWalk(float speedNormalized)
    {
        // Call this once per frame. The timer advances by frame time scaled by speed. For example,
        // with timer 1 and speedNormalized 0.5, a step plays every 2 seconds.
        walkTimer += Time.deltaTime * speedNormalized;

        if (walkTimer >= timer)
        {
            int i = Random.Range(0, walk.Length);
            walkinAudioSource.PlayOneShot(walk[i]);
            walkTimer = 0;
        }
    }

    public void PLayShot(GameObject obj)
    {
        if(current_time <= Time.time)
        {
            // current_time starts at 0, so the first call plays. The cooldown restarts even when
            // obj is null and nothing plays.
            current_time = Time.time + timerShot;

            if (obj)
            {
                int i = Random.Range(0, shot.Length);
                shotAudioSource.PlayOneShot(shot[i]);
            }
        }
    }

    public void PlayDash(bool var)
    {
        if (var)
        {

            dashAudioSource.PlayOneShot(dash[0]);
        }
    }

    public void PlayDamage(Collision2D collision)
    {
        // Only collisions with an object tagged "Boss" play a damage clip.
        if(collision.transform.tag == "Boss")
        {
            int i = Random.Range(0, damage.Length);
            damageAudioSource.PlayOneShot(damage[i]);
        }
    }

    public void PlayDeath(bool var)
    {
        if (var)
        {

            deathAudioSource.PlayOneShot(death[0]);
        }
    }

    private void Start()
    {
        
    }

    private void Update()
    {
        
    }
}
