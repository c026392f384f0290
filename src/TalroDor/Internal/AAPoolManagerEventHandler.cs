/*
 * Survives scene loads and asks the IAAPoolManager found in Awake to despawn everything when the
 * main scene is about to reload.
 */
using UnityEngine;

namespace TalroDor.Internal
{
    public class AAPoolManagerEventHandler : MonoBehaviour
    {
        IAAPoolManager iAaPoolManager;

        void Awake()
        {
            iAaPoolManager = FindObjectOfType<IAAPoolManager>();
            DontDestroyOnLoad(gameObject);
        }

        void DespawnAll()
        {
            iAaPoolManager.DespawnAll();
        }

        public void MainSceneWillBeReloaded()
        {
            DespawnAll();
        }
    }
}
