/*
 * PC ad backend that reports each opened ad as finished at once.
 */
using UnityEngine;

using Obdatec.Extend;

namespace Obdatec
{
    class ADPc : ADBase
    {
        public override void OpenAd(string adName)
        {
            Obdatec.ADManager.Instance.VideoCallBack(adName + "#true");
        }
    }
}
