using System;
using System.Collections.Generic;
using UnityEngine;

namespace TalraTia.Tech.RVModules
{
    /// <summary>
    /// Picks a module's rewards at random among its candidates. Every pick is remembered until
    /// ResetPickedCandidates; a unique pick skips the candidates already picked, and while
    /// ForbidBestPrice is set the best reward is never picked.
    /// </summary>
    [Serializable]
    public class RewardPicker
    {
        [SerializeField] private List<Candidate> candidates = new List<Candidate>();
        [SerializeField] private int bestRewardId;

        [NonSerialized] private List<Candidate> setupCandidates;
        [NonSerialized] private List<Candidate> alreadyPickedCandidates = new List<Candidate>();

        public bool ForbidBestPrice { get; set; }

        /// <summary>
        /// The candidates in play: those given to SetupCandidates, else the configured ones.
        /// </summary>
        public List<Candidate> Candidates
        {
            get
            {
                if (setupCandidates == null)
                    SetupCandidates(null);
                return setupCandidates;
            }
        }

        /// <summary>
        /// The first candidate of the best reward's pack; null when it is not a candidate.
        /// </summary>
        public Candidate BestReward
        {
            get { return Candidates.Find(x => x.id == bestRewardId); }
        }

        public List<Candidate> AlreadyPickedCandidates
        {
            get { return alreadyPickedCandidates; }
        }

        /// <summary>
        /// Puts _candidates in play; null puts the configured candidates back.
        /// </summary>
        public void SetupCandidates(List<Candidate> _candidates)
        {
            setupCandidates = _candidates ?? candidates;
        }

        public void ResetPickedCandidates()
        {
            alreadyPickedCandidates.Clear();
        }

        /// <summary>
        /// Up to _count candidates; fewer, or none, when not enough are allowed. With _unique, a
        /// candidate is picked once until ResetPickedCandidates.
        /// </summary>
        public List<Candidate> Pick(int _count, bool _unique)
        {
            List<Candidate> picked = new List<Candidate>();
            for (int i = 0; i < _count; i++)
            {
                List<Candidate> allowed = Candidates.FindAll(x =>
                    !(_unique && alreadyPickedCandidates.Contains(x)) && !(ForbidBestPrice && x.id == bestRewardId));
                Candidate candidate = allowed.GetRandomValue();
                if (candidate == null)
                    break;

                alreadyPickedCandidates.Add(candidate);
                picked.Add(candidate);
            }
            return picked;
        }
    }
}
