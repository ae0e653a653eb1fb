using System;
using System.Collections.Generic;
using SD.GalbeRa.ApplicationCore.ProjectClasses;

namespace SD.GalbeRa.Gui.Classes
{
	/// <summary>
	/// Class which wraps a ProjectCloneController into an easier to use interface for the GUI.
	/// </summary>
	public class ProjectCloner
	{
		#region Class Member Declarations
		private ProjectCloneController _cloneController;
		#endregion


		#region Class Constructor
		/// <summary>
		/// CTor
		/// </summary>
		internal ProjectCloner()
		{
			_cloneController = new ProjectCloneController();
		}
		#endregion
		
		
		#region Class Property Declarations
		/// <summary>
		/// Gets the active clone.
		/// </summary>
		/// <value>The active clone.</value>
		public ProjectClone ActiveClone
		{
			get { return _cloneController.ActiveClone; }
		}
		#endregion


		#region Class Methods
		/// <summary>
		/// Must be called when a project is loaded
		/// </summary>
		public void ProjectWasOpened()
		{
			// Requires a loaded project; CurrentProject is used without a null check.
			_cloneController.ProjectLoaded(GuiStateSingleton.GetInstance().CurrentProject.Properties.ProjectLocationPathFilename);
		}


		/// <summary>
		/// Must be called when a project is closed
		/// </summary>
		public void ProjectClosing()
		{
			_cloneController.ProjectClosing(GuiStateSingleton.GetInstance().CurrentProject.Properties.ProjectLocationPathFilename);
		}


		/// <summary>
		/// Must be called when a project is saved
		/// </summary>
		/// <param name="usingSaveAs">true if using 'Save As...'</param>
		public void ProjectWasSaved(bool usingSaveAs)
		{
			if(usingSaveAs)
			{
				// Save As passes no path, unlike a normal save.
				_cloneController.ProjectSavedAs();
			}
			else
			{
				_cloneController.ProjectSaved(GuiStateSingleton.GetInstance().CurrentProject.Properties.ProjectLocationPathFilename);
			}
		}

		
		/// <summary>
		/// Creates a new clone. The in-memory loaded project is serialized first. The new clone will have the
		/// clone specified as parent. If that parent is null, the root will be the parent.
		/// </summary>
		/// <param name="parent">The parent.</param>
		/// <param name="cloneName">Name of the clone.</param>
		/// <param name="cloneDescription">Description of the clone.</param>
		/// <param name="activateNewClone">if set to true it will make the new clone the new active clone</param>
		/// <returns>newly created clone or null if something went wrong, like there was no loaded project</returns>
		public ProjectClone CreateClone(ProjectClone parent, string cloneName, string cloneDescription, bool activateNewClone)
		{
			// first serialize the in-memory project
			string projectPathFilename = SaveCurrentlyLoadedProject();
			if(string.IsNullOrEmpty(projectPathFilename))
			{
				// No project is loaded, so no clone is created.
				return null;
			}
			ProjectClone cloneToCreate = _cloneController.CreateClone(projectPathFilename, parent, cloneName, cloneDescription);
			if(activateNewClone)
			{
				// if the clone controller's active clone is the parent passed to us, the new clone is made active directly
				// using MakeCloneActive, otherwise it's activated the normal way.
				if(_cloneController.ActiveClone == parent)
				{
					// The project was just saved above, so it is not saved again and reopened as
					// ActivateClone would do.
					_cloneController.MakeCloneActive(projectPathFilename, cloneToCreate);
				}
				else
				{
					// ActivateClone saves the project once more and then reopens it.
					ActivateClone(cloneToCreate);
				}
			}
			return cloneToCreate;
		}
		

		/// <summary>
		/// Activates the specified clone
		/// </summary>
		/// <param name="toActivate">The project clone to activate.</param>
		public void ActivateClone(ProjectClone toActivate)
		{
			if(toActivate==null)
			{
				return;
			}

			// first serialize the in-memory project
			string projectPathFilename = SaveCurrentlyLoadedProject();
			if(string.IsNullOrEmpty(projectPathFilename))
			{
				return;
			}
			_cloneController.ActivateClone(projectPathFilename, toActivate);

			// now load the project and clones again
			GuiStateSingleton.GetInstance().GuiController.PerformOpenProjectAction(projectPathFilename);
		}


		/// <summary>
		/// Deletes the clone. If deleteChildren is set to true, all children will be deleted as well.
		/// </summary>
		/// <param name="toDelete">To delete.</param>
		/// <param name="deleteChildren">if set to true [delete children].</param>
		/// <returns>true if deletions were successful</returns>
		/// <remarks>The clone with id 1 (the root) can't be deleted</remarks>
		public bool DeleteClone(ProjectClone toDelete, bool deleteChildren)
		{
			Project loadedProject = GuiStateSingleton.GetInstance().CurrentProject;
			// Id 1 is the root and can't be deleted. Lower ids are rejected too.
			if((loadedProject == null) || (toDelete == null) || (toDelete.Id <= 1))
			{
				return false;
			}
			// if the clone which has to be removed is the active clone, or one of its children is active,
			// we can't remove it, so we have to activate its parent.
			if(_cloneController.CheckIfPathContainsActive(toDelete, deleteChildren))
			{
				ProjectClone toActivate = _cloneController.GetClone(toDelete.ParentId);
				if(toActivate == null)
				{
					// No parent was found, so nothing is deleted.
					return false;
				}
				ActivateClone(toActivate);
			}
			bool toReturn = _cloneController.DeleteClone(loadedProject.Properties.ProjectLocationPathFilename, 
														   toDelete.Id, deleteChildren);
			// A count of one means only the root remains.
			if(_cloneController.KnownClones.Count <= 1)
			{
				// there are no more clones beside the root clone, we can safely delete all new clone files we've created (if any)
				DeleteAllClones(false);
			}
			return toReturn;
		}
		
		
		/// <summary>
		/// Deletes all the clones as in clone files.
		/// </summary>
		/// <param name="keepActiveClone">if set to true, the activeClone is left active after the operatin completes, otherwise
		/// the file root will be activated.</param>
		public void DeleteAllClones(bool keepActiveClone)
		{
			Project loadedProject = GuiStateSingleton.GetInstance().CurrentProject;
			if(loadedProject == null)
			{
				return;
			}

			// First activate the clone root. 
			if(!keepActiveClone)
			{
				// Activates the root (id 1) before its files are removed. ActivateClone does
				// nothing if GetClone returns null.
				ActivateClone(_cloneController.GetClone(1));
			}
			_cloneController.DeleteAllCloneFiles(loadedProject.Properties.ProjectLocationPathFilename);
			// Clears the controller's in-memory clone state after the files are gone.
			_cloneController.Reset();
		}
		

		/// <summary>
		/// Gets the clone with the specified ID
		/// </summary>
		/// <param name="id">The id of the clone to fetch</param>
		/// <returns></returns>
		public ProjectClone GetClone(int id)
		{
			return _cloneController.GetClone(id);
		}
		

		/// <summary>
		/// Gets a list of all known clones.
		/// </summary>
		/// <returns></returns>
		public IList<ProjectClone> GetAllClones()
		{
			return _cloneController.KnownClones;
		}


		/// <summary>
		/// Persists the current clone state which is in memory to the clone state file.
		/// </summary>
		public void PersistCloneState()
		{
			Project loadedProject = GuiStateSingleton.GetInstance().CurrentProject;
			if(loadedProject == null)
			{
				return;
			}
			_cloneController.PersistClonesToFile(loadedProject.Properties.ProjectLocationPathFilename);
		}


		/// <summary>
		/// Saves the currently loaded project with normal save. All other Save Types are excluded.
		/// </summary>
		/// <returns>The path and filename of the saved project or null if no project is loaded.
		/// </returns>
		private static string SaveCurrentlyLoadedProject()
		{
			Project loadedProject = GuiStateSingleton.GetInstance().CurrentProject;
			if(loadedProject==null)
			{
				return null;
			}
			// The path is read before the save call, and that value is what gets returned.
			string projectPathFilename = loadedProject.Properties.ProjectLocationPathFilename;
			GuiStateSingleton.GetInstance().GuiController.PerformSaveProjectAction(false, false, ProjectSaveType.NormalSave);
			return projectPathFilename;
		}
		#endregion
	}
}
