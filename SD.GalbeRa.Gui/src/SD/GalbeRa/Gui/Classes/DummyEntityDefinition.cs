using System;
using SD.GalbeRa.ApplicationCore.EntityModel;

namespace SD.GalbeRa.Gui.Classes
{
	/// <summary>
	/// Dummy class derived from EntityDefinition which is used to view entities from namespaces in the explorer. It is necessary to add them
	/// to the explorer with unique strings.
	/// </summary>
	internal class DummyEntityDefinition : EntityDefinition
	{
		#region Constructors
		/// <summary>
		/// To instantiate the class
		/// </summary>
		/// <param name="name">The name of the entity</param>
		internal DummyEntityDefinition(string name) : base(String.Empty, name, GetModelGraph())
		{
		}
		#endregion



		/// <summary>
		/// Returns null when no project is loaded, so a dummy entity can exist without a model
		/// graph.
		/// </summary>
		private static EntityModelGraph GetModelGraph()
		{
			if(GuiStateSingleton.GetInstance() == null)
			{
				return null;
			}
			var project = GuiStateSingleton.GetInstance().CurrentProject;
			if(project == null)
			{
				return null;
			}
			return project.EntityModel;
		}
	}
}
