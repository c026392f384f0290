/*
 * Base server form of a shop sub-category. The id defaults to int.MinValue, and the title and
 * payment id default to empty strings.
 */
using UnityEngine;

namespace TalraTia.Tool.Shop
{
    public class SubCategoryServer
    {
        public int id;
        public string title;
        public string paymentId;

        public SubCategoryServer()
        {
            this.id = int.MinValue;
            this.title = "";
            this.paymentId = "";
        }
    }
}
