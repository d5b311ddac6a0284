using UnityEngine;

public class DownloadToStreamingAssets : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
        
	}
	
	// Update is called once per frame
	void Update () 
	{
        if( Input.GetKeyDown(KeyCode.A) || ( Input.touchCount > 1 && Input.touches[1].phase == TouchPhase.Began ) )
        {
            Debug.Log( "DataPath: " + Pathing.AppContentDataUri );
        }
	}
}
