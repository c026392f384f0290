/*
 * Server form of a bundle sub-category: the base fields plus the ids of its bundles, empty by
 * default.
 */
using UnityEngine;

namespace TalraTia.Tool.Shop
{
    public class SubCategoryBundleServer : SubCategoryServer
    {
        public int[] bundleIds;

        public SubCategoryBundleServer() : base()
        {
            bundleIds = new int[0];
        }
    }
}
