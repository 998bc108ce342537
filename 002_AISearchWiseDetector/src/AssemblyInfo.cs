using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows;
using AISearchWiseDetector;

    #region Assembly meta data attributes 
    
    // General Information about an assembly is controlled through the following set of attributes. 
    // Change those attribute values to modify the information associated with an assembly.
    
    [assembly: AssemblyTitle(AssemblyInfo.Description)]
    [assembly: AssemblyDescription(AssemblyInfo.Description)]

    [assembly: AssemblyCompany(AssemblyInfo.CompanyName)]

    [assembly: AssemblyProduct(AssemblyInfo.ProductName)]
    [assembly: AssemblyCopyright(AssemblyInfo.Copyright)]
    [assembly: AssemblyTrademark(AssemblyInfo.Trademark)]    
    [assembly: AssemblyCulture("")]

    // Version information for an assembly consists of the following four values:
    //
    //      Major Version
    //      Minor Version 
    //      Build Number
    //      Revision
    //
    [assembly: AssemblyVersion(AssemblyInfo.AssemblyVersion)]
    [assembly: AssemblyFileVersion(AssemblyInfo.FileVersion)]

    [assembly: ThemeInfo(ResourceDictionaryLocation.None,ResourceDictionaryLocation.None)]
    #endregion

namespace AISearchWiseDetector
{
    /// <summary>
    /// Definition of plugin's name etc.
    /// </summary>
    /// <remarks>Take care to only use constant strings when defined, string concatenation, etc. will break plugin loader</remarks>
    internal abstract class AssemblyInfo
    {
        internal const string Major = "1";                  
        internal const string Minor = "0";                  
        internal const string Build = "0";                  
        internal const string Revision = "0";                   
        internal const string BuildDate = "";    
        
        internal const string Version = Major + "." + Minor + "." + Build + "." + Revision;       
        internal const string FileVersion = Major + "." + Minor + "." + Build + "." + Revision;             
        internal const string AssemblyVersion = Major + "." + Minor + "." + Build + "." + Revision;        
        
        internal const string CompanyName = "Elmebex Velnelor";       // Stored in version info                         
        internal const string Copyright = "© Elmebex Velnelor. All rights reserved";       // Stored in version info
        internal const string Trademark = "";      // Stored in version info
        internal const string ProductName = "AISearchUserDefined integration to XProtect";         
        internal const string ProductNameShort = "Elmebex, Elmebex AI Search Plug-in User defined";  
        internal const string Description = "AISearchUserDefined integration";    
    
        internal const string Configuration = "Release";
        
        internal const string FullDescription = Description;
    }
}
