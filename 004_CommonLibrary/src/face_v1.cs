/*
 * Packs face attributes into a single 64-bit tag and unpacks them again. From the top bit down the
 * layout is: version (4 bits at 60), likelihood (12 at 48), gender (4 at 44), age (4 at 40), then
 * hat, glass and mask (2 bits each at 38, 36 and 34); bits 0 to 33 stay zero. GetUInt64 and
 * SetUInt64 use the same positions, so a tag round-trips every field except Version.
 */
using System;

namespace CommonLibrary
{
	public class face_v1
	{
		private static ulong Version_bitMask = 15;
		private static int  Version_bitposition = 60;
		private static readonly ulong Likelihood_bitMask = 4095;
		private static int  Likelihood_bitposition = 48;
		private static readonly ulong Gender_bitMask = 15;
		private static readonly int  Gender_bitposition = 44;

		private static readonly ulong Age_bitMask = 15;
		private static readonly int  Age_bitposition = 40;

		private static readonly ulong Hat_bitMask = 3;
		private static readonly int Hat_bitposition = 38;
		private static readonly ulong Glass_bitMask = 3;
		private static readonly int Glass_bitposition = 36;
		private static readonly ulong Mask_bitMask = 3;
		private static readonly int Mask_bitposition = 34;

		public ulong Version;
		public ulong Likelihood;
		public ulong Gender;
		public ulong Age;
		public ulong Hat;
		public ulong Glass;
		public ulong Mask;

		/// <summary>
		/// Version is always written as 1, whatever the Version field holds. Field values are not
		/// masked here, so each must fit its width; for example, Age 16 would land in Gender's
		/// lowest bit.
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
			//Gender          4bit
			val = (Gender << Gender_bitposition);
			customTag |= (Int64)val;
			//Age           4bit
			val = (Age << Age_bitposition);
			customTag |= (Int64)val;

			//Hat             2bit
			val = (Hat << Hat_bitposition);
			customTag |= (Int64)val;
			//Glass           2bit
			val = (Glass << Glass_bitposition);
			customTag |= (Int64)val;
			//Mask        2bit
			val = (Mask << Mask_bitposition);
			customTag |= (Int64)val;

			return (ulong)customTag;
		}

		/// <summary>
		/// Each field is shifted down to bit 0 and masked to its width. For example, a tag with 1
		/// in the top nibble and 200 in bits 48 to 59 gives Version 1 and Likelihood 200.
		/// </summary>
		public void SetUInt64(ulong customTag)
		{
			ulong value = 0;

			value = (customTag >> Version_bitposition);
			this.Version = value & Version_bitMask;

			value = (customTag >> Likelihood_bitposition);
			this.Likelihood = value & Likelihood_bitMask;

			value = (customTag >> Gender_bitposition);
			this.Gender = value & Gender_bitMask;

			value = (customTag >> Age_bitposition);
			this.Age = value & Age_bitMask;

			value = (customTag >> Hat_bitposition);
			this.Hat = value & Hat_bitMask;

			value = (customTag >> Glass_bitposition);
			this.Glass = value & Glass_bitMask;

			value = (customTag >> Mask_bitposition);
			this.Mask = value & Mask_bitMask;
		}
	}
}
