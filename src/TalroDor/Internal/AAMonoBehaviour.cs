/*
 * Base behaviour that caches its own Transform in a serialized field, filled when the component is
 * reset or from the "init transform" context menu, and forwards SetActive to its GameObject.
 */
using UnityEngine;

namespace TalroDor.Internal
{
    public class AAMonoBehaviour : MonoBehaviour
    {
        [SerializeField]
        public Transform transform;

        bool transformIsNull
        {
            // Reading this refreshes the cached field before testing it.
            get
            {
                transform = gameObject.GetComponent<Transform>();
                return transform == null;
            }
        }

        public void Reset()
        {
            InitTransform();
        }

        [ContextMenu("init transform")]
        public void InitTransform()
        {
            transform = gameObject.transform;
        }

        public virtual void SetActive(bool b)
        {
            gameObject.SetActive(b);
        }
    }
}
