/*
 * Static helpers that return one random capital letter, or a random whole number, as a string.
 */
using UnityEngine;
using System;

public class KeyGen
{
	public static char[] alphabets = new char[]
	{
		'A',
		'B',
		'C',
		'D',
		'E',
		'F',
		'G',
		'H',
		'I',
		'J',
		'K',
		'L',
		'M',
		'N',
		'O',
		'P',
		'Q',
		'R',
		'S',
		'T',
		'U',
		'V',
		'W',
		'X',
		'Y',
		'Z'
	};


	public static string GenAlphabets()
	{
		// Random.Range with int bounds excludes the upper bound, so indices 0 to 25 are all
		// possible.
		return alphabets[UnityEngine.Random.Range(0, alphabets.Length)].ToString();
	}


	public static string GenNumbers()
	{
		// Yields 0 to 99 without padding, so 7 comes back as "7".
		return UnityEngine.Random.Range(0, 100).ToString();
	}
}
