/*
 * Awake destroys this object, so the leaderboard button is removed as soon as its object becomes
 * active.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

namespace TalroDor.Internal
{
    public class OpenLeaderboard : GridTopLeftElement
    {
        private void Awake()
        {
            Destroy(gameObject);
        }

        public void OnClicked()
        {
            LeaderboardManager.ShowLeaderboardUI();
        }
    }
}
