/*
 * Declares an empty class with no members in the SelteMex namespace.
 */
using UnityEngine;


namespace SelteMex
{
	public class DataPrefs
	{
		

	}
}
