using UnityEngine;
using System;

public class KeyGen
{
	public static char[] alphabets = new char[26]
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
		char character = (alphabets[UnityEngine.Random.Range(0, alphabets.Length)]);
		string newCharacterToString = character.ToString();
		return newCharacterToString;
	}


	public static string GenNumbers()
	{
		string newNumberToStrim = (UnityEngine.Random.Range(0, 100)).ToString();
		return newNumberToStrim;
	}
}
