/*
 * Packs vehicle attributes into a 64-bit tag and reads them back: version (4 bits at 60),
 * likelihood (12 at 48), type (4 at 44) and two colors (4 bits each at 40 and 36). Bits 0 to 35
 * stay zero.
 */
using System;

namespace CommonLibrary
{
	public class vehicle_v1
	{
		private static readonly ulong Version_bitMask = 15;
		private static readonly int  Version_bitposition = 60;
		private static readonly ulong Likelihood_bitMask = 4095;
		private static readonly int  Likelihood_bitposition = 48;
		private static readonly ulong Type_bitMask = 15;
		private static readonly int  Type_bitposition = 44;
		private static readonly ulong Color1_bitMask = 15;
		private static readonly int  Color1_bitposition = 40;
		private static readonly ulong Color2_bitMask = 15;
		private static readonly int  Color2_bitposition = 36;

		public ulong Version;
		public ulong Likelihood;
		public ulong Type;
		public ulong Color1;
		public ulong Color2;

		/// <summary>
		/// Version is always written as 1, and fields are not masked, so Type, Color1 and Color2
		/// must be 0 to 15 and Likelihood 0 to 4095. For example, Color1 16 would set Type's lowest
		/// bit.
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
			//Type          4bit
			val = (Type << Type_bitposition);
			customTag |= (Int64)val;
			//Color1        4bit
			val = (Color1 << Color1_bitposition);
			customTag |= (Int64)val;
			//Color2        4bit
			val = (Color2 << Color2_bitposition);
			customTag |= (Int64)val;

			return (ulong)customTag;
		}

		/// <summary>
		/// Each field is shifted to bit 0 and masked. For example, bits 44 to 47 holding 3 give
		/// Type 3 whatever the other fields hold.
		/// </summary>
		public void SetUInt64(ulong customTag)
		{
			ulong value = 0;

			value = (customTag >> Version_bitposition);
			this.Version = value & Version_bitMask;

			value = (customTag >> Likelihood_bitposition);
			this.Likelihood = value & Likelihood_bitMask;

			value = (customTag >> Type_bitposition);
			this.Type = value & Type_bitMask;

			value = (customTag >> Color1_bitposition);
			this.Color1 = value & Color1_bitMask;

			value = (customTag >> Color2_bitposition);
			this.Color2 = value & Color2_bitMask;
		}
	}
}
