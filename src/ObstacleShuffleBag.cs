/*
 * Builds a fixed sequence of piece codes for one run: numObstaculosPrincipio random normal codes
 * come first, then the special codes, negated and shuffled among further normal codes. Callers
 * drain the sequence in order with HasNext and Next. A caller such as F1PlayerHorizontalMovement
 * maps a positive code n to normal element n-1 and a negative code -k to special element k-1.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ObstacleShuffleBag
{
	private List<GameObject> obstaculosNormales;
	private List<GameObject> obstaculosEspeciales;

	private Queue<int> fichas=new Queue<int>();

	public ObstacleShuffleBag(List<GameObject> obstaculosNormales, 
	                          List<GameObject> obstaculosEspeciales, 
	                          int numObstaculos, 
	                          int numObstaculosPrincipio,
	                          int[] descripcionEspeciales)
	{
		this.obstaculosNormales = obstaculosNormales;
		this.obstaculosEspeciales = obstaculosEspeciales;

		// Intro codes go straight into the queue, unshuffled and with no specials.
		fillRandom(fichas, numObstaculosPrincipio, obstaculosNormales.Count);

		Queue<int> temporalQueue = new Queue<int>();
		
		foreach(int desc in descripcionEspeciales)
		{
			temporalQueue.Enqueue(desc*-1);
		}


		// Pads the mix so the whole bag holds numObstaculos codes: with 20 in total, 5 intro codes
		// and 3 specials, 12 normal codes join the 3 specials. A negative count adds none.
		fillRandom(temporalQueue, numObstaculos-numObstaculosPrincipio-descripcionEspeciales.Length, obstaculosNormales.Count);
		
		foreach(int desc in temporalQueue.Shuffle(new System.Random()))
		{
			fichas.Enqueue(desc);
		}
	}

	/// <summary>
	/// Check if there are more pieces
	/// </summary>
	/// <returns><c>true</c>, if next was hased, <c>false</c> otherwise.</returns>
	public bool HasNext()
	{
		return fichas.Count > 0;
	}

	/// <summary>
	/// Returns the next piece.
	/// </summary>
	/// <returns>The next.</returns>
	public int Next()
	{
		return fichas.Dequeue();
	}

	private void fillRandom(Queue<int> q, int n, int max)
	{
		System.Random rnd = new System.Random();
		for(int i=0; i<n; i++)
		{
			// The upper bound of Next is exclusive, so codes run from 1 to max.
			q.Enqueue(rnd.Next(1,max+1));
		}
	}

}
public static class ShuffleExtension
{
	/// <summary>
	/// A lazily yielded Fisher–Yates shuffle. Each step draws an index from 0 to i, yields that
	/// element, and moves element i into the vacated slot so it can still be drawn. For [a, b, c],
	/// a first draw of 0 yields a and leaves [c, b] to choose from.
	/// </summary>
	public static IEnumerable<T> Shuffle<T>(this IEnumerable<T> source, System.Random rng)
	{
		T[] elements = source.ToArray();
		for (int i = elements.Length - 1; i >= 0; i--) 
		{
			int swapIndex = rng.Next(i + 1);
			yield return elements[swapIndex];
			elements[swapIndex] = elements[i];
		}
	}
}
