using UnityEngine;

public class SetCamera : MonoBehaviour {

	// Use this for initialization
	public void Start () {
        GetComponent<Canvas>().worldCamera = Camera.main;
    }
}
