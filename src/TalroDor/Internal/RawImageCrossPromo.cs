/*
 * Only holds a RawImage reference assigned in the Inspector.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TalroDor.Internal {
    public class RawImageCrossPromo : MonoBehaviour {
        public RawImage rawImage;
    }
}
