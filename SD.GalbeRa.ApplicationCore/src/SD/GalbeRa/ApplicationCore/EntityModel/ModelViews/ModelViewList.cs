using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.Core;
using SD.GalbeRa.Core.Xml;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;
using BRINENOR.Tools.BCLExtensions.SystemRelated;

namespace SD.GalbeRa.ApplicationCore.EntityModel.ModelViews
{
	/// <summary>
	/// Collection class for ModelView objects. Doesn't allow duplicates. 
	/// </summary>
	public class ModelViewList : CommandifiedList<ModelView>, ISerializableToXml
	{
		#region Class Member Declarations
		/// <summary>
		/// Set only while DeserializeFromReader runs, so change events raised by views during
		/// loading are not relayed through ModelViewChanged.
		/// </summary>
		private bool _deserializing;
		#endregion

		/// <summary>
		/// Raised when the model view list or a model view itself changes
		/// </summary>
		public event EventHandler<ElementChangedEventArgs<ModelViewChangeType, ModelView>> ModelViewChanged;

		/// <summary>
		/// Adding a view that is already in the list is skipped silently rather than throwing,
		/// which is what keeps the list free of duplicates.
		/// </summary>
		public ModelViewList() : base(skipDuplicatesAdd: true)
		{
		}


		/// <summary>
		/// Serializes the contents of this model view list to the serializer specified.
		/// </summary>
		/// <param name="serializer">the serializer to use</param>
		public void SerializeToWriter(ISerializer serializer)
		{
			serializer.Writer.WriteStartElement("ModelViews");
			// Views are written sorted by name, so the saved XML keeps the same order whatever
			// order the views were added in.
			foreach(ModelView currentModelView in this.OrderBy(v => v.Name, ApplicationUtils.GetNameOrderingComparer()))
			{
				currentModelView.SerializeToWriter(serializer);
			}
			serializer.Writer.WriteEndElement();
		}


		/// <summary>
		/// Deserializes the XML passed in into model views of this list. If xml couldn't be deserialized an exception is thrown.
		/// </summary>
		/// <param name="reader">reader where the xml is stored in.</param>
		/// <param name="containingProject">the project which has to contain the deserialized model view</param>
		public void DeserializeFromReader(XmlReader reader, Project containingProject)
		{
			try
			{
				_deserializing = true;
				// Events stay suppressed during the whole load, and the finally block resets both
				// flags so a failed load doesn't leave the list muted.
				this.SuppressEvents = true;
				reader.PrepareReaderForFirstRead();

				using(var nestedReader = reader.GetSubtreeReader())
				{
					while(nestedReader.ReadNext())
					{
						// The name is left empty here and is expected to come from the XML read
						// into the view on the next line.
						var currentModelView = new ModelView(containingProject, String.Empty);
						currentModelView.DeserializeFromReader(nestedReader, containingProject);
						// Validators are created after deserializing so they work on the loaded
						// state, and before Add so the view is complete when the add handlers run.
						currentModelView.CreateValidators(containingProject);
						this.Add(currentModelView);
					}
				}
			}
			finally
			{
				this.SuppressEvents = false;
				_deserializing = false;
			}
		}


		/// <summary>
		/// Saves the layout information for all views in this collection into the file specified. Views which don't have any overriding
		/// layout settings (as no graphs are manipulated) are skipped.
		/// </summary>
		/// <param name="layoutFilename">Filename to write the layout information to.</param>
		/// <param name="encodingToUse">The encodingType to use.</param>
		internal void SaveLayoutInformation(string layoutFilename, EncodingType encodingToUse)
		{
			// Serialize the model views with the layout information only.
			XmlWriter toReturn = null;
			try
			{
				toReturn = XmlUtils.CreateXmlWriter(layoutFilename, CoreUtils.EncodingTypeToTextEncoding(encodingToUse));
				toReturn.WriteStartElement("LayoutInfo");
				// The ModelViews element is written only when at least one view has layout to
				// keep; otherwise the file holds just an empty LayoutInfo element.
				if(this.Any(mv => !mv.PerformFullInitialLayoutIfDisplayed))
				{
					toReturn.WriteStartElement("ModelViews");
					foreach(var currentModelView in this.Where(mv => !mv.PerformFullInitialLayoutIfDisplayed))
					{
						currentModelView.SaveLayoutInformation(toReturn);
					}
					toReturn.WriteEndElement();
				}
				toReturn.WriteEndElement();
			}
			catch(Exception ex)
			{
				// A failed layout save is reported as a message and not rethrown, so saving the
				// project itself isn't stopped by it.
				MessageReporting.MessageManagerSingleton.GetInstance().DispatchMessage(
					new MessageReporting.NormalMessage(
						MessageSourceConstants.ProjectIO,
						"Project layout information could not be saved to file '{0}' due to the following error: '{1}'", layoutFilename, ex.Message));
			}
			finally
			{
				// The writer is closed even after a failure, so the file handle is released and
				// whatever was written so far is flushed.
				if(toReturn != null)
				{
					toReturn.Close();
					toReturn.Dispose();
				}
			}
		}



		/// <summary>
		/// Deserializes the XML passed in the reader into the modelviews contained in this model view list. 
		/// </summary>
		/// <param name="reader">reader where the xml is stored in.</param>
		/// <param name="containingProject">the project which has to contain the deserialized model view</param>
		internal void DeserializeLayoutFile(XmlReader reader, Project containingProject)
		{
			// base reader is placed on the root node.
			reader.PrepareReaderForFirstRead();
			using(var nestedReader = reader.GetSubtreeReader())
			{
				while(nestedReader.ReadNext())
				{
					// Only ModelViews elements are read; any other element under the root is
					// passed over.
					switch(nestedReader.LocalName)
					{
						case "ModelViews":
							DeserializeLayoutInformation(nestedReader, containingProject);
							break;
					}
				}
			}
		}


		/// <summary>
		/// Creates a new ModelView instance with the name specified and also creates the validators of the model view and adds it to the collection of modelviews.
		/// </summary>
		/// <param name="containingProject">The project which will contain the model view.</param>
		/// <param name="name">The name of the model view.</param>
		/// <returns>the new model view</returns>
		internal ModelView CreateNewModelView(Project containingProject, string name)
		{
			var toReturn = new ModelView(containingProject, name);
			toReturn.CreateValidators(containingProject);
			this.Add(toReturn);
			return toReturn;
		}


		/// <summary>
		/// Removes the set of entitydefinitions specified from the modelview specified by name.
		/// </summary>
		/// <param name="modelViewName">Name of the model view.</param>
		/// <param name="entities">The entities.</param>
		internal void RemoveEntitiesFromModelView(string modelViewName, IEnumerable<EntityDefinition> entities)
		{
			// Matching uses the exact name; when no view has that name the call does nothing.
			var target = this.FirstOrDefault(v => v.Name == modelViewName);
			if(target == null)
			{
				return;
			}
			
			target.RemoveEntities(entities);
		}


		/// <summary>
		/// Called when [adding item]. Catches the event from the model view
		/// </summary>
		/// <param name="item">The item.</param>
		protected override void OnAddingItem(ModelView item)
		{
			// The handler is hooked before the base add, so change events from the view are
			// relayed from the moment it is in the list.
			item.ModelViewChanged += modelView_ModelViewChanged;
			item.BindEventHandlers();
			base.OnAddingItem(item);
		}


		protected override void OnClearing()
		{
			// Every view is unhooked before the list is emptied, so cleared views no longer raise
			// events through this list.
			foreach(var mv in this)
			{
				mv.ModelViewChanged -= modelView_ModelViewChanged;
				mv.UnbindEventHandlers();
			}
			base.OnClearing();
		}
		


		/// <summary>
		/// Called when [removing item]. Uncatches the event from the model
		/// </summary>
		/// <param name="item">The item.</param>
		protected override void OnRemovingItemComplete(ModelView item)
		{
			// This override calls OnRemovingItemComplete on the base and then unhooks the item.
			base.OnRemovingItemComplete(item);
			item.ModelViewChanged -= modelView_ModelViewChanged;
			item.UnbindEventHandlers();
		}


		/// <summary>
		/// Deserializes the layoutFile synced in the reader specified.
		/// </summary>
		/// <param name="reader">xml reader present, prepared</param>
		/// <param name="containingProject">Project instance this list belongs to</param>
		private void DeserializeLayoutInformation(XmlReader reader, Project containingProject)
		{
			// create a dictionary of current model views
			var modelViews = this.ToDictionary(mv => mv.Name);

			// create a dictionary of current entity definitions
			var entityDefinitions = containingProject.EntityModel.Vertices.ToDictionary(e=>e.FullNameForXml);

			using(var nestedReader = reader.GetSubtreeReader())
			{
				while(nestedReader.ReadNext())
				{
					// look up the model view in the dictionary, if it's not found create a dummy model view.
					var modelViewName = reader.GetAttribute("Name");
					// A layout entry for a view that no longer exists is read into a throwaway
					// view, so the reader still moves past it and its data is dropped.
					var mv = modelViews.GetValue(modelViewName) ?? (new ModelView(containingProject, "dummy"));
					mv.DeserializeLayoutInformation(nestedReader, entityDefinitions);
				}
			}
		}


		private void modelView_ModelViewChanged(object sender, ElementChangedEventArgs<ModelViewChangeType, ModelView> e)
		{
			// Events raised while deserializing are swallowed, so listeners don't react to a
			// half-loaded list.
			if(!_deserializing)
			{
				ModelViewChanged.RaiseEvent(sender, e);
			}
		}

		/// <summary>
		/// Save the project layout information to a project layout file for modelviews in this collection. If the collection holds no ModelViews which need
		/// a (new) layout file, any existing layout file is removed. 
		/// </summary>
		public void SaveProjectLayoutFile(string projectFilename, SD.GalbeRa.Core.EncodingType encodingToUse)
		{
			// The layout file sits next to the project file, e.g. "Model.galberaj" gives
			// "Model.galberaj.layout".
			var layoutFilename = projectFilename + ".layout";

			// check if there's model views with overriding layout information. If not, we don't have to save it at all and therefore, remove any existing layout
			// file.
			if(this.Any(mv => !mv.PerformFullInitialLayoutIfDisplayed))
			{
				// save
				SaveLayoutInformation(layoutFilename, encodingToUse);
			}
			else
			{
				// if the file exists, remove it.
				if(File.Exists(layoutFilename))
				{
					// If deletion fails the old layout file stays behind; it is reported and not
					// thrown.
					try
					{
						File.Delete(layoutFilename);
						MessageReporting.MessageManagerSingleton.GetInstance().DispatchMessage(
							new MessageReporting.NormalMessage(
								MessageSourceConstants.ProjectIO,
								"Project layout file '{0}' was successfully removed because there's no layout information (anymore) in the project", layoutFilename));
					}
					catch(Exception ex)
					{
						// no matter, will just be inconvenient and superfluous (unused) if it isn't removed, but we do report it.
						MessageReporting.MessageManagerSingleton.GetInstance().DispatchMessage(
							new MessageReporting.NormalMessage(
								MessageSourceConstants.ProjectIO,
								"Project layout file '{0}' could not be removed, even though there's no layout information (anymore) in the project, due to the following error: '{1}'", layoutFilename, ex.Message));
					}
				}
			}
		}


		/// <summary>
		/// Checks if there's a project layout file for the project specified. If present, it's deserialized into the collection of modelviews.
		/// </summary>
		/// <param name="projectFilename">name of the project</param>
		/// <param name="containingProject">the project with the modelviews</param>
		internal void LoadProjectLayoutFile(string projectFilename, Project containingProject)
		{
			// Must match the name used by SaveProjectLayoutFile, or saved layouts won't be found.
			var layoutFilename = projectFilename + ".layout";
			XmlReader reader = null;
			// Read errors are not caught here and reach the caller; the finally only makes sure
			// the reader is closed.
			try
			{
				// check if the file exists, if not, that's fine.
				if(File.Exists(layoutFilename))
				{
					reader = XmlUtils.CreateXmlReader(layoutFilename);
					this.DeserializeLayoutFile(reader, containingProject);
				}
			}
			finally
			{
				if(reader != null)
				{
					reader.Close();
				}
			}
		}
	}
}
