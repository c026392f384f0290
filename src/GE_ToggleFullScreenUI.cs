/*
 * Full-screen toggle button that remembers the startup window size. Outside the editor, it stays
 * active only on WebGL and desktop players.
 */
using UnityEngine;
using UnityEngine.UI;

#pragma warning disable 649

public class GE_ToggleFullScreenUI : MonoBehaviour
{
    private int m_DefWidth;
    private int m_DefHeight;


	void Start()
	{
        // Recorded once, before any toggle, as the windowed size to return to.
        m_DefWidth = Screen.width;
        m_DefHeight = Screen.height;

        // In the editor, the active state is left as it was set in the scene.
        if ( !Application.isEditor )
        { 
            if ( ( Application.platform == RuntimePlatform.WebGLPlayer )
              || ( Application.platform == RuntimePlatform.WindowsPlayer )
              || ( Application.platform == RuntimePlatform.OSXPlayer )
              || ( Application.platform == RuntimePlatform.LinuxPlayer ) )
            {
                gameObject.SetActive( true );
            }
            else
            {
                gameObject.SetActive( false );
            }
        }
	}


	void Update () {
	
	}
		
	public void OnButton_ToggleFullScreen()
	{
        // In the editor the screen mode never changes: the button is made non-interactable and its
        // children are shown, but only while the object itself is active.
        if ( Application.isEditor )
        {
            if ( gameObject.activeSelf == true )
            {
                gameObject.GetComponent< Button >().interactable = false;

                foreach ( Transform child in transform )
                {
                    child.gameObject.SetActive( true );
                }
            }
        }
        else
        {
		    // The branch below tests the value just assigned. One case applies the display's
		    // current resolution in full screen; the other applies the size saved in Start,
		    // windowed.
		    Screen.fullScreen = !Screen.fullScreen;
            if ( !Screen.fullScreen )
            {
                Screen.SetResolution( Screen.currentResolution.width, Screen.currentResolution.height, true );
            }
            else
            {
                Screen.SetResolution( m_DefWidth, m_DefHeight, false );
            }
        }
    }
};
