/*
 * Splits a "type;likelihood" tag into two strings; any other part count leaves both unchanged.
 */
using System;

namespace CommonLibrary
{
	public class WiseDetector_v1
	{
		public string Likelihood = "";
		public string ObjectType = "";

		public void SetCustomTag(string customTag)
		{
			string[] strs = customTag.Split(';');
			if (strs.Length == 2)
			{
				ObjectType = strs[0];
				Likelihood = strs[1];
			}
		}
	}
}
