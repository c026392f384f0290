/*
 * Places pooled dot objects along a drawn path. Draw adds a dot at each position it is given,
 * unless that position is too close to the last dot, and the required spacing grows as the stroke
 * gets more dots. Start builds a hidden template dot and fills the pool with 100 copies, but only
 * when the INCREMENTALINK flag is on. GetDot moves dots from the pool queue to the used list under
 * DotsParent. ClearAllDrawing, which OnDrawEnded calls, returns every used dot to PoolParent, so
 * each stroke starts empty.
 */
using System.Collections.Generic;
using UnityEngine;
using TalroDor.DrawClimber;

public class PointListDrawing : MonoBehaviour
{
    public float Size = 10f;

    public GameObject DotPrefab;

    public Transform DotsParent;
    public Transform PoolParent;

    private float _sqrDistMin = 0.001f;
    private float _sqrDistMax = 2f;
    private float _distPowMultiplicator = 10f;

    private float _pointsForMaxDist = 20f;

    List<Vector3> drawPoints = new List<Vector3>();

    List<Transform> usedDots = new List<Transform>();
    Queue<Transform> pooledDots = new Queue<Transform>();

    private Transform _dot; 

    public void OnDrawStart()
    {
    }

    public void OnDrawEnded()
    {
        ClearAllDrawing();
    }

    public void Draw(Vector3 pos)
    {
        if(usedDots.Count > 0)
        {
            Transform last = usedDots[usedDots.Count - 1];
            // The threshold is a squared distance that rises steeply with the dot count. With 10
            // dots, (10/20)^10 ≈ 0.00098, so the minimum is about 0.001 + 0.00098 × 1.999 ≈ 0.003.
            // With 20 dots it reaches 2. Past 20 dots Mathf.Lerp clamps t to 1, so it stays at 2.
            float minDist = Mathf.Lerp(_sqrDistMin, _sqrDistMax, Mathf.Pow(usedDots.Count / _pointsForMaxDist, _distPowMultiplicator));
            if ((last.position - pos).sqrMagnitude < minDist)
            {
                return;
            }
        }
        Transform newDot = GetDot();

        newDot.position = pos;
    }

    public void Start()
    {
        if (ABTestHandler.instance.INCREMENTALINK)
        {
            // The template stays inactive and carries the Size scale, and every pooled clone
            // copies that scale.
            _dot = Instantiate(DotPrefab.gameObject, Input.mousePosition, Quaternion.identity).transform;
            _dot.gameObject.transform.SetParent(transform, false);
            _dot.gameObject.SetActive(false);
            _dot.transform.localScale = new Vector3(Size, Size, 1);
            CreatePool();
        }
    }

    private void CreatePool()
    {
        for(int i = 0; i < 100; i++)
        {
            CreateNewDot();
        }
    }

    private Transform CreateNewDot()
    {
        // This needs _dot, which Start creates only when the flag is on. Clones are activated and
        // queued at once.
        Transform result = Instantiate(_dot.gameObject, PoolParent).transform;
        result.gameObject.SetActive(true);
        pooledDots.Enqueue(result.transform);
        return result;
    }

    private Transform GetDot()
    {
        if (pooledDots.Count > 0)

        {
            Transform poolTarget = pooledDots.Dequeue();
            // A dequeued entry that is null, for example a destroyed dot, is dropped rather than
            // reused.
            if (poolTarget != null)
            {

                usedDots.Add(poolTarget);
                poolTarget.SetParent(DotsParent, false);
                return poolTarget;
            }
        }
        // When the pool gives nothing usable, one fresh dot is queued and GetDot retries, so the
        // call always ends with a dot.
        CreateNewDot();
        return GetDot();
    }

    public void ClearAllDrawing()
    {
        foreach (Transform t in usedDots)
        {
            // Dots are only reparented and queued again. They stay active under PoolParent.
            t.SetParent(PoolParent, false);
            pooledDots.Enqueue(t);
        }
        usedDots.Clear();
    }
}
