/*
 * Shuffles an array in place with Fisher–Yates using the caller's Random, so a seeded Random gives
 * a repeatable order.
 */
using System;
public static class RandomExtensions
{
    public static void Shuffle<T>(this Random rng, T[] array)
    {
        int n = array.Length;
        while (n > 1)
        {  
            // Next reads n before the decrement, so k falls in 0 to the new n, and an element may
            // stay in place.
            int k = rng.Next(n--);
            T temp = array[n];
            array[n] = array[k];
            array[k] = temp;
        }
    }
}
