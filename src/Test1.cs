/*
 * Fills ten ints with random values, checks whether they already match an ascending sorted copy,
 * and logs them as one underscore-separated line.
 */
using UnityEngine;

public class Test1 : MonoBehaviour 
{
	string s1 = null;

	int[] values;

	// Use this for initialization
	void Start () 
	{
		values = new int[10];

		Randomize(values); //Randomize array

		CheckSort(values);

		Debugs(values);
	}
	

	void Randomize(int[] mass)
	{
		for(int i = 0; i < mass.Length;i++)
		{
			// Integer Range excludes its upper bound, so values fall in -100..99.
			mass[i] = UnityEngine.Random.Range(-100,100);
		}
	}

	void Sort(int[] mass)
	{
		Debug.Log("SORTING ENABLED!");


		for(int i = 0; i < mass.Length; i++)
		{
			for(int j = 0; j < mass.Length; j++)
			{
				// Swapping whenever mass[i] < mass[j], over all j, leaves the array ascending:
				// [1,2] turns into [2,1] at i=0 and back into [1,2] at i=1.
				if(mass[i] < mass[j])
				{
					int temp = mass[i];

					mass[i] = mass[j];

					mass[j] =temp;


				}
			}
		}

	}

	void Debugs(int[] mass)
	{
		for(int i = 0; i < mass.Length; i++)
		{
			// s1 starts null, which concatenation treats as empty, giving a line such as 5_-3_12_
			// with a trailing underscore.
			s1 = s1 + mass[i] + "_";
		}

		Debug.Log (s1);
	}

	void CheckSort(int[] mass)
	{
		int[] massCheck = new int[mass.Length];

		Copy (massCheck, mass);

		Sort (massCheck);

		// A random array rarely equals its sorted copy, so the error line is the usual outcome.
		for(int i = 0; i < mass.Length;i++)
		{
			if(mass[i] != massCheck[i])
			{
				 Debug.Log ("Error, is not sorted");

				return;

			}
		}


		Debug.Log ("Yes, is sorted");
	}

	void Copy(int[] mass, int[] mass2)
	{
		// Copies from the second argument into the first; the destination's length bounds the
		// loop.
		for(int i = 0; i < mass.Length;i++)
		{
			mass[i] = mass2[i];
		}
	}
}
