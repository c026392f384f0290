using UnityEngine;

namespace TalraTia.Tech.Items
{
    /// <summary>
    /// A currency; the amount owned is kept in BinaryPrefs under the currency's id, and changes go
    /// through CurrencyManager.
    /// </summary>
    [CreateAssetMenu(fileName = "Currency", menuName = "TalraTia/Items/Item/Currency")]
    public class Currency : Item
    {
        public int currentAmount
        {
            get { return BinaryPrefs.GetInt(SaveKey, 0); }
            set { BinaryPrefs.SetInt(SaveKey, value); }
        }

        private string SaveKey
        {
            get { return "Currency_" + id; }
        }

        public override void Collect(int _amount)
        {
            CurrencyManager.Instance.AddToCurrency(_amount, this);
        }

        public void Remove(int _amount)
        {
            CurrencyManager.Instance.AddToCurrency(-_amount, this);
        }
    }
}
