using UnityEngine;

public class AutoPlaySequence : MonoBehaviour {

	public USSequencer sequence;
	public float delay = 1.0f;
	
	private float currentTime = 0.0f;
	private bool hasPlayed = false;
	
	
	// Use this for initialization
	void Start () {
		if(sequence)
		{
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(hasPlayed)return;
		
		currentTime += Time.deltaTime;
		
		// Plays once after delay. With no sequence, it keeps waiting and plays as soon as one is
		// set.
		if(currentTime >= delay)
		{
			if(sequence)
			{
				sequence.Play();
				hasPlayed = true;
			}
		}
	}
}
