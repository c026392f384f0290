/*
 * A singleton MonoBehaviour base for meta modules that report to analytics. OnShow records the
 * calling file name as OpeningSource and then raises showStateChanged. OnHide raises the same
 * event. A subclass supplies VisibilityState, which the scope observer reads to tell open from
 * close.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using TalraTia.Tech;
using TalraTia.Tool.CalroRexHelper;
using CyveBexSdk.Internal.CrossPromo;
using CyveBexSdk.Internal;
using System.IO;

namespace TalraTia.Tool.CalroRexHelper
{
    public abstract class MetaScopeSingletonMB<S> : AnalyticsSingletonMB<S>, IMetaScopeAnalytics where S : MonoBehaviour
    {
        public event MetaViewShowEvent showStateChanged;

        public abstract bool VisibilityState { get; }
        public virtual string OpeningSource { get; set; }

        public abstract string ModuleName { get; }

        /// <summary>
        /// CallerFilePath fills in the calling source file's path. For example, a call from
        /// MenuView.cs sets OpeningSource to "MenuView".
        /// </summary>
        public virtual void OnShow([CallerFilePath] string callerFilePath = "")
        {
            OpeningSource = Path.GetFileNameWithoutExtension(callerFilePath);
            // Raised after OpeningSource is set, so the open event sends the new source.
            showStateChanged?.Invoke(this);
        }

        public virtual void OnHide()
        {
            showStateChanged?.Invoke(this);
        }
    }
}
