/*
 * Keeps one persistent sound player that plays and stops named effects and remembers whether
 * effects are on. The instance stays null, so PlayFX and StopFX do nothing, until the coroutine
 * started by OnABTestInitialized finishes after the handler reports ready. That coroutine also
 * readies each source's pool and despawns every source on each later scene load. The on/off flag
 * is static and is saved under the ButtonSound key on toggle, disable and destroy.
 */
using Sirenix.OdinInspector;
using TalroDor.DrawClimber;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using LazyFramework.Managers;
using LazyFramework;


namespace TalroDor.Internal.Sound
{
	[System.Serializable]
	public class SoundFXDictionary : UnitySerializedDictionary<string, AAAudioSource>
	{
	}

	public class SoundManager : MonoBehaviour
	{
		public static SoundManager instance;
		public SoundFXDictionary dicSound;

		[SerializeField]
		private GlobalBool USE_SOUNDS;

		public static bool isActivate = false;

		void Init()
		{
			dicSound = new SoundFXDictionary();
			AAAudioSource[] audios = Resources.LoadAll<AAAudioSource>("SoundManager/");

			foreach(AAAudioSource source in audios)
			{
				dicSound.Add(source.name, source);
			}
		}

		void Awake()
		{
			// Without the GlobalBool asset assigned, the manager removes itself before it can
			// survive scene loads.
			if (USE_SOUNDS == null)
			{
				Destroy(gameObject);
				return;
			}
			DontDestroyOnLoad(gameObject);
		}

		private void OnDestroy()
		{
			instance = null;
			PlayerPrefsX.SetBool("ButtonSound", isActivate);
		}

		public float volumeCoef = 1;

		public void OnABTestInitialized()
		{
			StartCoroutine(COStart());
		}

		/// <summary>
		/// Checks every fifth frame until the handler exists and reports initialized. Only then is
		/// sound switched on or off as the player left it, instance set and the pools prepared.
		/// </summary>
		IEnumerator COStart()
		{
			while(ABTestHandler.instance == null)
			{
				yield return null;
				yield return null;
				yield return null;
				yield return null;
				yield return null;
			}

			while(!ABTestHandler.isInit)
			{
				yield return null;
				yield return null;
				yield return null;
				yield return null;
				yield return null;
			}

			// The player's saved choice, on at the first launch.
			isActivate = PlayerPrefsX.GetBool("ButtonSound", true);
			PlayerPrefsX.SetBool("ButtonSound", isActivate);

			instance = this;

			foreach(KeyValuePair<string,AAAudioSource> element in dicSound)
			{
				if(element.Value)
				{
					element.Value.InitPool(null);
				}
			}
			SceneManager.sceneLoaded += (Scene a, LoadSceneMode b) => {
				foreach (KeyValuePair<string, AAAudioSource> element in dicSound)
				{
					if (element.Value)
					{
						element.Value.DespawnAll();
					}
				}
			};
		}

		public static void PlayFX(string fxName)
		{
			// Nothing plays while sound is off, before setup, or for an unknown name; a known name
			// takes one instance from that source's pool.
			if (isActivate && instance != null && instance.dicSound.ContainsKey(fxName))
				instance.dicSound[fxName].GetPooledInstance<AAAudioSource>();
		}

		public static void StopFX(string fxName)
		{
			// Unlike PlayFX this ignores the on/off flag, so effects can still be stopped while
			// muted.
			if (instance != null && instance.dicSound.ContainsKey(fxName))
				instance.dicSound[fxName].DespawnAll();
		}

		void OnDisable()
		{
			instance = null;
			PlayerPrefsX.SetBool("ButtonSound", isActivate);
		}

		public void OnClicked()
		{
			// Flips the shared flag and saves it right away; UIButtonSound reads the flag
			// afterwards to update its icon.
			isActivate = !isActivate;
			PlayerPrefsX.SetBool("ButtonSound", isActivate);
		}
	}
}
