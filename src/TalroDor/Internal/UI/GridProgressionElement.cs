using UnityEngine;
using UnityEngine.UI;

namespace TalroDor.Internal.UI
{
    /// <summary>
    /// One marker of the grid progress view: locked (DEFAULT) or lit (ACTIVATED), with an optional
    /// star for a perfect step. UIGridManager sets the states and the sorting order of myCanvas.
    /// </summary>
    public class GridProgressionElement : MonoBehaviour
    {
        public enum STATE
        {
            DEFAULT,
            ACTIVATED
        }

        public STATE state;

        public Image imageFillLOCKED;
        public Image imageFillUNLOCKED;
        public Image imageBorderUNLOCKED;
        public Image imageLineBackground;
        public Image imageStar;
        public Canvas myCanvas;

        /// <summary>
        /// Shows the locked fill only and takes the star away.
        /// </summary>
        public void SetDefault()
        {
            state = STATE.DEFAULT;
            imageFillLOCKED.gameObject.SetActive(true);
            imageFillUNLOCKED.gameObject.SetActive(false);
            imageBorderUNLOCKED.gameObject.SetActive(false);
            ActivateStar(false);
        }

        /// <summary>
        /// Shows the unlocked fill and border in place of the locked fill; the star is left as it is.
        /// </summary>
        public void SetActivated()
        {
            state = STATE.ACTIVATED;
            imageFillLOCKED.gameObject.SetActive(false);
            imageFillUNLOCKED.gameObject.SetActive(true);
            imageBorderUNLOCKED.gameObject.SetActive(true);
        }

        public void ActivateStar(bool activate)
        {
            if (imageStar)
            {
                imageStar.gameObject.SetActive(activate);
            }
        }
    }
}
