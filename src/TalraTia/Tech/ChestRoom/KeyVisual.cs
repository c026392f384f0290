/*
 * A key icon with enabled and disabled looks. Enable and Disable swap the sprite, color and
 * fadeLight, and set isKeyEnable. CanBeEnable and CanBeDisable act only when the state would flip,
 * and they return whether it did, which KeyArea uses to count keys and find one to spend.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TalraTia.Tech.ChestRoom
{
    public class KeyVisual : MonoBehaviour
    {
        public Image image;
        public Sprite keyEnable;
        public Sprite keyDisable;
        public Color disableColor;
        public Image fadeLight;

        public bool isKeyEnable = false;

        public bool CanBeEnable()
        {
            if (!isKeyEnable)
            {
                Enable();
                return true;
            }

            return false;
        }

        public void Enable()
        {
            CheckImage();
            image.sprite = keyEnable;
            image.color = Color.white;
            isKeyEnable = true;
            fadeLight.enabled = true;
        }

        public bool CanBeDisable()
        {
            if (isKeyEnable)
            {
                Disable();
                return true;
            }

            return false;
        }

        public void Disable()
        {
            CheckImage();
            image.sprite = keyDisable;
            image.color = disableColor;
            isKeyEnable = false;
            fadeLight.enabled = false;
        }

        private void CheckImage()
        {
            // When the field is unassigned, the Image on this same object is used instead.
            if (image == null)
                image = GetComponent<Image>();
        }
    }
}
