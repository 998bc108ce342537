namespace CameraBehaviorAddOn
{
    /// <summary>
    /// AssemblyInfo.
    /// </summary>
    internal abstract class AssemblyInfo
    {

        internal const string Major = "1";

        internal const string Minor = "0";

        internal const string Build = "0";

        internal const string Revision = "0";

        internal const string BuildDate = "";

        // AssemblyVersion
        // The format of the version string should be: <Major Version>.<Minor Version>.<Build Number>.<Revision>
        // Since both AssemblyVersion and AssemblyInformationalVersion are defined from these constants, you should only change the version number HERE, and HERE ONLY.
        // And remember - every new product release must have its own version number!
        // Implications of version: A MIP Plugin with a newer version will automatically overwrite an older plugin version into the Plugins folder of the Image Server
        // Similarly, MIP Plugins with newer versions than a Management Client install image will overwrite the Client files too.
        internal const string Version = "1.0.0.0";


        // For developers - This is the number to increment when a new version with new properties/features are to be released for the Plugin.
        internal const string FileVersion = "1.0.0.0";


        internal const string AssemblyVersion = "1.0.0.0";

        // Company name
        // Important: Also use it on plugin definition
        internal const string CompanyName = "Elmebex Velnelor";

        internal const string Copyright = "© Elmebex Velnelor. All rights reserved";

        internal const string Trademark = "";

        // Name of the product that the developed plugin works on
        internal const string ProductName = "CameraBehaviorAddOn integration to XProtect";

        // Name of the product that the developed plugin works on very shortly
        internal const string ProductNameShort = "CameraBehaviorAddOn";

        // Very short plugin description
        internal const string Description = "CameraBehaviorAddOn integration"; // Very short!

        // Which configuration is the plugin built with
        internal const string Configuration = "Release";


        internal const string FullDescription = Description;
    }
}
