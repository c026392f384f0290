/*
 * Stores a bool in player prefs under a key built from the asset name, so renaming the asset
 * leaves any saved value behind.
 */
using UnityEngine;

namespace TalroDor.Internal
{
    [CreateAssetMenu(fileName = "new Global GlobalPlayerPrefs Bool", menuName = "AA/Global Variables/Create Global GlobalPlayerPrefs Bool")]
    public class GlobalPlayerPrefsBool : IGlobalValueSO
    {
        private string NAME { get { return "GlobalPlayerPrefsBool_" + this.name; } }

        [SerializeField] bool defaultValue = true;
    
        public bool value
        {
            get
            {
                // defaultValue, which is true unless changed in the inspector, is passed as the
                // fallback for a key that has not been saved yet.
                return PlayerPrefsX.GetBool(NAME, defaultValue);
            }
            set
            {
                PlayerPrefsX.SetBool(NAME, value);
            }
        }
    }
}
