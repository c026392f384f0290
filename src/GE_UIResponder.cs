using UnityEngine;
using UnityEngine.UI;

public class GE_UIResponder : MonoBehaviour
{
	public string m_PackageTitle = "-";
	public string m_TargetURL = "www.unity3d.com";

	// Use this for initialization
	void Start()
	{
		// Found by object name; if no such object exists the title is left unchanged.
		GameObject titleObj = GameObject.Find("Text Package Title");

		if ( titleObj != null )
		{ 
			titleObj.GetComponent< Text >().text = m_PackageTitle;
		}
	}
	
	// Update is called once per frame
	void Update()
	{
	}
		
	public void OnButton_AssetName()
	{
		Application.OpenURL( m_TargetURL );
	}
}
