/*
 * Provides weighted random selection and in-place list shuffling. Pick<T>(List<Data>) draws an
 * entry through GetRandomItemBySelector and casts its resource to T. The two-item Pick builds such
 * a list from one chance and its complement.
 */
using System;
using System.Collections.Generic;

namespace GeneralTools.Randomize
{
    public class Data
    {
        public object resource;
        public float chance;
    }

    public static class RandomPick
    {
        internal static System.Random rand = new System.Random();

        public static T Pick<T>(List<Data> resources)
        {
            var r = 0f;
            return (T) (GetRandomItemBySelector(resources, out r).resource);
        }

        /// <summary>
        /// Draws r in [0,1) and walks the list adding up chances, returning the first entry whose
        /// running total exceeds r. For example, chances 0.3 and 0.7 with r = 0.5 give totals 0.3
        /// then 1.0, so the second entry. If the chances sum to no more than r, it returns null,
        /// and Pick's .resource access then throws.
        /// </summary>
        private static Data GetRandomItemBySelector(List<Data> resouceList, out float selector)
        {
            var r = Convert.ToSingle(rand.NextDouble());
            selector = r;
            var currentChance = 0f;
            for (var i = 0; i < resouceList.Count; i++)
            {
                currentChance += resouceList[i].chance;
                if (r < currentChance)
                {
                    return resouceList[i];
                }
            }

            return null;
        }

        public static T Pick<T>(T firstItem, float firstChance, T secondItem)
        {
            T result;
            // A zero first chance skips the draw and returns the second item. With firstChance
            // 0.25, the first item comes back on about a quarter of draws. Any exception from the
            // draw or cast falls back to the first item.
            if (firstChance != 0)
            {
                List<Data> choices = new List<Data>();
                choices.Add(new Data() {resource = firstItem, chance = firstChance});
                choices.Add(new Data() {resource = secondItem, chance = 1 - firstChance});
                try
                {
                    result = Pick<T>(choices);
                }
                catch
                {
                    result = (T) choices[0].resource;
                }
            }
            else
            {
                return secondItem;
            }

            return result;
        }

        public static List<T> Shuffle<T>(this List<T> list)
        {
            // This is a Fisher–Yates shuffle done in place: each step swaps position n with a
            // random index from 0 to n, and the same list instance is returned.
            var rng = new System.Random();
            var n = list.Count;
            while (n > 1)
            {
                n--;
                var k = rng.Next(n + 1);
                var value = list[k];
                list[k] = list[n];
                list[n] = value;
            }

            return list;
        }
    }
}
