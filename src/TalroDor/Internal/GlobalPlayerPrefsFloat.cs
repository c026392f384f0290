/*
 * Stores a float in player prefs under a key built from the asset name.
 */
using UnityEngine;

namespace TalroDor.Internal
{
    [CreateAssetMenu(fileName = "new Global GlobalPlayerPrefs Float", menuName = "AA/Global Variables/Create Global GlobalPlayerPrefs Float")]
    public class GlobalPlayerPrefsFloat : IGlobalValueSO
    {
        private string NAME { get { return "GlobalPlayerPrefsFloat_" + this.name; } }

        public float value
        {
            // Unity's PlayerPrefs.GetFloat returns 0 for a key that has never been saved.
            get { return PlayerPrefs.GetFloat(NAME); }
            set { PlayerPrefs.SetFloat(NAME, value); }
        }
    }
}
