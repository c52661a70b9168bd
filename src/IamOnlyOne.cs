/*
 * Keeps the first instance; each later copy destroys its GameObject immediately in Awake.
 */
using UnityEngine;

public class IamOnlyOne : MonoBehaviour {

	private static IamOnlyOne Instance;
	// Use this for initialization
	void Awake () {
		if (Instance != null) {
			DestroyImmediate(gameObject);
			return;
		}
		Instance = this;
	}
}
