/*
 * Shuffles a list in place with Fisher–Yates, swapping each slot from the end with a random slot
 * at or before it.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public static class ListExtensions
{
	public static void Shuffle<T> (this System.Collections.Generic.IList<T> list) {
		System.Random rng = new System.Random ();
		int n = list.Count;
		while (n > 1) {
			n--;
			int k = rng.Next (n + 1);
			T value = list [k];
			list [k] = list [n];
			list [n] = value;
		}
	}
}
