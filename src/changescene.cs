using UnityEngine;

public class changescene : MonoBehaviour
{
    public int N;

    // Use this for initialization
    void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
        
	}

    void OnClick()
    {
        // Loads the scene by its build index N.
        Application.LoadLevel(N);
    }
}
