/*
 * Picks a random float by first choosing one of several ranges, with each range's probability
 * acting as its weight, and then drawing uniformly within the chosen range.
 */
using System;
using UnityEngine;

public class MyRandom
{
    public struct Range
    {
        public float min;
        public float max;
        public float probability;

        public Range(float min, float max, float probability)
        {
            this.min = min;
            this.max = max;
            this.probability = probability;
        }
    }
    public float GetWeightedRandom(Range[] ranges)
    {
        // Weights are measured against their own sum. For example, weights 0.2 and 0.8 give 1.0,
        // and weights 1 and 4 split the same way.
        float totalProbability = 0f;
        foreach (var range in ranges)
        {
            totalProbability += range.probability;
        }

        float randomValue = UnityEngine.Random.Range(0f, totalProbability);
        foreach (var range in ranges)
        {
            // Example with weights 0.2 and 0.8 and a roll of 0.5: 0.5 is not below 0.2, so 0.2 is
            // subtracted; the remaining 0.3 is below 0.8, so the second range is used.
            if (randomValue < range.probability)
            {
                return UnityEngine.Random.Range(range.min, range.max);
            }
            randomValue -= range.probability;
        }
        // Reached when no range claims the roll, for instance when the array is empty.
        throw new ArgumentException("The sum of probabilities is not equal to 1.");
    }
}
