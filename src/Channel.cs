/*
 * Each time the object is enabled, both particle effects are turned off on a low-end phone, or
 * turned on and played otherwise.
 */
using UnityEngine;

public class Channel : MonoBehaviour
{
    public ParticleSystem effect1;
    public ParticleSystem effect2;

    private void OnEnable()
    {
        if (GameManager.Instance.getPhoneLow())
        {
            this.effect1.gameObject.SetActive(false);
            this.effect2.gameObject.SetActive(false);
        }
        else
        {
            this.effect1.gameObject.SetActive(true);
            this.effect2.gameObject.SetActive(true);
            this.effect1.Play();
            this.effect2.Play();
        }
        
    }

}
