/*
 * Thin view wrapper that shows or hides its own GameObject and sets the TextMeshPro text of the
 * banner label.
 */
using TMPro;
using UnityEngine;

public class GameplaySkinsBanner : MonoBehaviour
{
	public void Display(bool _IsActive)
	{
		base.gameObject.SetActive(_IsActive);
	}

	public void SetBannerText(string _Text)
	{
		this.m_BannerText.text = _Text;
	}

	[SerializeField]
	private TextMeshProUGUI m_BannerText;

	[SerializeField]
	private Animator m_Animator;
}
