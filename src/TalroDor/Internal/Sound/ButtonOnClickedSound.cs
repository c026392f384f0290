/*
 * Plays the click sound each time the Button on the same GameObject is clicked; without a Button,
 * nothing is hooked.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Events;

namespace TalroDor.Internal.Sound
{
	/// <summary>
	/// ボタンのクリック時に効果音を鳴らす.
	/// </summary>
	public class ButtonOnClickedSound : MonoBehaviour
	{
		void Awake()
		{
			var button = GetComponent<Button>();
			if(button)
			{
				button.onClick.AddListener(OnClicked);
			}
		}

		void OnClicked()
		{
			SoundManager.PlayFX("SOUND CLICK");
		}
	}
}
