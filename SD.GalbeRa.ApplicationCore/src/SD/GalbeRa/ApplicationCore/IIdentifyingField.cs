namespace SD.GalbeRa.ApplicationCore
{
	/// <summary>
	/// Interface for fields which can be part of the identifying fields (the primary key) of an element.
	/// </summary>
	public interface IIdentifyingField : IFieldElementCore
	{
	}
}
