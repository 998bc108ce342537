/*
 * Holds vehicle recognition values split out of a ';'-separated tag.
 */
using System;
using System.Collections.Generic;

namespace CommonLibrary
{
	public class ffVehicle_v1
	{
		public ulong Version;

		public List<string> lstStrKey = new List<string>(); //plateNumber;countryCode;regionCode;color;type;brand;model//
		public List<string> lstStrData = new List<string>();

		public string plateNumber = "";
		public string countryCode = "";
		public string regionCode = "";
		public string color = "";
		public string type = "";
		public string brand = "";
		public string model = "";

		public void SetCustomTag(string customTag)
		{
			string[] strs = customTag.Split(';');
			// Only a tag with exactly eight parts is applied, and its eighth part is not stored;
			// any other count leaves all fields as they were.
			if (strs.Length == 8)
			{
				plateNumber = strs[0];
				countryCode = strs[1];
				regionCode = strs[2];
				color = strs[3];
				type = strs[4];
				brand = strs[5];
				model = strs[6];
			}
		}
	}
}
