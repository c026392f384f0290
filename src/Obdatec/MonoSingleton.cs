using System;
using TalraTia.Tech;

namespace Obdatec
{
    /// <summary>
    /// A manager component made on first use (on its own GameObject, kept across scenes) unless one
    /// is already in the scene, as any SingletonMB. Its calls go to a platform backend of type
    /// TBase: the class of the game that implements TBase (ADPc for the ads).
    /// </summary>
    public class MonoSingleton<T, TBase> : SingletonMB<T> where T : MonoSingleton<T, TBase> where TBase : class
    {
        private TBase platform;

        protected TBase Platform
        {
            get
            {
                if (platform == null)
                {
                    foreach (Type type in typeof(TBase).Assembly.GetTypes())
                    {
                        if (!type.IsAbstract && typeof(TBase).IsAssignableFrom(type))
                        {
                            platform = (TBase)Activator.CreateInstance(type);
                            break;
                        }
                    }
                }
                return platform;
            }
        }
    }
}
