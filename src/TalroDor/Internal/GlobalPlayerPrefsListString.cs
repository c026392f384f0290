using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TalroDor.Internal
{
    [CreateAssetMenu(fileName = "new Global GlobalPlayerPrefs LIST<STRING>", menuName = "AA/Global Variables/Create Global GlobalPlayerPrefs  LIST<STRING>")]
    public class GlobalPlayerPrefsListString : IGlobalValueSO
    {
        /// <summary>
        /// Reads the same key as a raw string array.
        /// </summary>
        private string[] _Value => PlayerPrefsX.GetStringArray(NAME);

        public List<string> Value
        {
            // Each read returns a new list copied from prefs, so edits persist only when the list
            // is assigned back to Value.
            get { return PlayerPrefsX.GetStringArray(NAME).ToList(); }
            set { PlayerPrefsX.SetStringArray(NAME, value.ToArray()); }
        }

        private string NAME => "GlobalPlayerPrefsLIST<STRING>_" + this.name;
    }
}
