/*
 * Keeps one instance alive across scene loads; any later duplicate destroys its own GameObject
 * during Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

public class ManagerInstantiator : MonoBehaviour {

	public static ManagerInstantiator Instance;

	void OnEnable() {
	
	}
	
	void OnDisable() {

	}

	void Awake () {
		if (Instance != null) {
			Destroy(this.gameObject);
		} else {
		    Instance = this;
    		DontDestroyOnLoad(this.gameObject);
		}
	}

}
