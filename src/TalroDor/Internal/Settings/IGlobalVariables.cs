/*
 * Empty singleton settings asset; INIT only registers it as the instance.
 */
namespace TalroDor.Internal.Settings
{
    public class IGlobalVariables : SOSingleton<IGlobalVariables>
    {
        public override void INIT() {
            _instance = this;
        }
    }
}
