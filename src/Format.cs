/*
 * Formats cash as dollars with group separators, with any minus sign placed before the dollar
 * sign.
 */
using UnityEngine;

public class Format : MonoBehaviour {
	public static string Cash (int i) {
		string s = "$";
		if (i < 0) {
			i *= -1;
			s="-$";
		}
		
		s += i.ToString("N0");
		return s;
	}
}
