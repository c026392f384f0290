/*
 * Fires once, when a collider leaves this trigger. It disables its collider, raises an event
 * carrying its portion's GameObject so that the portion is queued for destruction, and deactivates
 * itself. SetMyPortion must run first, because the handler reads myPortion.
 */
using TalroDor.Internal;
using UnityEngine;

public class PortionEnd : AAMonoBehaviour
{
    [HideInInspector] public LevelPortion myPortion; // Contiendra la reférence a son L:evel:Portion

    [SerializeField] private new Collider collider;
    [SerializeField] TalroDor.Internal.SOEvent.AAGameEventGameObject addPortionToDestroyQueue;

    private bool isTriggered = false;

    public void SetMyPortion(LevelPortion myPortion)
    {
        this.myPortion = myPortion;
    }


    private void OnTriggerExit(Collider other)
    {

        if (!isTriggered)
        {
            // The flag and the disabled collider together keep the event from being raised twice.
            isTriggered = true;
            collider.enabled = false;
            addPortionToDestroyQueue.Raise(myPortion.gameObject);
            gameObject.SetActive(false);
        }
    }
}
