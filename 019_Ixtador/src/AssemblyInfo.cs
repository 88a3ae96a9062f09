using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using App.Fonts;

#region Assembly General Information

// 
// General Information about this assembly comes from the following attributes.
// Change these attribute values to modify the information associated with an assembly.
// 

[ assembly: AssemblyTitle( "IxtadorConversionFiles" )]
[ assembly: AssemblyDescription( "" )]
[ assembly: AssemblyConfiguration( "" )]
[ assembly: AssemblyCompany( "Example Software Ltd." )]
[ assembly: AssemblyProduct( "IxtadorConversionFiles" )]
[ assembly: AssemblyCopyright("Copyright © Example Software Ltd., 2021" )]
[ assembly: AssemblyTrademark( "IxtadorGsBaseFrameWork" )]                        
[ assembly: AssemblyCulture( "" )]		

#endregion

#region Assembly Version Information

// 
// This assembly's version information consists of four pieces :
// 
//      1. Major         : Usually incremented when significant enhancements are made
//                         or when backward-incompatibility is introduced.
// 
//      2. Minor         : Incremented when some enhancement/some bugs were fixed. 
// 
//      3. Patch         : Always incremented when a maintenance version with bug
//                         fixes is released.
//      4. Build Number  : Incremented when intended.
// 
//----------------------------------
[assembly: AssemblyVersion("3.5.2.1")]
[assembly: AssemblyInfo("3.5.2.1")]

#endregion
