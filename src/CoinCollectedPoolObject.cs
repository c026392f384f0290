/*
 * Pooled coin pickup effect: each enable restarts a rise, settle, pulse and shrink sequence while
 * the coin spins.
 */
using DG.Tweening;
using UnityEngine;

public class CoinCollectedPoolObject : TimedFXPoolObject
{
    private Sequence _onCollectFX;

    private void OnEnable()
    {
        transform.localScale = Vector3.one;

        _onCollectFX = DOTween.Sequence();
        _onCollectFX.Insert(0f, transform.DOLocalMoveY(transform.localPosition.y + 6, 0.3f));
        _onCollectFX.Insert(0.3f, transform.DOLocalMoveY(transform.localPosition.y + 5, 0.1f));
        _onCollectFX.Insert(0.4f, transform.DOScale(Vector3.one * 1.1f, 0.1f));
        _onCollectFX.Insert(0.5f, transform.DOScale(Vector3.zero, 0.1f));
    }

    private void Update()
    {
        // Two turns per second from the fractional time: at time 3.25 the angle is 180 degrees.
        transform.localEulerAngles = new Vector3(0, 720, 0) * (Time.time % 1);
    }
}
