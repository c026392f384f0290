/*
 * Runs the base handling when a temporary shop event fires, then shows the shop's free skin icon
 * in SkinIcon. The icon is left unchanged when there is no free skin.
 */
using TalroDor.Internal.UI;
using UnityEngine;
using UnityEngine.UI;
using TalraTia.Tech;
using TalraTia.Tool.Shop;

namespace TalroDor.DrawClimber
{
    /// <inheritdoc />
    public class ShopTemporaryEventsHandler : TemporaryEventHandler
    {
        public Image SkinIcon;
        /// <inheritdoc />
        protected override void OnEventTriggered(TemporaryEventType type, bool firstShow)
        {
            base.OnEventTriggered(type, firstShow);

            if (TalraTia.Tech.SingletonMB<TalraTia.Tool.Shop.Shop>.Instance.FreeSkin != null)
            {
                SkinIcon.sprite = TalraTia.Tech.SingletonMB<TalraTia.Tool.Shop.Shop>.Instance.FreeSkin.icon;
            }
        }
    }
}
