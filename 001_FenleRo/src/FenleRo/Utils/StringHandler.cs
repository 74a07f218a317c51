/*
 * Reverses a string code unit by code unit, so "abc" becomes "cba"; null input throws.
 */
using System;
using System.Linq;


namespace FenleRo.Utils
{
    public class StringHandler
    {
        public static string ReverseString(string s)
        {
            char[] charArray = s.ToCharArray();
            Array.Reverse(charArray);
            return new string(charArray);
        }
    }
}
