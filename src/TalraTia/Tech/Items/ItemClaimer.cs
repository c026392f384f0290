using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace TalraTia.Tech.Items
{
    /// <summary>
    /// Presents a newly won item; its claim button appears after one second and closes it, raising
    /// OnClicked.
    /// </summary>
    public class ItemClaimer : MonoBehaviour
    {
        public Image icon;
        public Button claimButton;

        public event Action OnClicked;

        private void Awake()
        {
            claimButton.onClick.AddListener(Claim);
        }

        public void ShowItem(Item _item)
        {
            gameObject.SetActive(true);
            icon.sprite = _item.icon;
            icon.color = _item.color;

            claimButton.transform.DOKill();
            claimButton.transform.localScale = Vector3.zero;
            claimButton.transform.DOScale(1f, 0.3f).SetDelay(1f).SetEase(Ease.OutBack).SetUpdate(true);
        }

        private void Claim()
        {
            gameObject.SetActive(false);
            OnClicked?.Invoke();
        }
    }
}
