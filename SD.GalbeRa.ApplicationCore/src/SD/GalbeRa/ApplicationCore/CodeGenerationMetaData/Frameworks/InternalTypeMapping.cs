/*
 * Holds an immutable pairing of a System.Type with an external type name, both fixed once by the
 * constructor.
 */
namespace SD.GalbeRa.ApplicationCore.CodeGenerationMetaData.Frameworks
{
	public class InternalTypeMapping
	{
		public InternalTypeMapping(System.Type internalType, string externalTypeName)
		{
			InternalType = internalType;
			ExternalTypeName = externalTypeName;
		}
		public System.Type InternalType { get; }
		public string ExternalTypeName { get; }
	}
}
