/*
 * Plays a clip on this object's AudioSource after an optional delay, then destroys the object once
 * the delay plus the clip length has passed.
 */
using UnityEngine;

public class WarsongEffSound : MonoBehaviour {

	AudioSource ad;
	void Start () {
		ad=transform.GetComponent<AudioSource>();
	}
	
	public void PlayEffSound(AudioClip clip, float delay = 0){
		AudioSource ad1=transform.GetComponent<AudioSource>();
		ad1.clip=clip;
		ad1.PlayDelayed(delay);
		Destroy(gameObject,clip.length+delay);
	}
}
