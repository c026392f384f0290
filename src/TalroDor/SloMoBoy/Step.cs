/*
 * On each enable it stops the DOTween tweens on its transform and material, then resets the scale
 * to one and the shared material to defaultMaterial. The tweens are stopped first so that a
 * running tween cannot overwrite the reset.
 */
using DG.Tweening;
using UnityEngine;
using EazyTools.Services.Factory;

namespace TalroDor.SloMoBoy
{
    public class Step : MonoBehaviour
    {
        public Renderer renderer;

        public Material defaultMaterial;

        private void OnEnable()
        {
            this.transform.DOKill();
            this.transform.localScale = Vector3.one;

            this.renderer.material.DOKill();

            this.renderer.sharedMaterial = this.defaultMaterial;
        }
    }
}
