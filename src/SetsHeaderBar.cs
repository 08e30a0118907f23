using UnityEngine;

/// <summary>
/// Holds the label that the sets menu fills with each header's text.
/// </summary>
public class SetsHeaderBar : MonoBehaviour {
    public UILabel HeaderLabel;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
