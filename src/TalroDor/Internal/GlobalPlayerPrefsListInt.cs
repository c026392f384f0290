/*
 * Stores an int list in player prefs under a key built from the asset name.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TalroDor.Internal
{
    [CreateAssetMenu(fileName = "new Global GlobalPlayerPrefs LIST<INT>", menuName = "AA/Global Variables/Create Global GlobalPlayerPrefs LIST<INT>")]
    public class GlobalPlayerPrefsListInt : IGlobalValueSO
    {
        private string[] _Value => PlayerPrefsX.GetStringArray(NAME);

        public List<int> Value
        {
            // Each read builds a new list, so calling Add on the result saves nothing; the whole
            // list must be assigned back.
            get { return PlayerPrefsX.GetIntArray(NAME).ToList(); }
            set { PlayerPrefsX.SetIntArray(NAME, value.ToArray()); }
        }

        private string NAME => "GlobalPlayerPrefsLIST<INT>_" + this.name;
    }
}
