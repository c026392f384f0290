/*
 * Exposes four public UI references, which Unity serializes with the component; the class has no
 * behavior of its own.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace TalroDor.Internal
{
    public class UIBandeauSuccessGameOver : UnityEngine.MonoBehaviour
    {
        public Image imagePanel;
        public Image imagePanelBorder;
        public UnityEngine.UI.Text text;
        public RectTransform reflectImagesParent;
    }
}
