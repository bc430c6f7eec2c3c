/*
 * Loads all sprites under a resource path as frames, played at one full cycle per second; null
 * pauses.
 */
using UnityEngine;

public class PetUIFSM : MonoBehaviour {

	public UI2DSpriteAnimation ui2dAnimPet;

	public void SetPet(string path) {
		if(path == null) {
			ui2dAnimPet.Pause();
			return;
		}

		ui2dAnimPet.frames = Resources.LoadAll<Sprite>(path);
		ui2dAnimPet.framesPerSecond = ui2dAnimPet.frames.Length;
		ui2dAnimPet.Play();
	}
}
