/*
 * A View base for meta modules that report to analytics. Show and Hide call the base View, then
 * raise showStateChanged, which the scope observer turns into open and close events.
 * VisibilityState reads the base's m_Visible field.
 */
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;
using TalraTia.Tech;
using TalraTia.Tool.CalroRexHelper;
using CyveBexSdk.Internal;
using CyveBexSdk.Internal.CrossPromo;

namespace TalraTia.Tool.CalroRexHelper
{
    public abstract class MetaScopeView<S> : AnalyticsView<S>, IMetaScopeAnalytics where S : MonoBehaviour
    {
        public event MetaViewShowEvent showStateChanged;

        public abstract string ModuleName { get; }
        public virtual string OpeningSource { get; set; }

        public virtual bool VisibilityState => m_Visible;

        public void Show([CallerFilePath] string callerFilePath = "")
        {
            OpeningSource = Path.GetFileNameWithoutExtension(callerFilePath);
            // The event is raised after base.Show, so VisibilityState is read after the base call
            // has run.
            base.Show(callerFilePath);
            showStateChanged?.Invoke(this);
        }

        public void Hide()
        {
            base.Hide();
            showStateChanged?.Invoke(this);

            // show local promo when closing the shopping view
            if (gameObject.name == "ShopView")
            {
                ResizeCrossPromo.PushItemEvent?.Invoke(true);
            }
        }
    }
}
