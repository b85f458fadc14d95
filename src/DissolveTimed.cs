/*
 * Raises the _Cutoff value of this object's material over time after a delay, and restarts from
 * the starting cutoff each time the component is enabled.
 */
using UnityEngine;

public class DissolveTimed : MonoBehaviour {

	public Material m_Mat;
	public float m_fTime = 0.0f, m_DelayTime = 0.0f;
	float ftime;
	float m_Amount;
	
	public float m_fDestruktionSpeed = 0.1f;
	float m_fStartTime;
	// Use this for initialization

	void Awake(){

		m_Amount = m_Mat.GetFloat ("_Cutoff");
		m_fStartTime = m_fTime;
		OnEnable ();
	}
	void OnEnable () {
	
		m_Mat = renderer.material;
		ftime = 0.0f;
		m_fTime = m_fStartTime;
		m_Mat.SetFloat ("_Cutoff", m_Amount);
	
	}
	
	// Update is called once per frame
	void Update () {

		ftime += Time.deltaTime;

		if (m_DelayTime <= ftime) {
			// Cutoff rises by m_fDestruktionSpeed per second, which is 0.1 per second by default.
			m_fTime += Time.deltaTime * m_fDestruktionSpeed; 
			m_Mat.SetFloat ("_Cutoff", m_fTime);
			
		}
	
	}
}
