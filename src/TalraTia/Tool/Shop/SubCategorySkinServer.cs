/*
 * Server form of a skin sub-category: the base fields plus its skin ids, empty by default.
 */
using UnityEngine;

namespace TalraTia.Tool.Shop
{
    public class SubCategorySkinServer : SubCategoryServer
    {
        public int[] skinIds;

        public SubCategorySkinServer() : base()
        {
            skinIds = new int[0];
        }
    }
}
