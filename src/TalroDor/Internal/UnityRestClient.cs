/*
 * Empty MonoBehaviour with no fields or methods of its own.
 */
using UnityEngine;

namespace TalroDor.Internal
{
    class UnityRestClient : MonoBehaviour
    {
    }
}
