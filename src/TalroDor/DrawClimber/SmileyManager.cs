/*
 * Pops up a smiley sprite that faces the camera in reaction to race events. Awake shrinks it to
 * zero scale and disables the object when the SmileyOpponent A/B flag is off. Each event handler
 * picks a random sprite from its pool in SmileyConfig and plays a pop animation. A new event
 * finishes any animation still running before starting its own. Each pool must be non-empty,
 * because an empty list makes the index 0 lookup fail. OnFinished remembers that the player
 * crossed the line, so a later opponent finish stays silent.
 */
using DG.Tweening;
using UnityEngine;
namespace TalroDor.DrawClimber
{
    public class SmileyManager : MonoBehaviour
    {
        public SmileyConfig Config;

        public SpriteRenderer SpriteRenderer;

        public Transform AnimatedTr;

        Sequence _anim;

        bool _playerReachedLine;

        Camera _mainCamera;
        void Awake()
        {
            AnimatedTr.localScale = Vector3.zero;
            _mainCamera = Camera.main;

            if (!ABTestHandler.instance.SmileyOpponent)
            {
                gameObject.SetActive(false);
            }
        }



        public void OnRankChanged(int rank)
        {
            // Rank 1 triggers the player smiley and rank 2 the opponent one. Any other rank shows
            // nothing.
            switch (rank)
            {
                case 1:
                    OnPlayerGetFirst();
                    break;
                case 2:
                    OnOpponentGetFirst();
                    break;
            }
        }

        public void OnPlayerGetFirst()
        {
            // The integer Random.Range excludes its upper bound, so id is always a valid index
            // when the list is non-empty.
            int id = Random.Range(0, Config.PlayerGetFirstSmileys.Count);
            Sprite smile = Config.PlayerGetFirstSmileys[id];
            ChangeSpriteAndAnimated(smile);
        }

        public void OnOpponentGetFirst()
        {
            int id = Random.Range(0, Config.OpponentGetFirstSmileys.Count);
            Sprite smile = Config.OpponentGetFirstSmileys[id];
            ChangeSpriteAndAnimated(smile);
        }

        public void OnGameStarted()
        {
            int id = Random.Range(0, Config.GameStartedSmileys.Count);
            Sprite smile = Config.GameStartedSmileys[id];
            ChangeSpriteAndAnimated(smile);
        }

        public void OnFinished(bool isPlayer)
        {
            if (isPlayer)
            {
                _playerReachedLine = true;
            }
            else
            {
                // The opponent finishing first counts as the opponent getting first. Once the
                // player has finished, this flag blocks that reaction.
                if (!_playerReachedLine)
                {
                    OnOpponentGetFirst();
                }
            }
        }


        void ChangeSpriteAndAnimated(Sprite s)
        {
            // Completing the old sequence jumps it to its end, at zero scale, so it cannot keep
            // scaling the new sprite.
            if (_anim != null && _anim.IsActive())
            {
                _anim.Complete();
            }

            SpriteRenderer.sprite = s;

            AnimatedTr.localScale = Vector3.zero;
            // The timeline grows to 1.1 in 0.2 s, settles to 1 in 0.1 s, holds for 2 s and shrinks
            // to zero in 0.2 s, about 2.5 s in total.
            _anim = DOTween.Sequence();
            _anim.Append(AnimatedTr.DOScale(Vector3.one * 1.1f, 0.2f).SetEase(Ease.InBack));
            _anim.Append(AnimatedTr.DOScale(Vector3.one, 0.1f).SetEase(Ease.OutBack));
            _anim.AppendInterval(2);
            _anim.Append(AnimatedTr.DOScale(Vector3.zero, 0.2f));
        }

        private void Update()
        {
            // Rotating every frame keeps the sprite facing the camera cached in Awake.
            AnimatedTr.LookAt(_mainCamera.transform);
        }
    }
}
