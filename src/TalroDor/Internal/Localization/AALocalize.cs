using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace TalroDor.Internal.Localization
{
    public class AALocalize : MonoBehaviour
    {
        public TMP_Text text;
        public Text text1;
        public Localize.TermModification termModification;

        /// <summary>
        /// Runs once: an edit to the text after Start is not translated again, and nothing happens
        /// when text is unassigned.
        /// </summary>
        private void Start()
        {
            if (text != null)
            {
                // Translates the label's current contents and then applies the chosen case change;
                // modes not listed leave the translation unchanged.
                var t = AALocalizationManager.Translate(text.text);
                switch (termModification)
                {
                    case Localize.TermModification.ToUpper:
                        t = t.ToUpper();
                        break;
                    case Localize.TermModification.ToLower:
                        t = t.ToLower();
                        break;
                    case Localize.TermModification.ToUpperFirst:
                        t = GoogleTranslation.UppercaseFirst(t);
                        break;
                    case Localize.TermModification.ToTitle:
                        t = GoogleTranslation.TitleCase(t);
                        break;
                }
                text.SetText(t);
            }
        }
    }
}
