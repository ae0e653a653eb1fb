using System.Linq;

namespace SD.GalbeRa.ApplicationCore
{
	/// <summary>
	/// Helptypes for Assistance generic states 
	/// </summary>
	public enum ContextSensitiveState
	{
		/// <summary>
		/// Undefined state, result of a '.Clear'
		/// </summary>
		Undefined,
		/// <summary>
		/// Designer window is empty, no project file loaded.
		/// </summary>
		EmptyDesigner,
		/// <summary>
		/// Project file is created
		/// </summary>
		ProjectCreated,
		/// <summary>
		/// Project file is loaded from disk
		/// </summary>
		ProjectLoaded,
		/// <summary>
		/// Data for the relational model is retrieved and converted into the relational model tree(s)
		/// </summary>
		RelationalModelDataRetrieved,
		/// <summary>
		/// The relational model is synced according to the settings in the project.
		/// </summary>
		RelationalModelDataSynced,
		/// <summary>
		/// The element container
		/// </summary>
		RelationalModelDataContainerCreated,
		/// <summary>
		/// The project elements have been reverse engineered from the relational model.
		/// </summary>
		ProjectElementsReverseEngineered,
		/// <summary>
		/// The project has been successfully validated and can be used for code generation
		/// </summary>
		ProjectSuccessfullyValidated,
		/// <summary>
		/// An entity was just created and added to the project, but before any relational model and mapping data was applied.
		/// </summary>
		EntityCreated,
		/// <summary>
		/// Some named data changed in the project's imported data, e.g. name singular-> plural conversion, property rename and the like.
		/// </summary>
		MetaDataChanged,
		/// <summary>
		/// Placed in the middle, so the members after it keep numbers one higher than without it;
		/// stored numbers depend on this order.
		/// </summary>
		CodeGenerated,
        /// <summary>
        /// A document (derived model) is added to the derived model
        /// </summary>
	    DerivedModelCreated,
        /// <summary>
        /// A derived element is created automatically (for example when an entity is updated, its derived element representation is created)
        /// </summary>
        DerivedElementCreated,
		/// <summary>
		/// The custom properties have to be verified
		/// </summary>
		VerifyCustomProperties = 14
    }
}
