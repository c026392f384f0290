/*
 * Button handlers: confirm calls the Android exit hook, and cancel hides this panel.
 */
using UnityEngine;

public class ExitPanel : MonoBehaviour
{
    public void SureClick()
    {
        AdManagerAndriod.onExit();
    }

    public void CancleClick()
    {
        this.gameObject.SetActive(false);
    }
    
}
