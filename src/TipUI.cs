using UnityEngine;

public class TipUI : MonoBehaviour {
	public string	Name;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
