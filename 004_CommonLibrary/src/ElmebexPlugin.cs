/*
 * Holds shared constants: a fixed GUID and the name for a top node.
 */
using System;
using VideoOS.Platform;

namespace CommonLibrary
{
	public class ElmebexPlugin
	{
		public static Guid TopNode = new Guid("7AE25EAF-12E5-4F95-A138-0618B97947C1");
        public static string NodeName = "Elmebex";
		
    }
}
