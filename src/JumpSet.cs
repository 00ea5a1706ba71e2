/*
 * A road piece whose Init type picks which child set is shown. On a player trigger it stops the
 * player, and then either reports arriving at the end (types 3 and 4) or leaving a switch road. In
 * the through version, Through runs half a second after arrival and starts the end effect, the
 * animation, the ring spin and the audio. Reset rewinds them.
 */
using UnityEngine;

public class JumpSet : MonoBehaviour
{
    public GameObject jumpSet;
    public GameObject jointSet;
    public GameObject endSet;
    public GameObject endSet2;
    public GameObject endSet3;
    public ParticleSystem endEffect;
    public GameObject ring1;
    public GameObject ring2;
    Animator animator;
    private int type;
    private bool rotateRing = false;

    public void Update()
    {
        if (rotateRing && endSet3.activeSelf)
        {
            Vector3 localEular1 = ring1.transform.localEulerAngles;
            Vector3 localEular2 = ring2.transform.localEulerAngles;
            // Turns the rings in opposite directions, -10 and +15 degrees per second, independent
            // of frame rate.
            localEular1.z -= 10 * Time.deltaTime;
            localEular2.z += 15 * Time.deltaTime;

            ring1.transform.localEulerAngles = localEular1;
            ring2.transform.localEulerAngles = localEular2;
        }
    }

    public void Init(int type)
    {
        this.type = type;

        // Hides every set first, so a re-Init leaves at most one visible.
        jumpSet.SetActive(false);
        jointSet.SetActive(false);
        endSet.SetActive(false);
        endSet2.SetActive(false);
        endSet3.SetActive(false);

        switch (type)
        {
            case 0:
                jumpSet.SetActive(true);
                break;
            case 1:
                jointSet.SetActive(true);
                break;
            case 2:
                endSet.SetActive(true);
                break;
            case 3:
                break;
            case 4:
                if (MonoSingleton<GameManager>.Instance.isThroughVersion)
                {
                    endSet3.SetActive(true);
                    // The animator is fetched once and kept across re-inits.
                    if(animator == null)
                    {
                        animator = endSet3.GetComponentInChildren<Animator>();
                    }
                }
                else
                {
                    endSet2.SetActive(true);
                }
                break;
            default:
                break;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            MonoSingleton<GameManager>.Instance.getPlayer().stop();

            if(type == 3 || type == 4)
            {
                
                MonoSingleton<GameManager>.Instance.ArriveEnd();
                if (MonoSingleton<GameManager>.Instance.isThroughVersion)
                {
                    // Through is called by name, so renaming the method means changing this string
                    // too.
                    Invoke("Through", 0.5f);
                }
            }
            else
            {
                MonoSingleton<GameManager>.Instance.LeaveSwitchRoad();
            }
        }
    }

    public void Through()
    {
        // Skips the particle effect when the phone-low flag is set.
        if (!MonoSingleton<GameManager>.Instance.getPhoneLow())
        {
            endEffect.Play();
        }
        // Only a type 4 end has looked its animator up; a type 3 end shows nothing to animate.
        if (animator != null)
        {
            animator.Play("Take 001");
        }
        rotateRing = true;
        MonoSingleton<AudioManager>.Instance.MusicVolumeLow();
        MonoSingleton<AudioManager>.Instance.PlaySound(MonoSingleton<ResourceManager>.Instance.sound_arrive);
        MonoSingleton<AudioManager>.Instance.Vibrate(AudioManager.Vibrate_Level.Vibrate_Strong);
    }


    public void Reset()
    {
        // endSet3 is shown only by Init's type 4 branch, which also fetches the animator.
        if (endSet3.activeSelf)
        {
            animator.Play("Take 000");
            rotateRing = false;
        }
    }
}
