/*
 * Computes a day's reward value from the day's position within a repeating cycle. The position
 * runs from 1 to the cycle length and starts again at 1 after each full cycle.
 */
using System;

namespace TalraTia.Tool.DailyReward
{
    public static class RewardAlgorithm
    {
        public static double BasicCalcul(double _baseValue, int _numberOfDaysInCycle, int _numberofActiveDays)
        {
            if (_numberOfDaysInCycle != 0)
            {
                // The number of whole cycles completed before this day. For 7-day cycles, day 7
                // gives 0 and day 8 gives 1.
                var numberOfCycleFinished = Math.Floor((_numberofActiveDays - 1d) / _numberOfDaysInCycle);
                // The base value times the day's position in its cycle. For example, base 10, 7
                // days and day 9 give position 2, so 20. Day 7 gives 70.
                return _baseValue * (_numberofActiveDays - (numberOfCycleFinished * _numberOfDaysInCycle));
            }

            // With a cycle length of 0 there is no wrap, so the value grows with the total day
            // count.
            return _baseValue*_numberofActiveDays;
        }
        
        public static double BasicCalcul(double _baseValue, double _dailyIncreaseValue,
            int _numberOfDaysInCycle, int _numberofActiveDays)
        {
            if (_numberOfDaysInCycle != 0)
            {
                var numberOfCycleFinished = Math.Floor((_numberofActiveDays - 1d) / _numberOfDaysInCycle);
                // The base value plus one increment per day after the first in the cycle. For
                // example, base 100, increment 20, 7 days and day 9 give 100 + 20 × 1 = 120.
                return _baseValue + _dailyIncreaseValue *
                    (_numberofActiveDays-1 - (numberOfCycleFinished * _numberOfDaysInCycle));
            }

            return _baseValue + _dailyIncreaseValue * (_numberofActiveDays - 1);
        }
    }
}
