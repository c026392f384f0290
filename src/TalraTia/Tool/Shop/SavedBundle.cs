/*
 * Serializable saved record that adds a current amount to the pack identifier kept by SavedPack.
 */
namespace TalraTia.Tool.Shop
{
    using TalraTia.Tech.Items;

    [System.Serializable]
    public class SavedBundle : SavedPack
    {
        public int currentAmount;
        public SavedBundle(string _id, int _currentAmount) : base(_id)
        {
            currentAmount = _currentAmount;
        }
    }
}
