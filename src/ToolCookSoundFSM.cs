/*
 * Holds seven optional audio sources for the stages of cooking: a start, five numbered stages and
 * a finish. Each Play method returns when its source is unassigned, has no clip, or is already
 * playing, so calling it every frame does not restart the sound. Each Stop method acts only while
 * its source is playing. StopSoundCookAll runs the same check over all seven, so it can be called
 * at any time, even with some sources left empty.
 */
using UnityEngine;

public class ToolCookSoundFSM : MonoBehaviour {

	public AudioSource asCookStart;
	public AudioSource asCook1;
	public AudioSource asCook2;
	public AudioSource asCook3;
	public AudioSource asCook4;
	public AudioSource asCook5;
	public AudioSource asCookFinish;

	/// <summary>
	/// The null checks let a tool use only some of the stages.
	/// </summary>
	public void StopSoundCookAll() {
		if(asCookStart != null && asCookStart.isPlaying)
			asCookStart.Stop();

		if(asCook1 != null && asCook1.isPlaying)
			asCook1.Stop();

		if(asCook2 != null && asCook2.isPlaying)
			asCook2.Stop();

		if(asCook3 != null && asCook3.isPlaying)
			asCook3.Stop();

		if(asCook4 != null && asCook4.isPlaying)
			asCook4.Stop();

		if(asCook5 != null && asCook5.isPlaying)
			asCook5.Stop();

		if(asCookFinish != null && asCookFinish.isPlaying)
			asCookFinish.Stop();
	}	

	public void PlaySoundCookStart() {
		if(asCookStart == null || asCookStart.clip == null || asCookStart.isPlaying)
			return;

		asCookStart.Play();
	}

	public void StopSoundCookStart() {
		if(asCookStart == null || !asCookStart.isPlaying)
			return;

		asCookStart.Stop();
	}	

	public void PlaySoundCook1() {
		if(asCook1 == null || asCook1.clip == null || asCook1.isPlaying)
			return;

		asCook1.Play();
	}

	public void StopSoundCook1() {
		if(asCook1 == null || !asCook1.isPlaying)
			return;

		asCook1.Stop();
	}	

	public void PlaySoundCook2() {
		if(asCook2 == null || asCook2.clip == null || asCook2.isPlaying)
			return;

		asCook2.Play();
	}

	public void StopSoundCook2() {
		if(asCook2 == null || !asCook2.isPlaying)
			return;

		asCook2.Stop();
	}	

	public void PlaySoundCook3() {
		if(asCook3 == null || asCook3.clip == null || asCook3.isPlaying)
			return;

		asCook3.Play();
	}

	public void StopSoundCook3() {
		if(asCook3 == null || !asCook3.isPlaying)
			return;

		asCook3.Stop();
	}	

	public void PlaySoundCook4() {
		if(asCook4 == null || asCook4.clip == null || asCook4.isPlaying)
			return;

		asCook4.Play();
	}

	public void StopSoundCook4() {
		if(asCook4 == null || !asCook4.isPlaying)
			return;

		asCook4.Stop();
	}	

	public void PlaySoundCook5() {
		if(asCook5 == null || asCook5.clip == null || asCook5.isPlaying)
			return;

		asCook5.Play();
	}

	public void StopSoundCook5() {
		if(asCook5 == null || !asCook5.isPlaying)
			return;

		asCook5.Stop();
	}	

	public void PlaySoundCookFinish() {
		if(asCookFinish == null || asCookFinish.clip == null || asCookFinish.isPlaying)
			return;

		asCookFinish.Play();
	}

	public void StopSoundCookFinish() {
		if(asCookFinish == null || !asCookFinish.isPlaying)
			return;

		asCookFinish.Stop();
	}	
}
