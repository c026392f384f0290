/*
 * Lays out and animates one wedge of the wheel. Init stores the candidate and visual data, places
 * the wedge from its start angle and fill fraction, fills the icon and label from the candidate's
 * pack, then clears the highlight. The wheel compares the spinning cursor against this wedge's
 * angle range. SwitchOverlayState toggles the highlight, with a haptic on gaining focus, and
 * StartFadeInOut pulses the overlay alpha until it is stopped.
 */
namespace TalraTia.Tech.WheelOfFortune
{
    using System.Collections;
    using TalroDor.Internal;
    using TMPro;
    using UnityEngine;
    using UnityEngine.UI;
    using TalraTia.Tech.Items;
    using TalraTia.Tech.RVModules;

    public class WheelOfFortuneSlice : MonoBehaviour
    {
        [SerializeField]
        private Image image;
        [SerializeField]
        private Image imageOverlay;

        [Range(0f, 1f)]
        [SerializeField]
        private float opacityOverlay;

        [SerializeField]
        private Image rewardIcon;

        [SerializeField]
        private TextMeshProUGUI label;

        [SerializeField]
        private float offsetIcon;

        private WheelOfFortuneVisualData Visual;

        private Coroutine FadeInOutCoroutine;

        private bool OnFocus;

        public Candidate Candidate { get; private set; }

        public float MedianAngle { get; private set; }

        public float MinAngle { get; private set; }

        public float MaxAngle { get; private set; }

        public void Init(Candidate _candidate, float _pieAmount, float _startingDegree, WheelOfFortuneVisualData _visual, int _index)
        {
            this.Candidate = _candidate;
            // Must be set before InitTransform, which places the icon through
            // UpdateTransformPositionOnSlice and reads Visual's icon offset.
            this.Visual = _visual;
            this.InitTransform(_pieAmount, _startingDegree, _visual, _index);
            this.InitContent(_candidate);
            this.SwitchOverlayState(false);
            this.ResetOverlay();
        }

        public void InitTransform(float _pieAmount, float _startingDegree, WheelOfFortuneVisualData _visual, int _index)
        {
            this.image.fillAmount = _pieAmount;
            this.imageOverlay.fillAmount = _pieAmount;
            // Colors repeat by index: with three colors, slice 4 takes color 1.
            this.image.color = _visual.sliceColor[_index % _visual.sliceColor.Length];
            // Example: a fill of 0.25 starting at 90° spans 90° to 180° with a median of 135°. The
            // median also sets the direction of the small outward push by sliceOffset.
            float _offset = ((360f * _pieAmount) / 2f);
            this.MinAngle = _startingDegree;
            this.MaxAngle = _startingDegree + 360f * _pieAmount;
            this.MedianAngle = _startingDegree + _offset;
            float _cosinus = Mathf.Cos(Mathf.Deg2Rad * this.MedianAngle);
            float _sinus = Mathf.Sin(Mathf.Deg2Rad * this.MedianAngle);
            this.transform.localPosition = new Vector3(_cosinus * _visual.sliceOffset, _sinus * _visual.sliceOffset, 0f);
            this.transform.localRotation = Quaternion.Euler(0f, 0f, _startingDegree);
            this.UpdateTransformPositionOnSlice(this.rewardIcon.transform, this.offsetIcon);
            // Rotating by the median minus 90° turns the local up axis outward along the median,
            // so the icon and label read radially.
            this.rewardIcon.transform.rotation = Quaternion.Euler(0f, 0f, this.MedianAngle - 90f);
            // Like the icon, the label is placed in world space, measured from the slice's world
            // position along the median.
            this.label.transform.position = new Vector3(_cosinus * _visual.sliceTextsOffset, _sinus * _visual.sliceTextsOffset, 0f) + this.transform.position;
            this.label.transform.rotation = Quaternion.Euler(0f, 0f, this.MedianAngle - 90f);
        }

        private void InitContent(Candidate _candidate)
        {
            Pack _pack = TalraTia.Tech.Items.ItemManager.Instance.GetPack(_candidate.id);
            if (_pack != null)
            {
                this.rewardIcon.sprite = _pack.image;
                this.rewardIcon.color = _pack.color;
                // A single content of amount 1 shows only an enlarged icon. A larger single amount
                // shows the number, and several contents show the pack name.
                if (_pack.contents.Count == 1)
                {
                    if (_pack.contents[0].amount == 1)
                    {
                        this.label.text = "";
                        this.UpdateTransformPositionOnSlice(this.rewardIcon.transform, this.offsetIcon);
                        this.rewardIcon.rectTransform.sizeDelta = new Vector2(150, 150);
                    }
                    else
                    {
                        this.label.text = _pack.contents[0].amount.ToString();
                    }
                }
                else
                {
                    this.label.text = _pack.packName;
                }
            }
            else
            {
                // Without a pack, the slice turns white, replacing the color chosen in
                // InitTransform, and shows no icon.
                this.image.color = Color.white;
                this.rewardIcon.sprite = null;
                this.label.text = "NA";
            }
        }

        private void UpdateTransformPositionOnSlice(Transform _transform, float _offset = 0f)
        {
            float _cosinus = Mathf.Cos(Mathf.Deg2Rad * this.MedianAngle);
            float _sinus = Mathf.Sin(Mathf.Deg2Rad * this.MedianAngle);
            _transform.position = new Vector3(_cosinus * (this.Visual.sliceIconsOffset + _offset), _sinus * (this.Visual.sliceIconsOffset + _offset), 0f) + this.transform.position;
        }

        public void SwitchOverlayState(bool _state)
        {
            this.imageOverlay.enabled = _state;
            // This is called on every tick of the spin, so the haptic plays only on the change
            // into focus, not on each frame while the cursor stays on the slice.
            if (this.OnFocus != _state)
            {
                this.OnFocus = _state;
                if (this.OnFocus)
                {
                    HapticHelper.LightImpact();
                }
            }

        }

        private void ResetOverlay()
        {
            Color _color = this.imageOverlay.color;
            _color.a = this.opacityOverlay;
            this.imageOverlay.color = _color;
        }

        public void StartFadeInOut()
        {
            // Stopping the running pulse first keeps a single coroutine writing the alpha.
            if (this.FadeInOutCoroutine != null)
            {
                this.StopCoroutine(this.FadeInOutCoroutine);
            }

            this.FadeInOutCoroutine = this.StartCoroutine(this.FadeInOut());
        }

        private IEnumerator FadeInOut()
        {
            while (true)
            {
                Color _color = this.imageOverlay.color;
                // Alpha swings between 0 and 0.4 about every 1.57 seconds. The loop runs until the
                // coroutine is stopped, and the pulse is only visible where the overlay is
                // enabled.
                _color.a = Mathf.Abs(Mathf.Sin(Time.time * 2f)) * 0.4f;
                this.imageOverlay.color = _color;
                yield return null;
            }
        }
    }
}
