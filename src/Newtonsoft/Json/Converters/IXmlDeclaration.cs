using System;
using System.Text;

namespace Newtonsoft.Json.Converters
{
	#if !(DOTNET || PORTABLE || PORTABLE40 || XBOX360 || NET20)
	internal interface IXmlDeclaration : IXmlNode
	{
		string Version { get; }
		string Encoding { get; set; }
		string Standalone { get; set; }
	}
	#endif
}
