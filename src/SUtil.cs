using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Shared helpers: canvas group switches, scale setters, list access that wraps its index, and
/// the cumulated score the rank bar reads.
/// </summary>
public static class SUtil
{
    public static int cumulatedScore;
    public static int cumulatedScore_previous;
    public static int currentRanking;

    public static void EnableCG(this CanvasGroup canvasGroup)
    {
        EnableCG(canvasGroup, 1f, true, true);
    }

    public static void EnableCG(this CanvasGroup canvasGroup, float alpha, bool interactable, bool blocksRaycasts)
    {
        canvasGroup.alpha = alpha;
        canvasGroup.interactable = interactable;
        canvasGroup.blocksRaycasts = blocksRaycasts;
    }

    public static void DisableCG(this CanvasGroup canvasGroup)
    {
        EnableCG(canvasGroup, 0f, false, false);
    }

    /// <summary>
    /// Input is cut at once; the group fades out over duration, then is disabled and onComplete
    /// runs.
    /// </summary>
    public static void DisableCGWithAnim(this CanvasGroup canvasGroup, float duration, Action onComplete)
    {
        canvasGroup.interactable = false;
        canvasGroup.blocksRaycasts = false;
        canvasGroup.DOKill();
        canvasGroup.DOFade(0f, duration).OnComplete(() =>
        {
            DisableCG(canvasGroup);
            onComplete?.Invoke();
        });
    }

    public static void SetScale(this Transform transform, float scale)
    {
        transform.localScale = Vector3.one * scale;
    }

    /// <summary>
    /// Puts the x scale at from at once, then tweens it to to.
    /// </summary>
    public static void SetAndDoScaleX(this Transform transform, float from, float to, float duration, float delay = 0f)
    {
        transform.DOKill();
        transform.localScale = new Vector3(from, transform.localScale.y, transform.localScale.z);
        transform.DOScaleX(to, duration).SetDelay(delay);
    }

    /// <summary>
    /// Outside play mode (editor previews) the object is left alone.
    /// </summary>
    public static void DestroyIfInPlayMode(this GameObject gameObject)
    {
        if (Application.isPlaying)
        {
            UnityEngine.Object.Destroy(gameObject);
        }
    }

    /// <summary>
    /// The element at index, wrapped into the list: with 3 elements, index 4 gives the second and
    /// -1 the last. An empty or missing list gives the default value.
    /// </summary>
    public static T Get<T>(this List<T> list, int index)
    {
        if (list == null || list.Count == 0)
        {
            return default;
        }
        return list[(index % list.Count + list.Count) % list.Count];
    }
}
