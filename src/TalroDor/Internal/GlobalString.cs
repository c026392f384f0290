/*
 * Asset type that holds a shared string and can be used wherever a plain string is expected.
 */
using UnityEngine;

namespace TalroDor.Internal
{
    [CreateAssetMenu(fileName = "new Global String>", menuName = "AA/Global Variables/Create Global String")]
    public class GlobalString : IGlobalValue<string>
    {
        /// <summary>
        /// Building one in code logs a warning and then still stores s.
        /// </summary>
        public GlobalString(string s)
        {
            Debug.LogWarning("tu n es pas censé creer par code un scriiptable object en mémoire");
            Set(s);
        }
        protected GlobalString(){}

        /// <summary>
        /// Lets the asset be passed as a string; a null reference throws when Get is called on it.
        /// </summary>
        public static implicit operator string(GlobalString d)
        {
            return d.Get();
        }
        
        public static explicit operator GlobalString(string b)
        {
            // Every cast from a string throws, so a string can never become this asset.
            throw new System.Exception("tu n es pas censé faire ce cast");
        }

        public override string ToString()
        {
            return this.Get();
        }
    }
}
