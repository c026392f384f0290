// Stand-in for the publisher SDK's cross-promo resizer, CyveBexSdk.Internal.CrossPromo.ResizeCrossPromo
// (the SDK is not available here): only its static event, which menus raise when they cover or
// uncover the cross-promo tile.
using System;
using UnityEngine;

namespace CyveBexSdk.Internal.CrossPromo
{
    public static class ResizeCrossPromo
    {
        public static Action<bool> PushItemEvent;

        static ResizeCrossPromo()
        {
            EngineLoop.onReset += () => PushItemEvent = null;
        }
    }
}
