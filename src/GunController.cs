/*
 * Plays the gun's particle burst and sound on demand; stopping each first restarts an effect
 * already playing.
 */
using UnityEngine;

public class GunController : MonoBehaviour {

	private ParticleSystem gunFire;
	private AudioSource gunAudio;

	void Awake () {
		gunFire = GetComponent<ParticleSystem> ();
		gunAudio = GetComponent<AudioSource> ();
	}

	public void shoot() {
		gunFire.Stop ();
		gunFire.Play ();
	}

	public void gunSound() {
		gunAudio.Stop (); 
		gunAudio.Play ();
	}
}
