using System;
using UnityEngine;
using TalraTia.Tech.Items;

namespace TalraTia.Tool.Shop
{
    /// <summary>
    /// A section of the shop, matched by id with the remote settings' SubCategoryServer.
    /// </summary>
    public abstract class SubCategoryData : ScriptableObject
    {
        public int id;
        public string title;
        public string paymentId;

        /// <summary>
        /// Editor defaults.
        /// </summary>
        protected virtual void Reset()
        {
            title = "";
            paymentId = "";
        }

        public abstract void DoOnAllItems(Action<Item> _action);

        /// <summary>
        /// Takes the remote title and payment id; a field the remote settings leave empty keeps
        /// the asset's value.
        /// </summary>
        public virtual void Initialize(SubCategoryServer _subCategoryServer)
        {
            if (!string.IsNullOrEmpty(_subCategoryServer.title))
                title = _subCategoryServer.title;
            if (!string.IsNullOrEmpty(_subCategoryServer.paymentId))
                paymentId = _subCategoryServer.paymentId;
        }
    }
}
