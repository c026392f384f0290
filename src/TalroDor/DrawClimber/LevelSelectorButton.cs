using TalraTia.Tool.Shop;

namespace TalroDor.DrawClimber
{
    /// <summary>
    /// The menu's level-selector button, shown and hidden as the shop's button is.
    /// </summary>
    public class LevelSelectorButton : ShopButton
    {
    }
}
