/*
 * Animates a collectible diamond. Each enable resets it, and the first trigger hit fires haptics,
 * turns the collider off, flies the diamond away and then deactivates it.
 */
using DG.Tweening;
using UnityEngine;
using TalroDor.Internal;

public class DiamondContainer : MonoBehaviour
{
    public Collider col;
    public Transform t;
    public Transform coin3DTransform;
    public Transform parent;

    private Vector3 posTarget;
    float tweenSpeedRatio = 1;

    Tweener tween;

    bool haveTween = false;
    bool alreadyAnimated = false;

    void Start()
    {
        alreadyAnimated = false;
        tweenSpeedRatio = 2f;
    }

    void OnEnable()
    {
        haveTween = false;
        t.localRotation = Quaternion.identity;
        t.localScale = new Vector3(1, 3, 1);
        alreadyAnimated = false;
        col.enabled = true;
        t.position = parent.position;
    }

    public void DOOnTriggerEnter(Collider other)
    {
        if (alreadyAnimated)
            return;

        alreadyAnimated = true;

        HapticHelper.Selection();

        col.enabled = false;

        // Points away from a spot three units below the hitter: with t at the origin and other at
        // (0,-2,0) facing up, the offset is (0,100,0).
        posTarget = (t.position - (other.transform.position - other.transform.up * 3)).normalized;
        posTarget *= 100f;

        haveTween = true;

        tween = transform.DOMove(posTarget, 2f).SetRelative().SetEase(Ease.Linear).OnComplete(() =>
            {
                tween.Kill();
                t.position = parent.position;
                gameObject.SetActive(false);
            });

        // Two incremental loops double the trip, and OnComplete runs only after both.
        tween.SetLoops(2, LoopType.Incremental);
    }
}
