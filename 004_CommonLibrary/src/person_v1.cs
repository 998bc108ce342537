/*
 * Packs person attributes into a 64-bit tag and decodes a tag back into raw fields and per-value
 * flags used for filtering. From the top the layout is: version (4 bits at 60) and likelihood (12
 * at 48). Then come gender, two upper colors and two lower colors (4 bits each at 44, 40, 36, 32
 * and 28), then upper length, lower length, hat and bag (2 bits each at 26, 24, 22 and 20); bits 0
 * to 19 stay zero. Only SetUInt64 derives the boolean flags, and Copy carries the flags and
 * Likelihood but no other raw fields.
 */
namespace CommonLibrary
{
	using System;

	public  class person_v1
	{
		private static readonly ulong Version_bitMask = 15;
		private static readonly int  Version_bitposition = 60;
		private static readonly ulong Likelihood_bitMask = 4095;
		private static readonly int  Likelihood_bitposition = 48;
		private static readonly ulong Gender_bitMask = 15;
		private static readonly int  Gender_bitposition = 44;
		private static readonly ulong UpColor1_bitMask = 15;
		private static readonly int  UpColor1_bitposition = 40;
		private static readonly ulong UpColor2_bitMask = 15;
		private static readonly int  UpColor2_bitposition = 36;
		private static readonly ulong LowColor1_bitMask = 15;
		private static readonly int  LowColor1_bitposition = 32;
		private static readonly ulong LowColor2_bitMask = 15;
		private static readonly int  LowColor2_bitposition = 28;
		private static readonly ulong UpLen_bitMask = 3;
		private static readonly int  UpLen_bitposition = 26;
		private static readonly ulong LowLen_bitMask = 3;
		private static readonly int  LowLen_bitposition = 24;
		private static readonly ulong Hat_bitMask = 3;
		private static readonly int  Hat_bitposition = 22;
		private static readonly ulong Bag_bitMask = 3;
		private static readonly int  Bag_bitposition = 20;

		/// <summary>
		/// Raw field values, either decoded from a tag or waiting to be packed by GetUInt64.
		/// </summary>
		public ulong Version;
		public ulong Likelihood;
		public ulong Gender;
		public ulong UpColor1;
		public ulong UpColor2;
		public ulong LowColor1;
		public ulong LowColor2;
		public ulong UpLen;
		public ulong LowLen;
		public ulong Hat;
		public ulong Bag;

        /// <summary>
        /// SetUInt64 sets these flags from the raw fields; assigning a raw field directly does not
        /// update them.
        /// </summary>
        public bool isMale;
        public bool isFemale;

		public bool isUpLong;
		public bool isUpShort;
		
		public bool isUpBlack;
		public bool isUpGray;
		public bool isUpWhite;
		public bool isUpRed;
		public bool isUpOrange;
		public bool isUpYellow;
		public bool isUpGreen;
		public bool isUpBlue;
		public bool isUpPurple;

		public bool isLowBlack;
		public bool isLowGray;
		public bool isLowWhite;

		public bool isLowLong;
		public bool isLowShort;

		public bool isLowRed;
		public bool isLowOrange;
		public bool isLowYellow;
		public bool isLowGreen;
		public bool isLowBlue;
		public bool isLowPurple;

        public bool isHat;
		public bool isNoHat;

        public bool isBag;
		public bool isNoBag;


		/// <summary>
		/// Version is always written as 1. Fields are ORed in unmasked, so each must fit its width;
		/// for example, UpLen 4 would set bit 28, the lowest bit of LowColor2.
		/// </summary>
		public ulong GetUInt64()
		{
			Int64 customTag = 0;//64개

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
			//UpColor1        4bit
			val = (UpColor1 << UpColor1_bitposition);
			customTag |= (Int64)val;
			//UpColor2        4bit
			val = (UpColor2 << UpColor2_bitposition);
			customTag |= (Int64)val;
			//LowColor1       4bit
			val = (LowColor1 << LowColor1_bitposition);
			customTag |= (Int64)val;
			//LowColor2       4bit
			val = (LowColor2 << LowColor2_bitposition);
			customTag |= (Int64)val;
			//UpLen           2bit
			val = (UpLen << UpLen_bitposition);
			customTag |= (Int64)val;
			//LowLen          2bit
			val = (LowLen << LowLen_bitposition);
			customTag |= (Int64)val;
			//Hat             2bit
			val = (Hat << Hat_bitposition);
			customTag |= (Int64)val;
			//Bag             2bit
			val = (Bag << Bag_bitposition);
			customTag |= (Int64)val;

			return (ulong)customTag;
		}

		/// <summary>
		/// Decodes every raw field first and then derives the flags from them; the flag comparisons
		/// read the fields just set, so this order is needed.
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

			value = (customTag >> UpColor1_bitposition);
			this.UpColor1 = value & UpColor1_bitMask;

			value = (customTag >> UpColor2_bitposition);
			this.UpColor2 = value & UpColor2_bitMask;

			value = (customTag >> LowColor1_bitposition);
			this.LowColor1 = value & LowColor1_bitMask;

			value = (customTag >> LowColor2_bitposition);
			this.LowColor2 = value & LowColor2_bitMask;

			value = (customTag >> UpLen_bitposition);
			this.UpLen = value & UpLen_bitMask;

			value = (customTag >> LowLen_bitposition);
			this.LowLen = value & LowLen_bitMask;

			value = (customTag >> Hat_bitposition);
			this.Hat = value & Hat_bitMask;

			value = (customTag >> Bag_bitposition);
			this.Bag = value & Bag_bitMask;

            // Gender 2 means male and 1 means female; 0 or any other value leaves both flags
            // false.
            this.isMale = this.Gender == 2;
            this.isFemale = this.Gender == 1;

			// For upper garments, length 1 means long and 2 means short; 0 and 3 set neither flag.
			this.isUpLong = this.UpLen == 1;
			this.isUpShort = this.UpLen == 2;

			// Lower length uses the same 1/2 coding. In the color checks that follow, a flag is
			// true when either color slot holds its code, so two flags can be true at once. For
			// example, UpColor1 1 with UpColor2 8 sets both isUpBlack and isUpBlue, while code 0
			// or 10 to 15 sets no flag.
			this.isLowLong = this.LowLen == 1;
			this.isLowShort = this.LowLen == 2;

			//상의 검은색 0001
			this.isUpBlack = this.UpColor1 == 1 || this.UpColor2 == 1;
			//상의 회색 0010
			this.isUpGray = this.UpColor1 == 2 || this.UpColor2 == 2;
			//상의 흰색 0011
			this.isUpWhite = this.UpColor1 == 3 || this.UpColor2 == 3;
			//상의 빨간색 0100
			this.isUpRed = this.UpColor1 == 4 || this.UpColor2 == 4;
			//상의 오렌지 0101
			this.isUpOrange = this.UpColor1 == 5 || this.UpColor2 == 5;
			//상의 노란색 0110
			this.isUpYellow = this.UpColor1 == 6 || this.UpColor2 == 6;
			//상의 초록색 0111
			this.isUpGreen = this.UpColor1 == 7 || this.UpColor2 == 7;
			//상의 파란색 1000
			this.isUpBlue = this.UpColor1 == 8 || this.UpColor2 == 8;
			//상의 보라색 1001
			this.isUpPurple = this.UpColor1 == 9 || this.UpColor2 == 9;

			//하의 검은색 0001
			this.isLowBlack = this.LowColor1 == 1 || this.LowColor2 == 1;
			//하의 회색 0010
			this.isLowGray = this.LowColor1 == 2 || this.LowColor2 == 2;
			//하의 흰색 0011
			this.isLowWhite = this.LowColor1 == 3 || this.LowColor2 == 3;
			//하의 빨간색 0100
			this.isLowRed = this.LowColor1 == 4 || this.LowColor2 == 4;
			//하의 오렌지 0101
			this.isLowOrange = this.LowColor1 == 5 || this.LowColor2 == 5;
			//하의 노란색 0110
			this.isLowYellow = this.LowColor1 == 6 || this.LowColor2 == 6;
			//하의 초록색 0111
			this.isLowGreen = this.LowColor1 == 7 || this.LowColor2 == 7;
			//하의 파란색 1000
			this.isLowBlue = this.LowColor1 == 8 || this.LowColor2 == 8;
			//하의 보라색 1001
			this.isLowPurple = this.LowColor1 == 9 || this.LowColor2 == 9;

        // Hat and Bag use 1 for present and 2 for absent; 0 or 3 leaves both flags false.
        this.isHat = this.Hat == 1;
			this.isNoHat = this.Hat == 2;

			this.isBag = this.Bag == 1;
			this.isNoBag = this.Bag == 2;
		}

    /// <summary>
    /// Returns a new object with every flag and Likelihood copied, while Version, Gender, the
    /// colors, the lengths, Hat and Bag stay 0. GetUInt64 on the copy therefore encodes only
    /// version and likelihood, and SetUInt64 on it would overwrite the copied flags.
    /// </summary>
    public person_v1 Copy()
    {
			person_v1 nValue = new person_v1();
			nValue.isMale = this.isMale;
			nValue.isFemale = this.isFemale;
			nValue.isUpLong = this.isUpLong;
			nValue.isUpShort = this.isUpShort;
			nValue.isUpBlack = this.isUpBlack;
			nValue.isUpGray = this.isUpGray;
			nValue.isUpWhite = this.isUpWhite;
			nValue.isUpRed = this.isUpRed;
			nValue.isUpOrange = this.isUpOrange;
			nValue.isUpYellow = this.isUpYellow;
			nValue.isUpGreen = this.isUpGreen;
			nValue.isUpBlue = this.isUpBlue;
			nValue.isUpPurple = this.isUpPurple;
			//하의
			nValue.isLowLong = this.isLowLong;
			nValue.isLowShort = this.isLowShort;
			nValue.isLowBlack = this.isLowBlack;
			nValue.isLowGray = this.isLowGray;
			nValue.isLowWhite = this.isLowWhite;
			nValue.isLowRed = this.isLowRed;
			nValue.isLowOrange = this.isLowOrange;
			nValue.isLowYellow = this.isLowYellow;
			nValue.isLowGreen = this.isLowGreen;
			nValue.isLowBlue = this.isLowBlue;
			nValue.isLowPurple = this.isLowPurple;

			nValue.isHat = this.isHat;
			nValue.isNoHat = this.isNoHat;

			nValue.isBag = this.isBag;
			nValue.isNoBag = this.isNoBag;
			nValue.Likelihood = this.Likelihood;
			
			return nValue;
		}
	}
}
