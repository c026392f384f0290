/*
 * One node of a BezierCurve. The curve uses the node's position as a segment end point,
 * controlPointStart as the handle leaving the node and controlPointEnd as the handle entering it.
 * Awake, which also runs in the editor, takes the first and last BezierControlNode children as
 * these handles, the same node when there is only one. Gizmos draw each handle line in its control
 * node's color, plus a white sphere of radius 0.35 at the node.
 */
using UnityEngine;

namespace TalroDor.SymmetryDrawing
{
    [ExecuteInEditMode]
    public class BezierNode : MonoBehaviour
    {
        bool nodeTypeChanged;
        public NodeType nodeType;
        public BezierControlNode controlPointStart;
        public BezierControlNode controlPointEnd;

        Vector3 lastPosition;
        Vector3 lastStartPosition;
        Vector3 lastEndPosition;

        Vector3 A, B, C;

        void NodeTypeValueChanged()
        {
            nodeTypeChanged = true;
        }

        void Awake()
        {
            lastPosition = transform.position;
            BezierControlNode[] children = GetComponentsInChildren<BezierControlNode>();
            if (children.Length != 0)
            {
                controlPointStart = children[0];
                controlPointEnd = children[children.Length - 1];
            }
            lastStartPosition = controlPointStart.transform.position;
            lastEndPosition = controlPointEnd.transform.position;
        }

        void OnDrawGizmos()
        {
            A = transform.position;
            B = controlPointStart.transform.position;
            C = controlPointEnd.transform.position;

            Gizmos.color = controlPointStart.color;
            Gizmos.DrawLine(A, B);

            Gizmos.color = controlPointEnd.color;
            Gizmos.DrawLine(A, C);

            Gizmos.color = Color.white;
            Gizmos.DrawSphere(A, 0.35f);
        }
    }
}
