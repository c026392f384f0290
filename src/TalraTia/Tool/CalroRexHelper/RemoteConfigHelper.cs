/*
 * Starts remote config when the settings asset enables it. Otherwise it reports back at once
 * through the same callback, so the caller always gets onInitFinished.
 */
using CyveBexSdk.Internal.CalroRex.RemoteConfig;
using TalraTia.Tool.CalroRexHelper;

namespace TalraTia.Tool.CalroRexHelper
{
    public static class RemoteConfigHelper
    {
        public static void SubscribeAndInit(RemoteConfigManager.OnInitFinishedHandler onInitFinished)
        {
            if (CalroRexSettings.Data.IsRemoteConfigsEnable)
            {
                // Subscribing comes before Init, so the handler is already registered when
                // initialization finishes.
                RemoteConfigManager.Instance.Subscribe(onInitFinished);
                RemoteConfigManager.Instance.Init("4.2.0");
            }
            else
            {
                // When disabled, the callback runs synchronously with a message string instead of
                // a remote config result.
                onInitFinished.Invoke("The Remote Settings are disabled");
            }
        }
    }
}
