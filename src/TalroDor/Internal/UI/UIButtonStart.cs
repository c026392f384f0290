/*
 * Shows, hides and wires up the start-button panel. Awake makes the container visible, stores it
 * in a shared game-object asset and subscribes to active-scene changes. Each scene change re-runs
 * OnGameManagerStarted, which reads a shared bool to decide whether the panel stays shown. Start
 * colors the outline, text and main image from the button settings and may lift the button. A
 * click opens a popup whose close callback plays haptics, raises the start event, plays music and
 * hides the container. Other public handlers hide or re-show the container around game start and
 * the upgrade tutorial.
 */
using TalroDor;
using TalroDor.DrawClimber;
using TalroDor.Internal.SOEvent;
using TalroDor.Internal.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using CyveBexSdk.Internal.CrossPromo;


namespace TalroDor.Internal.UI
{
	public class UIButtonStart : MonoBehaviour
	{
		/// <summary>
		/// Shared flag read in OnGameManagerStarted; when it is unassigned or false, the panel is
		/// hidden on each scene change.
		/// </summary>
		[SerializeField] GlobalBool useButtonToStart;

		public GameObject container;

		/// <summary>
		/// Shared slot that Awake fills with the container, while OnGameManagerStarted fills it
		/// with this button's own game object instead.
		/// </summary>
		[SerializeField] GlobalGameObject buttonStartSOGO;

		public GameObject buttonStartLarge;

		[SerializeField] AAGameEvent onClickedStartButton;

		public UnityEngine.UI.Image imageOutline;

		public UnityEngine.UI.Text text;

		public UnityEngine.UI.Image imageMain;

		public GameObject HT;

	    bool isStart;

		private TalroDor.Internal.Settings.UI.MenuManagerSettings settings
		{
			get { return TalroDor.Internal.Settings.SOSingleton<TalroDor.Internal.Settings.UI.MenuManagerSettings>.instance; }
		}

		void Awake()
		{
		    isStart = true;
			// Returns before any destruction or subscription outside play mode, so no scene-change
			// handler is left registered at edit time.
			if (!Application.isPlaying)
			{
				Debug.Log("====================  Application.isPlaying");
				return;
			}

			// The large variant is destroyed rather than deactivated, so it cannot be turned back
			// on later.
			if (!ButtonStartSettings.instance.largeButtonStart)
				Destroy(buttonStartLarge);

		    if (container)
		    {
		        container.SetActive(true);
		    }

		    if (buttonStartSOGO)
				buttonStartSOGO.value = container;

		    // Removed in OnDestroy, so that a destroyed button is not called on later scene changes.
		    UnityEngine.SceneManagement.SceneManager.activeSceneChanged += OnActiveSceneChanged;
		}

		/// <summary>
		/// Both scene arguments are ignored; any active-scene change re-applies the show/hide
		/// decision.
		/// </summary>
		void OnActiveSceneChanged(Scene a, Scene b)
		{
			OnGameManagerStarted();
		}

		void OnDestroy()
		{
			UnityEngine.SceneManagement.SceneManager.activeSceneChanged -= OnActiveSceneChanged;
		}

		/// <summary>
		/// A false flag leaves the container as it is.
		/// </summary>
		public void OnGameHasStarted(bool _isStarted)
		{
			if(_isStarted && container)
			container.SetActive(false);
		}

		public void OnGameManagerStarted()
		{
			// A missing asset counts as false here and takes the hiding branch.
			if (useButtonToStart && useButtonToStart.value)
			{
				if(container) container.SetActive(true);

				if (buttonStartSOGO)
					buttonStartSOGO.value = gameObject;
			}
			else
			{
			    Debug.Log("====================  3333   ");
                if (container)
					container.SetActive(false);
			}
		}

		void Start()
		{
			Setup();
		}

		void Setup()
		{
			// Colors are applied only when the settings instance exists; otherwise the prefab's
			// colors stay.
			if (ButtonStartSettings.instance)
			{
				if (imageOutline)
					imageOutline.color = ButtonStartSettings.instance.buttonStartOulineColor;

				if (text)
					text.color = ButtonStartSettings.instance.buttonStartTextColor;

				if (imageMain)
					imageMain.color = ButtonStartSettings.instance.buttonStartMainCOlor;
			}
			// ab 
		    if (ABTestHandler.instance.INCREMENTALINK || ABTestHandler.instance.NEW_UI_UPGRADE)
		    {
		        // Under either test flag the button moves up by a fifth of its parent's height,
		        // e.g. a 1000-unit parent lifts it 200 units; the cast gives null when the
		        // transform is not a RectTransform, which the check catches.
		        RectTransform rect = transform as RectTransform;
		        if (rect && rect.parent)
		        {
		            float offset = (rect.parent as RectTransform).rect.height * .2f;
		            rect.anchoredPosition += new Vector2(0, offset);
		        }
		    }
		}

		public void OnClicked()
		{
			PopupWindowPanel.CloseCallBack = null;
			// Assignment replaces any callback set by another caller, so closing the popup runs
			// only this button's CallBack.
			PopupWindowPanel.CloseCallBack = CallBack;
			PopupWindowPanel.Show();
		}

		public void CallBack()
		{
			PopupWindowPanel.ShowNum++;
			HapticHelper.LightImpact();

			if (onClickedStartButton)
				onClickedStartButton.Raise();

            BGMAudio.Play();
            if (container)
				container.SetActive(false);
		}

		public void OnShowUiHandUpgradeTuto()
		{
			if (container)
				container.SetActive(false);
		}

		public void OnHideUiHandUpgradeTuto()
		{
		}

		public void OnUpgradeCompetenceLevel(string competence)
		{
		}

		public void OnAnimUpgradeCompleted()
		{
			if (container)
				container.SetActive(true);
		}
	}
}
