/*
 * Shows RVDock only while a rewarded video is available, polling every two seconds.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;


public class RVCoroutineRefresher : MonoBehaviour {

    public GameObject RVDock;

    /// <summary>
    /// Unity stops the loop on disable; each enable starts a fresh one.
    /// </summary>
    void OnEnable()
    {
        StartCoroutine(RefreshRV());   
    }

    public IEnumerator RefreshRV()
    {
        while (true)
        {
            RVDock.SetActive(CyveBex.IsRewardedVideoAvailable());
            yield return new WaitForSeconds(2);
        }
    }
}
