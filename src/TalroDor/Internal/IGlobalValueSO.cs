/*
 * ScriptableObject base for shared global values, plus two generic holders built on it. Both
 * holders carry a value, an editor value, a read-only flag and a text note. They also have hidden
 * flags that context menu entries toggle. IGlobalValue<T> adds constructors and virtual Get and
 * Set that read and write the same field. ToString forwards to the value, so a null reference-type
 * value throws.
 */
namespace TalroDor.Internal
{
    using UnityEngine;
    /// <summary>
    /// Pre approved global shared data. Can be used by multiple GameObject.
    /// </summary>
    [System.Serializable]
    public class IGlobalValueSO : ScriptableObject
    {
        public IGlobalValueSO()
        {

        }
    }
    public class IGlobalValue_ReadOnly<T> : IGlobalValueSO
    {
        public T value;

        /// <summary>
        /// Saved with the asset but not drawn by the default inspector; the context menu entry
        /// flips it.
        /// </summary>
        [HideInInspector]
        [SerializeField]
        public bool showDefaultValue = false;
        public T editorValue;
        public bool isReadOnly;

        [HideInInspector]
        [SerializeField]
        public bool showTextInfo = false;
        public string textInfo = "";


        void MyAction()
        {
            Debug.Log("toto");
        }
        [ContextMenu("Show Default Value")]
        void ToggleShowDefaultValue()
        {
            showDefaultValue = !showDefaultValue;
        }
        [ContextMenu("Show Text Info")]
        void ShowTextInfo()
        {
            showTextInfo = !showTextInfo;
        }

        public override string ToString()
        {
            return value.ToString();
        }
    }
    public class IGlobalValue<T> : IGlobalValueSO
    {
        [SerializeField]
        public T value;

        [HideInInspector]
        [SerializeField]
        public bool showDefaultValue = false;
        public T editorValue;
        public bool isReadOnly;

        [HideInInspector]
        [SerializeField]
        public bool showTextInfo = false;
        public string textInfo = "";


        void MyAction()
        {
            Debug.Log("toto");
        }
        public IGlobalValue() { }
        public IGlobalValue(T t) { value = t; }


        /// <summary>
        /// Get and Set only read and write the field; subclasses can override them to add
        /// behaviour.
        /// </summary>
        public virtual T Get()
        {
            return value;
        }


        public virtual void Set(T t)
        {
            value = t;
        }

        [ContextMenu("Show Default Value")]
        void ToggleShowDefaultValue()
        {
            showDefaultValue = !showDefaultValue;
        }
        [ContextMenu("Show Text Info")]
        void ShowTextInfo()
        {
            showTextInfo = !showTextInfo;
        }
        public override string ToString()
        {
            return value.ToString();
        }
    }
}
