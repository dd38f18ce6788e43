namespace Newtonsoft.Json.Converters
{
	#if !(DOTNET || PORTABLE || PORTABLE40 || XBOX360 || NET20)
	internal interface IXmlElement : IXmlNode
	{
		void SetAttributeNode(IXmlNode attribute);
		string GetPrefixOfNamespace(string namespaceURI);
	}
	#endif
}
