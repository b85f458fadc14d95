/*
 * Plays enchant feedback: a random hammer clip through this object's AudioSource, a hit effect,
 * and a success or fail effect chosen by Result. Result has to be set before SuccessEffect and
 * FailEffect run. AllStopSound and AllStopEffect undo the sound and the effects.
 */
using UnityEngine;

public class SmithyEffect : MonoBehaviour {

	AudioSource source; // 용사님 오디오소스
	public AudioClip[] audio;  // 강화 오디오소스

	public GameObject hitEffect;
	public GameObject successEffect;
	public GameObject failEffect;

	bool bResult;

	void Awake(){
		source = GetComponent<AudioSource>();
	}

	public bool Result {
		set { bResult = value; }
	}

	/// <summary>
	/// Reads the particle system on hitEffect's first child, the same child that AllStopEffect
	/// stops.
	/// </summary>
	public bool IsPlayingEffect {
		get { return hitEffect.transform.GetChild(0).GetComponent<ParticleSystem>().isPlaying; }
	}
		

	//-------------
	// 해머 쿵-- 하는 사운드
	//-------------
	public void HitSound()
	{
		if(audio.Length > 0)
		{
			// The int overload of Random.Range excludes its upper bound, so every index picks an
			// existing clip.
			source.audio.PlayOneShot(audio[(int)Random.Range(0, audio.Length)]);
		}
	}

	//-------------
	// 강화 소환물 성공 실패에 따라 변화
	//-------------
	public void HitEffect()
	{
		if(hitEffect)
			hitEffect.SetActive(true);
	}	

	public void SuccessEffect()
	{
		if(successEffect)
			successEffect.SetActive(bResult);
	}
	public void FailEffect()
	{
		if(failEffect)
			failEffect.SetActive(!bResult);
	}


	public void AllStopSound()
	{
		source.audio.Stop();
	}

	public void AllStopEffect()
	{
		if(hitEffect)
		{
			hitEffect.transform.GetChild(0).GetComponent<ParticleSystem>().Stop();
			hitEffect.SetActive(false);
		}
		if(successEffect)
		{
			successEffect.transform.GetChild(0).GetComponent<ParticleSystem>().Stop();
			successEffect.SetActive(false);
		}
		if(failEffect)
		{
			failEffect.transform.GetChild(0).GetComponent<ParticleSystem>().Stop();
			failEffect.SetActive(false);
		}
	}


}
