using UnityEngine;

public class ContinueFlase : MonoBehaviour {

	// Use this for initialization
	void Start () {
        Debug.Log(string.Empty);
        Debug.Log("           CONTINUE_MODE = FALSE");
        // Forces a fresh-start mode when this test scene opens.
        GameManager.Instance.CONTINUE_MODE = false;
        Debug.Log(string.Empty);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
