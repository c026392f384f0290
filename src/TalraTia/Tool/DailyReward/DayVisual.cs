/*
 * Updates a day label, its number and, for the current day, its background colour. Every overload
 * ends in the four-string version, with "Day" as the default label.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace TalraTia.Tool.DailyReward
{
    public class DayVisual:MonoBehaviour
    {
        public TextMeshProUGUI text;
        public TextMeshProUGUI number;
        public Image background;
        public Color activatedColor;

        public void UpdateVisual(int _number,bool _isCurrentDay)
        {
            UpdateVisual("Day", _number, _isCurrentDay);
        }


        public void UpdateVisual(string _number,bool _isCurrentDay)
        {
            UpdateVisual("Day", _number, _isCurrentDay);
        }


        public void UpdateVisual(string _text,int _number,bool _isCurrentDay)
        {
            UpdateVisual(_text,_number.ToString(),_isCurrentDay);
        }
        
        public void UpdateVisual(string _text,string _number,bool _isCurrentDay)
        {
            // Only the current day sets the background. Other days leave its colour unchanged.
            if (_isCurrentDay )
                if(background!=null)
                    background.color = activatedColor;
            
            // Each UI reference is optional, and any that is not assigned is skipped.
            if(text!=null)
                text.text = _text;
            
            if(number!=null)
                number.text = _number;
        }
    }
}
