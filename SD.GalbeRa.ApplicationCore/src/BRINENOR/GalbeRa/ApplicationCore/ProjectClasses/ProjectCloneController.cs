using System;
using System.Collections.Generic;
using System.Linq;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.Core;
using SD.GalbeRa.Core.Exceptions;
using SD.GalbeRa.Core.Xml;
using SD.GalbeRa.ApplicationCore.Exceptions;
using System.Xml;
using System.IO;
using SD.GalbeRa.ApplicationCore.MessageReporting;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.Algorithmia.UtilityClasses;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;

namespace SD.GalbeRa.ApplicationCore.ProjectClasses
{
	/// <summary>
	/// Takes care of the project clones. All actions related to the cloning support of the project is handled by this class.
	/// </summary>
	public class ProjectCloneController
	{
		#region Members

		/// <summary>
		/// The clone list and the active clone are only ever cleared together in Reset, so after
		/// Reset the active clone is never a leftover from another project.
		/// </summary>
		private List<ProjectClone> _clones;
		private ProjectClone _activeProjectClone;

		#endregion

		#region Construction

		/// <summary>
		/// Initializes a new instance of the <see cref="ProjectCloneController"/> class.
		/// </summary>
		public ProjectCloneController()
		{
			_clones = new List<ProjectClone>();
			_activeProjectClone = null;
		}

		#endregion

		#region Class Property Declarations

		/// <summary>
		/// Gets the active clone
		/// </summary>
		public ProjectClone ActiveClone
		{
			get { return _activeProjectClone; }
		}


		/// <summary>
		/// Gets the known clones.
		/// </summary>
		public IList<ProjectClone> KnownClones
		{
			get { return _clones.ToReadOnlyCollection(); }
		}

		#endregion



		#region Class Public Methods

		/// <summary>
		/// Invoked when a project is loaded.
		/// </summary>
		/// <param name="projectPathFilename">The project's path filename.</param>
		public void ProjectLoaded(string projectPathFilename)
		{
			// LoadClonesDataFromFile throws if the list is non-empty, so the previous project's
			// clones must be cleared first.
			Reset();
			LoadClonesDataFromFile(projectPathFilename);
		}


		/// <summary>
		/// Invoked when the project is closing
		/// </summary>
		/// <param name="projectPathFilename">The project's path filename.</param>
		public void ProjectClosing(string projectPathFilename)
		{
			// The working project files are copied into the active clone before the list is
			// written and everything is cleared; after Reset that data could no longer be tied to
			// a clone.
			PreserveActiveCloneData(projectPathFilename);
			PersistClonesToFile(projectPathFilename);
			Reset();
		}


		/// <summary>
		/// Invoked when the project is saved as, so existing clone information can be purged.
		/// </summary>
		public void ProjectSavedAs()
		{
			// throw all clone info away.
			Reset();
		}


		/// <summary>
		/// Invoked when the project is saved, so the project data of the active clone can be restored.
		/// </summary>
		/// <param name="projectPathFilename">The project's path filename.</param>
		public void ProjectSaved(string projectPathFilename)
		{
			// preserve the data in the active project clone and set this clone as edited
			if(_activeProjectClone == null)
			{
				return;
			}

			// Set before persisting so the new timestamp ends up in the clones file.
			_activeProjectClone.LastUpdatedDate = DateTime.Now;
			PreserveActiveCloneData(projectPathFilename);
			PersistClonesToFile(projectPathFilename);
		}


		/// <summary>
		/// Activates the specified clone and restores the project files on disk from the given clone. 
		/// </summary>
		/// <param name="projectPathFilename">The project's path filename.</param>
		/// <param name="toActivate">To activate.</param>
		public void ActivateClone(string projectPathFilename, ProjectClone toActivate)
		{
			ArgumentVerifier.CantBeNull(toActivate, "toActivate");
			// Reference equality: reactivating the current clone would delete the working project
			// files and copy back the stored fileset, losing edits made since the last preserve.
			if(_activeProjectClone == toActivate)
			{
				// already active clone, no need to do anything
				return;
			}

			// preserve the data in the active clone.
			PreserveActiveCloneData(projectPathFilename);

			// activate the clone
			_activeProjectClone = toActivate;

			// copy all data in the to activate clone to the project
			CopyProjectFilesFromCloneToActualProjectLocation(projectPathFilename, toActivate);
			// Written after the copy so the file records the new ActiveClone id.
			PersistClonesToFile(projectPathFilename);
		}


		/// <summary>
		/// Creates a new clone. The active clone will be preserved before the new clone is created.
		/// </summary>
		/// <param name="projectPathFilename">The project's path filename.</param>
		/// <param name="parent">The parent clone of the new clone</param>
		/// <param name="cloneName">Name of the clone.</param>
		/// <param name="cloneDescription">The clone description.</param>
		/// <returns>the new clone, which isn't activated yet.</returns>
		public ProjectClone CreateClone(string projectPathFilename, ProjectClone parent, string cloneName, string cloneDescription)
		{
			Project currentProject = CoreStateSingleton.GetInstance().CurrentProject;
			var parentToUse = parent;
			// Without a parent the first clone gets created: id 1 with parent 0 is the root, and
			// it becomes active so the current working files are preserved as its fileset below.
			if(parentToUse == null)
			{
				// no parentclone specified, use base clone and create it now.
				GetOrCreateCloneFolder(currentProject.Properties.ProjectLocationPathFilename);
				parentToUse = new ProjectClone(1, DateTime.Now, "Original project", string.Empty, 0);
				_clones.Add(parentToUse);
				_activeProjectClone = parentToUse;
			}

			// The parent's fileset is refreshed from the working files only when it is active; an
			// inactive parent's stored fileset is already its latest state.
			if(parentToUse == _activeProjectClone)
			{
				// preserve the data in the active clone.
				PreserveActiveCloneData(projectPathFilename);
			}

			// Ids are max + 1, so after clones 1, 2 and 5 the next is 6; ids of deleted clones are
			// reused only when they were the highest.
			var newClone = new ProjectClone(GetVersionNumberForNewClone(), DateTime.Now, cloneName, cloneDescription, parentToUse.Id);
			_clones.Add(newClone);

			// copy all data from parentClone to the new clone.
			CopyCloneToClone(currentProject, parentToUse, newClone);

			// store the clone lists to file.
			PersistClonesToFile(projectPathFilename);

			return newClone;
		}


		/// <summary>
		/// Deletes the clone specified by the given Id
		/// </summary>
		/// <param name="projectPathFilename">The project's path filename.</param>
		/// <param name="id">the id of the clone to delete.</param>
		/// <param name="deleteChildren">if true, the children of the clone with the given ID are deleted too, otherwise they're reparented to the clone's parent</param>
		/// <returns>true if the clone was deleted, otherwise false</returns>
		public bool DeleteClone(string projectPathFilename, int id, bool deleteChildren)
		{
			var cloneToDelete = GetClone(id);
			// Id 1 is the root and is never deleted, and an unknown id returns false without
			// touching the disk.
			if((cloneToDelete == null) || (cloneToDelete.Id <= 1))
			{
				// won't delete the root clone.
				return false;
			}
			
			// figure out what's the fallback clone for the clone being deleted. If there are children of the clone being removed, those will have to reparented 
			var cloneMap = _clones.ToMultiValueDictionary(c => c.ParentId);
			// With deleteChildren set this returns the whole subtree, not only the direct
			// children, so every descendant's fileset is removed.
			var directChildren = GetChildren(cloneToDelete, cloneMap, deleteChildren);
			if(deleteChildren)
			{
				// delete the fileset of each child, remove them from the list
				foreach(var childToDelete in directChildren)
				{
					DeleteCloneFromSystem(projectPathFilename, childToDelete);
				}
			}
			else
			{
				// reparent them to the parent of the clone to be deleted.
				var parentFallback = cloneToDelete.ParentId;
				foreach(var childClone in directChildren)
				{
					childClone.Reparent(parentFallback);
				}
			}

			// delete the clone from the system (files and list) as well.
			DeleteCloneFromSystem(projectPathFilename, cloneToDelete);
			// save the changes
			PersistClonesToFile(projectPathFilename);
			return true;
		}
		
		
		/// <summary>
		/// Deletes the clone from system, on disk and in the internal arrays.
		/// </summary>
		/// <param name="projectPathFilename">The project's path filename.</param>
		/// <param name="toDelete">To delete.</param>
		private void DeleteCloneFromSystem(string projectPathFilename, ProjectClone toDelete)
		{
			// delete the fileset from disk. This will also delete a fileset where the to-delete clone is the active clone,
			// since those changes are lost if the clone is deleted. This is a rare situation.
			var filenameToDeleteFrom = CreateCloneDestinationPathFilename(projectPathFilename, toDelete);
			// The active clone's fileset is deleted too, but _activeProjectClone is not changed
			// here.
			DeleteProjectFiles(filenameToDeleteFrom);
			// remove the clone from the list of clones.
			_clones.Remove(toDelete);
		}


		/// <summary>
		/// Deletes all clone files for the given project.
		/// </summary>
		/// <param name="projectLocationPathFilename">The project location path filename.</param>
		public void DeleteAllCloneFiles(string projectLocationPathFilename)
		{
			// Recursive delete of the whole clones folder; Directory.Delete throws if the folder
			// does not exist.
			Directory.Delete(this.GetClonesFolderPath(projectLocationPathFilename), true);
		}
		

		/// <summary>
		/// Gets the clone with the Id specified, or null if a clone with the given Id can't be found.
		/// </summary>
		/// <param name="id">The id of the clone to get.</param>
		/// <returns>the clone with the given id, or null if a clone with the given id isn't found</returns>
		public ProjectClone GetClone(int id)
		{
			return _clones.FirstOrDefault(c => c.Id == id);
		}
		

		/// <summary>
		/// Resets this instance.
		/// </summary>
		public void Reset()
		{
			_clones.Clear();
			_activeProjectClone = null;
		}
		
		#endregion

		#region Class Internal Methods

		/// <summary>
		/// Checks if the given clone is the same as the ActiveClone, or has the ActiveClone in its direct children sequence. The optional
		/// parameter checkChildren can be set to true to include the child tree to the check. 
		/// </summary>
		/// <param name="clone">The clone to check.</param>
		/// <param name="checkChildren">if true, the direct children tree is checked as well.</param>
		/// <returns>true if the ActiveClone can be found in this clone or child tree</returns>
		internal bool CheckIfPathContainsActive(ProjectClone clone, bool checkChildren)
		{
			if(clone == null)
			{
				return false;
			}
			bool active = (ActiveClone == clone);
			// The subtree walk is skipped when the clone itself is active.
			if(checkChildren && !active)
			{
				var parentIdToCloneMap = _clones.ToMultiValueDictionary(c => c.ParentId);
				// GetChildren is called without the recursive flag, so only direct children are
				// checked even though the parameter speaks of the child tree.
				active = GetChildren(clone, parentIdToCloneMap).Contains(ActiveClone);
			}
			return active;
		}


		/// <summary>
		/// Makes the clone active.
		/// </summary>
		/// <param name="projectPathFilename">The project's path filename.</param>
		/// <param name="newClone">The new clone.</param>
		internal void MakeCloneActive(string projectPathFilename, ProjectClone newClone)
		{
			_activeProjectClone = newClone;
			PersistClonesToFile(projectPathFilename);
		}


		/// <summary>
		/// Preserves the active clone data to the files associated with it.
		/// </summary>
		/// <param name="projectPathFilename">The project's path filename.</param>
		internal void PreserveActiveCloneData(string projectPathFilename)
		{
			if(_activeProjectClone == null)
			{
				// no active clone to preserve the data of.
				return;
			}
			// The working project path serves as both the location that decides the clone folder
			// and the source of the files.
			CopyProjectFilesFromSourceToClone(projectPathFilename, projectPathFilename, _activeProjectClone);
		}

	
		/// <summary>
		/// Persists the list of clone information to the clone data file on disk.
		/// </summary>
		/// <param name="projectPathFilename">The project's path filename.</param>
		internal void PersistClonesToFile(string projectPathFilename)
		{
			// Nothing is written while clones were never used, so no clones folder or file is
			// created for such a project; once the folder exists an empty list is still written so
			// earlier clone data is overwritten.
			if(!Directory.Exists(GetClonesFolderPath(projectPathFilename)) && ((_clones == null) || (_clones.Count <= 0)))
			{
				// nothing to do
				return;
			}
			XmlWriter writer = null;
			string clonesFileName = GetClonesPathFilename(projectPathFilename);
			try
			{
				writer = XmlUtils.CreateXmlWriter(clonesFileName, CoreUtils.EncodingTypeToTextEncoding(CoreStateSingleton.GetInstance().CurrentPreferences.EncodingToUse));
				writer.WriteStartElement("Clones");
				if(_activeProjectClone != null)
				{
					// Left out when no clone is active; loading then falls back to id 1.
					writer.WriteAttributeString("ActiveClone", _activeProjectClone.Id.ToString());
				}
				if(_clones.Count > 0)
				{
					foreach(var clone in _clones)
					{
						clone.SerializeToXml(writer);
					}
				}
				writer.WriteEndElement();
			}
			catch(Exception ex)
			{
				// A failed write is reported as a message and not rethrown, so the calling
				// operation still completes.
				MessageManagerSingleton.GetInstance().DispatchMessage(new NormalMessage(MessageSourceConstants.ProjectIO, 
																						"Project clones information could not be saved to file '{0}' due to the following error: '{1}'",
																						clonesFileName, ex.Message));
			}
			finally
			{
				if(writer != null)
				{
					writer.Close();
					writer.Dispose();
				}
			}
		}
		
		#endregion
		
		#region Class Private Methods
		
		private void CopyCloneToClone(Project currentProject, ProjectClone toCopyFrom, ProjectClone toCopyTo)
		{
			// The source is the parent clone's stored fileset, not the working project files.
			string sourcePathFilename = CreateCloneDestinationPathFilename(currentProject.Properties.ProjectLocationPathFilename, toCopyFrom);
			this.CopyProjectFilesFromSourceToClone(currentProject.Properties.ProjectLocationPathFilename, sourcePathFilename, toCopyTo);
		}
		
		
		private void CopyProjectFilesFromCloneToActualProjectLocation(string projectLocationPathFilename, ProjectClone toCopyFrom)
		{
			string sourcePathFilename = CreateCloneDestinationPathFilename(projectLocationPathFilename, toCopyFrom);
			// The working files are deleted first so a companion file the clone lacks does not
			// survive from the previous clone.
			this.DeleteProjectFiles(projectLocationPathFilename);
			CopyProjectFilesFromSourceToDestination(sourcePathFilename, projectLocationPathFilename);
		}
		
		
		private void DeleteProjectFiles(string projectPathFilename)
		{
			var typeImportsPathFilename = projectPathFilename + ".typeimports";
			var layoutPathFilename = projectPathFilename + ".layout";
			var overridesPathFilename = projectPathFilename + ".syncoverrides";
			if(File.Exists(projectPathFilename))
			{
				File.Delete(projectPathFilename);
			}
			if(File.Exists(typeImportsPathFilename))
			{
				File.Delete(typeImportsPathFilename);
			}
			if(File.Exists(layoutPathFilename))
			{
				File.Delete(layoutPathFilename);
			}
			if(File.Exists(overridesPathFilename))
			{
				File.Delete(overridesPathFilename);
			}
		}


		/// <summary>
		/// The map is keyed on ParentId; with getAllIndirectChildren the result is in depth-first
		/// order, each direct child's descendants following after all direct children.
		/// </summary>
		private List<ProjectClone> GetChildren(ProjectClone parent, MultiValueDictionary<int, ProjectClone> parentIdToCloneMap, bool getAllIndirectChildren = false)
		{
			// get the direct children first.
			var directChildren = parentIdToCloneMap.GetValues(parent.Id, true);
			var toReturn = new List<ProjectClone>();
			toReturn.AddRange(directChildren);
			if(getAllIndirectChildren)
			{
				foreach(var directChild in directChildren)
				{
					toReturn.AddRange(GetChildren(directChild, parentIdToCloneMap, getAllIndirectChildren));
				}
			}
			return toReturn;
		}
		

		private void CopyProjectFilesFromSourceToClone(string projectLocationPathFilename, string sourceProjectPathFilename, ProjectClone toCopyTo)
		{
			string destinationPathFilename = this.CreateCloneDestinationPathFilename(projectLocationPathFilename, toCopyTo);
			CopyProjectFilesFromSourceToDestination(sourceProjectPathFilename, destinationPathFilename);
		}

		
		private static void CopyProjectFilesFromSourceToDestination(string sourcePathFilename, string destinationPathFilename)
		{
			// A project is made of the main file plus three companion files sharing its name with
			// an extra extension; all four move together.
			CoreUtils.CopyFilesUsingFromToPairs(new List<Pair<string,string>>
				{
					new Pair<string, string>(sourcePathFilename, destinationPathFilename ?? ""),
					new Pair<string, string>(sourcePathFilename + ".layout", destinationPathFilename + ".layout"),
					new Pair<string, string>(sourcePathFilename + ".typeimports", destinationPathFilename + ".typeimports"),
					new Pair<string, string>(sourcePathFilename + ".syncoverrides", destinationPathFilename + ".syncoverrides")
				});
		}


		/// <summary>
		/// Creates the clone destination path filename for the given clone
		/// </summary>
		/// <param name="projectLocationPathFilename">The project location path filename.</param>
		/// <param name="clone">The clone.</param>
		/// <returns>the path filename for the given clone</returns>
		private string CreateCloneDestinationPathFilename(string projectLocationPathFilename, ProjectClone clone)
		{
			// Example: for C:\p\Model.galberaj and clone 3 this yields
			// C:\p\Model.clones\Model.pc3.galberaj; the clone folder is created if missing.
			return string.Format("{0}.pc{1}.galberaj", Path.Combine(GetOrCreateCloneFolder(projectLocationPathFilename), Path.GetFileNameWithoutExtension(projectLocationPathFilename)), clone.Id);
		}


		/// <summary>
		/// Gets the clone folder based on the project's path filename.
		/// </summary>
		/// <param name="projectLocationPathFilename">The project location path filename.</param>
		/// <returns>the path of the folder with clone files</returns>
		private string GetClonesFolderPath(string projectLocationPathFilename)
		{
			string rootFolder = Path.GetDirectoryName(projectLocationPathFilename) ?? string.Empty;
			// Example: C:\p\Model.galberaj maps to the folder C:\p\Model.clones.
			return string.Format("{0}.clones", Path.Combine(rootFolder, Path.GetFileNameWithoutExtension(projectLocationPathFilename) ?? string.Empty));
		}
		

		private int GetVersionNumberForNewClone()
		{
			// Max throws on an empty list; CreateClone always has at least the root in the list by
			// the time this is called.
			return _clones.Max(f => f.Id) + 1;
		}


		private string GetClonesPathFilename(string projectPathFilename)
		{
			// Example: C:\p\Model.galberaj maps to C:\p\Model.clones\Model.clones.
			return Path.Combine(GetClonesFolderPath(projectPathFilename), Path.GetFileNameWithoutExtension(projectPathFilename) + ".clones");
		}


		private string GetOrCreateCloneFolder(string projectLocationPathFilename)
		{
			var path = GetClonesFolderPath(projectLocationPathFilename);
			if(!Directory.Exists(path))
			{
				Directory.CreateDirectory(path);
			}
			return path;
		}
		

		private void LoadClonesDataFromFile(string projectPathFilename)
		{
			if(_clones.Count > 0)
			{
				throw new InvalidOperationException("Clones file load ordered on non-empty ProjectCloneController");
			}

			XmlReader reader = null;
			StreamReader sourceReader = null;
			var clonesFileName = GetClonesPathFilename(projectPathFilename);
			if(!File.Exists(clonesFileName))
			{
				return;
			}
			try
			{
				sourceReader = new StreamReader(clonesFileName, CoreUtils.EncodingTypeToTextEncoding(CoreStateSingleton.GetInstance().CurrentPreferences.EncodingToUse));
				reader = XmlUtils.CreateXmlReader(sourceReader);

				(reader as XmlReader).PrepareReaderForFirstRead();
				using(var subtreeReader = reader.GetSubtreeReader())
				{
					// A missing ActiveClone attribute defaults to 1, the root clone.
					var idActiveClone = subtreeReader.GetOptionalAttribute("ActiveClone", s => XmlConvert.ToInt32(s), 1);
					while(subtreeReader.ReadNext())
					{
						var clone = new ProjectClone();
						clone.DeserializeFromReader(subtreeReader);
						_clones.Add(clone);
					}
					if(_clones.Count > 0)
					{
						// identify active clone using the ID
						this._activeProjectClone = _clones.FirstOrDefault(c => c.Id == idActiveClone) ?? _clones[0];
					}
				}
			}
			catch(XmlReadException xmlReadException)
			{
				// Both catch blocks adjust the exception using the source reader and then rethrow
				// it unchanged to the caller.
				XmlUtils.FixUpXmlExceptionFromSource(xmlReadException, sourceReader);
				throw;
			}
			catch(XmlException ex)
			{
				XmlUtils.FixUpXmlExceptionFromSource(ex, sourceReader);
				throw;
			}
			finally
			{
				if(sourceReader != null)
				{
					sourceReader.Close();
					sourceReader.Dispose();
				}
				if(reader != null)
				{
					reader.Close();
					reader.Dispose();
				}
			}

			// check for validly loaded clone data. If it's invalid, reset this instance, and throw an exception
			if(_clones.Count <= 0)
			{
				// was empty data anyway, all good.
				return;
			}
			// The root with id 1 must be present; without it the whole list is rejected instead of
			// being partly loaded.
			var rootClone = this._clones.FirstOrDefault(c => c.Id == 1);
			if(rootClone == null)
			{
				Reset();
				throw new InvalidCloneDataException("The .clones file contains no definition for the root clone (with id 1). All clone data has been rejected.");
			}
			var cloneIds = new HashSet<int>(_clones.Select(c => c.Id));
			// ParentId 0 marks the root; any other parent id must exist among the loaded clones,
			// otherwise the tree would have dangling branches.
			if(_clones.Any(c => (c.ParentId > 0) && !cloneIds.Contains(c.ParentId)))
			{
				Reset();
				throw new InvalidCloneDataException("The .clones file contains a tree of clones where one or more refer to a parent node which isn't in the set of nodes. All clone data has been rejected.");
			}
		}


		#endregion
	}
}
