using System;
using UnityEngine;
using UnityEngine.UI;

namespace TalraTia.Tech.Items
{
    /// <summary>
    /// Plays the collect animations: item icons burst around an origin and fly one after another
    /// to a destination. ItemGrouped fires as each lands, OnGroupedCompleted when the last has.
    /// </summary>
    public class ItemParticlesAnimator : SingletonMB<ItemParticlesAnimator>
    {
        public event Action<ItemParticlesAnimation> ItemGrouped;
        public event Action<ItemParticlesAnimation> OnGroupedCompleted;

        /// <summary>
        /// Sends _count icons of _item, at least one, from _origin to _destination. The icons are
        /// made beside _origin, so they show on its canvas.
        /// </summary>
        public void NewGenericRewardAnimation(Item _item, ItemAnimationData _data, int _count, Transform _origin, Vector3 _destination)
        {
            ItemAnimationData data = _data != null ? Instantiate(_data) : ScriptableObject.CreateInstance<ItemAnimationData>();
            data.itemId = _item.id;
            int count = Mathf.Max(1, _count);
            int landed = 0;

            for (int i = 0; i < count; i++)
            {
                ItemParticlesAnimation particle = NewParticle(_item, data, _origin);
                particle.Fly(_destination, i * data.delayBetweenParticles, _particle =>
                {
                    landed++;
                    ItemGrouped?.Invoke(_particle);
                    Destroy(_particle.gameObject);
                    if (landed == count)
                    {
                        OnGroupedCompleted?.Invoke(_particle);
                        Destroy(data);
                    }
                });
            }
        }

        private ItemParticlesAnimation NewParticle(Item _item, ItemAnimationData _data, Transform _origin)
        {
            GameObject go = new GameObject(_item.name + " Particle", typeof(RectTransform));
            go.transform.SetParent(_origin.parent != null ? _origin.parent : _origin, false);
            go.transform.position = _origin.position + new Vector3(UnityEngine.Random.Range(-_data.spread, _data.spread), UnityEngine.Random.Range(-_data.spread, _data.spread), 0f);

            ItemParticlesAnimation particle = go.AddComponent<ItemParticlesAnimation>();
            particle.itemAnimationData = _data;
            particle.image = go.AddComponent<Image>();
            particle.image.sprite = _item.icon;
            particle.image.color = _item.color;
            return particle;
        }
    }
}
