/*
 * Packs a license-plate result into a 64-bit tag, with version in bits 60 to 63, likelihood in
 * bits 48 to 59 and all lower bits zero.
 */
using System;

namespace CommonLibrary
{
	public class licenseplate_v1
	{
		private static ulong Version_bitMask = 15;
		private static int  Version_bitposition = 60;
		private static ulong Likelihood_bitMask = 4095;
		private static int  Likelihood_bitposition = 48;

		public ulong Version;
		public ulong Likelihood;

		/// <summary>
		/// Version is always written as 1, and Likelihood must fit 12 bits (0 to 4095) because it
		/// is not masked.
		/// </summary>
		public ulong GetUInt64()
		{
			Int64 customTag = 0;

			ulong val = 0;

			//Version         4bit
			val = ((ulong)1 << Version_bitposition); //우선 1로 채워두자.
			customTag |= (Int64)val;
			//Likelihood       12bit
			val = (Likelihood << Likelihood_bitposition);
			customTag |= (Int64)val;

			return (ulong)customTag;
		}

		/// <summary>
		/// Reads both fields back by shifting and masking, so any bits below 48 are ignored.
		/// </summary>
		public void SetUInt64(ulong customTag)
		{
			ulong value = 0;

			value = (customTag >> Version_bitposition);
			this.Version = value & Version_bitMask;

			value = (customTag >> Likelihood_bitposition);
			this.Likelihood = value & Likelihood_bitMask;
		}
	}
}
