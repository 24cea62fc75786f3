/*
 * Holds particle objects assigned in the Inspector; SetActiveFalseParticles deactivates each one,
 * and returns at once when the array is null.
 */
using UnityEngine;
using UnityEngine.UI;

public class ParticleManager : SingletonMonoBehaviour <ParticleManager> 
{
	public GameObject[] m_particles;

	public void Awake ()
	{
		//シーン上にすでにSingletonMonoBehaviourのインスタンスが作られていたら、このGameObjectは削除
		if(this != ParticleManager.Instance)
		{
			Destroy(this);
			return;
		}
	}

	void Start ()
	{

	}

	void Update ()
	{

	}

	public void SetActiveFalseParticles()
	{
		Debug.Log ("        SetActiveFalseParticles()");
		if (m_particles == null) {
			return;
		}
		foreach (GameObject m_particle in m_particles) {
			m_particle.SetActive (false);
		}
	}
}
