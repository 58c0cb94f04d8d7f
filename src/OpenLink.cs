using UnityEngine;

public class OpenLink : MonoBehaviour {

	public string url;

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
		if(Input.GetKeyDown(KeyCode.Space))
		{
			
			// Space opens a file URL built from the data folder path followed by the url field.
			Application.OpenURL("file:///" + Application.dataPath + url);
		}
	}
}
