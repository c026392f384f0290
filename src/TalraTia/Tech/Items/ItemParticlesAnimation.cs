using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace TalraTia.Tech.Items
{
    /// <summary>
    /// One flying item icon of a collect animation.
    /// </summary>
    public class ItemParticlesAnimation : MonoBehaviour
    {
        public ItemAnimationData itemAnimationData;
        public Image image;

        /// <summary>
        /// Flies on unscaled time, so a paused game still sees it land, then calls _onArrived.
        /// </summary>
        public void Fly(Vector3 _destination, float _delay, Action<ItemParticlesAnimation> _onArrived)
        {
            transform.DOMove(_destination, itemAnimationData.duration)
                .SetDelay(_delay)
                .SetEase(Ease.InBack)
                .SetUpdate(true)
                .OnComplete(() => _onArrived(this));
        }
    }
}
