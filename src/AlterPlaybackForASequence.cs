/*
 * Over roughly the first five seconds of updates, lowers the sequence's playback rate by one per
 * second.
 */
using UnityEngine;

public class AlterPlaybackForASequence : MonoBehaviour
{
    public USSequencer sequence;
    float runningTime = 0.0f;
    void Update()
    {
        runningTime += Time.deltaTime;

        if (!sequence) return;

        if (runningTime > 5) return;

        sequence.PlaybackRate -= Time.deltaTime * (1.0f);
    }
}
