using UnityEngine;
using WELRENIX.Main;

public class MainUiCheck : MonoBehaviour {
	/// <summary>
	/// Destroys itself as soon as the main UI object is found, so only one of the two remains
	/// active.
	/// </summary>
	public void Awake()
	{
		// If the SGMainUI is present then we should destroy
		// the MainUiCheck since it was only added in GameShell for 
		// testing in the Editor.
		if( GameController.Instance.GetObject<SGMainUI>() != null )
		{
			Destroy( gameObject );
		}
	}
}
