using System;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace TalraTia.Tech
{
    /// <summary>
    /// A screen shown and hidden through its CanvasGroup. The GameObject stays active while hidden,
    /// so the view's coroutines and events keep running.
    /// </summary>
    public abstract class View<S> : MonoBehaviour where S : MonoBehaviour
    {
        private static S instance;

        [SerializeField] protected CanvasGroup m_Group;

        protected bool m_Visible;

        public event Action OnShow;
        public event Action OnHide;

        /// <summary>
        /// The view found in the scene; null when there is none.
        /// </summary>
        public static S Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<S>();
                }
                return instance;
            }
        }

        /// <summary>
        /// callerFilePath names the code that asked, for views that report where they were opened
        /// from; the base view does not use it.
        /// </summary>
        public void Show([CallerFilePath] string callerFilePath = "")
        {
            m_Group.gameObject.SetActive(true);
            m_Group.EnableCG();
            m_Visible = true;
            OnShow?.Invoke();
        }

        public void Hide()
        {
            m_Group.DisableCG();
            m_Visible = false;
            OnHide?.Invoke();
        }
    }
}
