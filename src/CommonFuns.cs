/*
 * Static helpers: a lazily created texture cache keyed by Resources path, plus conversions of an
 * integer into its digit count and digits.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class CommonFuns
{
	private static Hashtable CacheTextures;

	public CommonFuns()
	{
	}
	
	public static Texture2D LoadTexture2D(string file)
	{
		if (CacheTextures == null)
		{
			CacheTextures = new Hashtable();
		}
		
		// A null entry counts as a miss, so paths that failed to load are retried on each call.
		if (CacheTextures[file] != null)
		{
			return CacheTextures[file] as Texture2D;
		}
		
		Texture2D Texture2d = Resources.Load(file) as Texture2D;
		CacheTextures[file] = Texture2d;
		
		return Texture2d;
	}
	
	public static int GetNumberLength(int number)
	{
		// Counts characters of the decimal text, so -42 gives 3.
		string numberString = number.ToString();
		return numberString.Length;
	}
	
	public static List<int> GetNumbers(int number)
	{
		string numberString = number.ToString();
		
		char[] chs = numberString.ToCharArray();
		
		List<int> numbers = new List<int>();
		foreach(char ch in chs)
		{
			numbers.Add(int.Parse(ch.ToString()));
		}
		
		return numbers;
	}
}
