using System;
using System.Linq;
using UnityEngine;

namespace TalraTia.Tech.Items
{
    /// <summary>
    /// Changes the currencies, saves them at once and announces each change with
    /// OnCurrencyChanged.
    /// </summary>
    public class CurrencyManager : SingletonMB<CurrencyManager>
    {
        [SerializeField] private Currency mainCurrency;

        public event Action<Currency> OnCurrencyChanged;

        /// <summary>
        /// The coins of the game: the one set in the scene, else the first currency of ItemManager.
        /// </summary>
        public Currency MainCurrency
        {
            get
            {
                if (mainCurrency == null)
                    mainCurrency = ItemManager.Instance.GetItems<Currency>().FirstOrDefault();
                return mainCurrency;
            }
        }

        /// <summary>
        /// A negative amount spends; the amount never goes below 0.
        /// </summary>
        public void AddToCurrency(int _amount, Currency _currency)
        {
            _currency.currentAmount = Mathf.Max(0, _currency.currentAmount + _amount);
            BinaryPrefs.ForceSave();
            OnCurrencyChanged?.Invoke(_currency);
        }

        /// <summary>
        /// Announces the main currency again, for displays that wait for an animation to end.
        /// </summary>
        public void OnCurrencyChangedInvoker1()
        {
            OnCurrencyChanged?.Invoke(MainCurrency);
        }
    }
}
