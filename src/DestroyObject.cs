/*
 * Exposes public methods that destroy, deactivate or reactivate the GameObject this component is
 * attached to.
 */
using UnityEngine;

public class DestroyObject : MonoBehaviour {
	public void DestroySelf(){
		Destroy (gameObject);
	}

	public void DisableSelf(){
		gameObject.SetActive (false);
	}

	public void EnableSelf(){
		gameObject.SetActive (true);
	}
}
