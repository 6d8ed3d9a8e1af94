/*
 * Keeps this component's object alive across scene loads once it starts.
 */
using UnityEngine;

public class GlobalData : MonoBehaviour {
	void Start () {
        DontDestroyOnLoad(this);
	}

}
