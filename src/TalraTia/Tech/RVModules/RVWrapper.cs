using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace TalraTia.Tech.RVModules
{
    /// <summary>
    /// Shows the reward modules, by name or from an in-game button, and records where each was
    /// opened from: the file name of the calling code, filled in by the compiler.
    /// </summary>
    public class RVWrapper : SingletonMB<RVWrapper>
    {
        [SerializeField] private List<RVModule> modules = new List<RVModule>();

        /// <summary>
        /// The module each in-game button opens, by the button's index.
        /// </summary>
        [SerializeField] private List<RVModule> inGameButtonModules = new List<RVModule>();

        /// <summary>
        /// Shows the module whose ModuleName is _moduleName, as "ChestRoom" or "FreeChest".
        /// </summary>
        public void Show(string _moduleName, [CallerFilePath] string callerFilePath = "")
        {
            RVModule module = modules.Find(x => x != null && x.ModuleName == _moduleName);
            if (module == null)
            {
                Debug.LogError("No RV module named " + _moduleName);
                return;
            }
            Show(module, callerFilePath);
        }

        public void ShowFromIGButton(int _index, [CallerFilePath] string callerFilePath = "")
        {
            Show(inGameButtonModules[_index], callerFilePath);
        }

        /// <summary>
        /// A module already shown is left as it is, since every show needs its matching hide.
        /// </summary>
        private void Show(RVModule _module, string _callerFilePath)
        {
            if (_module.VisibilityState)
                return;

            _module.OpeningSource = Path.GetFileNameWithoutExtension(_callerFilePath);
            _module.OnShow();
        }
    }
}
