/*
 * Empty settings asset created from the AA menu; its only behaviour is INIT registering it as the
 * SOSingleton instance.
 */
namespace TalroDor.Internal.Settings
{
    [UnityEngine.CreateAssetMenu(menuName = "AA/Remote Config Default Value", fileName = "_____________RemoteConfigDefaultValue")]
    public class RemoteConfigDefaultValue : SOSingleton<RemoteConfigDefaultValue>
    {
        public override void INIT()
        {
            _instance = this;
        }
    }
}
