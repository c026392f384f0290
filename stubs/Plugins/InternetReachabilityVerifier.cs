// Stand-in for the InternetReachabilityVerifier script (checks that the internet is really
// reachable), which is not in this repository: it reports the net verified when it starts.
using System;
using UnityEngine;

public class InternetReachabilityVerifier : MonoBehaviour
{
    public enum Status { PendingVerification, NetVerified }

    public delegate void StatusChangedDelegate(Status newStatus);

    public Status status = Status.PendingVerification;

    [field: NonSerialized] public event StatusChangedDelegate statusChangedDelegate;

    void Start()
    {
        status = Status.NetVerified;
        statusChangedDelegate?.Invoke(status);
    }
}
