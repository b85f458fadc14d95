/*
 * Spawns up to three effect prefabs at this object's position and rotation, and then plays up to
 * three sound clips on its required AudioSource. EffectSpawnTrigger calls RunEffect for each of
 * its points.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class EffectPoint : MonoBehaviour
{

    public GameObject[] effect;
    public AudioClip[] effectAudio;
    public float delay = 0f;

    public Color SphereColor = new Color(1f, 0.2f, 0.2f, 0.3f);
    public float SphereRadius = 0.7f;

    public void RunEffect()
    {
        // Each array must have exactly three entries: an effect array of another length skips
        // everything, including the sounds. Empty slots are skipped one by one.
        if (effect.Length != 3)
        {
            return;
        }

        if(effect[0])
        {
            Object firstEffect = Instantiate(effect[0], transform.position, transform.rotation);
        }

        if (effect[1])
        {
            Object firstEffect = Instantiate(effect[1], transform.position, transform.rotation);
        }

        if (effect[2])
        {
            Object firstEffect = Instantiate(effect[2], transform.position, transform.rotation);
        }

        // An audio array of another length skips only the sounds, after the effects have spawned.
        if (effectAudio.Length != 3)
        {
            return;
        }

        if (effectAudio[0])
        {
            // Sounds play only while OptionManager's effect sound option is on; PlayOneShot lets
            // the clips overlap on one source.
            if (OptionManager.Instance.IsEnableEffectSound)
            {
                audio.PlayOneShot(effectAudio[0]);
            }
        }

        if (effectAudio[1])
        {
            if (OptionManager.Instance.IsEnableEffectSound)
            {
                audio.PlayOneShot(effectAudio[1]);
            }
        }

        if (effectAudio[2])
        {
            if (OptionManager.Instance.IsEnableEffectSound)
            {
                audio.PlayOneShot(effectAudio[2]);
            }
        }
    }
}
