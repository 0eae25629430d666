/*
 * Pauses and resumes this object's particle system through the Pausable calls.
 */
using UnityEngine;

public class PauseResumeParticles : MonoBehaviour , Pausable {
	public void pause ()
	{
		GetComponent<ParticleSystem> ().Pause();
	}
	public void resume ()
	{
		GetComponent<ParticleSystem> ().Play();
	}
}
