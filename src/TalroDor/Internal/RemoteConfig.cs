/*
 * An empty component with no fields or behaviour of its own.
 */
using UnityEngine;

namespace TalroDor.Internal {
    public class RemoteConfig : MonoBehaviour {
    }
}
