/*
 * Stores an int in player prefs under a key built from the asset name, with an inspector-set
 * fallback.
 */
using UnityEngine;

namespace TalroDor.Internal
{
    [CreateAssetMenu(fileName = "new Global GlobalPlayerPrefs INT", menuName = "AA/Global Variables/Create Global GlobalPlayerPrefs INT")]
    public class GlobalPlayerPrefsInt : IGlobalValueSO
    {
        private string NAME { get { return "GlobalPlayerPrefsInt_" + this.name; } }
        
        [SerializeField] int defaultValue;

        public int value
        {
            // defaultValue is returned only while the key has no saved entry; once a value is
            // saved, the fallback is ignored.
            get { return PlayerPrefs.GetInt(NAME, defaultValue); }
            set { PlayerPrefs.SetInt(NAME, value); }
        }

        /// <summary>
        /// Use GlobalValueInt.Refresh() before or the class will instance the old value ! 
        /// </summary>
        /// <param name="_value"></param>
        public void SetDefaultValue(int _value)
        {
            // Only the in-memory fallback changes here; nothing is written to player prefs, and
            // saved values stay as they are.
            defaultValue = _value;
        }
    }
}
