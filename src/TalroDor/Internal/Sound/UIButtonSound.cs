/*
 * On/off toggle for sound effects that hides itself if the test handler isn't ready at Start, and
 * otherwise shows imageNO while effects are off.
 */
using TalroDor.Internal.Sound;

using UnityEngine;

namespace TalroDor.Internal.Sound
{
	/// <summary>
	/// 効果音ON/OFFボタン.
	/// </summary>
	public class UIButtonSound : MonoBehaviour 
	{
		public GameObject imageNO;

		void Start () 
		{
			if (!DrawClimber.ABTestHandler.isInit)
			{
				gameObject.SetActive(false);
				return;
			}
			UpdateImages();
		}

		void UpdateImages()
		{
			imageNO.SetActive(!SoundManager.isActivate);
		}

		public void OnClicked()
		{
			SoundManager.instance.OnClicked();
			imageNO.SetActive(!SoundManager.isActivate);
		}
	}
}
