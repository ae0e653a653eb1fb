/*
 * Decides which kinds of schema elements a refresh must fetch again. It checks whether any entity,
 * typed view or stored procedure call in the project targets a catalog whose lowercased name is a
 * key in catalogsInRefresh. Each kind found sets its flag in the returned SchemaFetchFlags, and
 * None is returned when nothing matches.
 */
using System;
using System.Collections;
using System.Globalization;
using BRINENOR.GalbeRa.DBDriverCore;
using BRINENOR.GalbeRa.ApplicationCore.Entities;
using BRINENOR.GalbeRa.ApplicationCore.TypedViews;
using BRINENOR.GalbeRa.ApplicationCore.StoredProcedures;

namespace BRINENOR.GalbeRa.ApplicationCore
{
	/// <summary>
	/// Contains helper code.
	/// </summary>
	public partial class GeneralUtils
	{
		/// <summary>
		/// Determines the refresh fetch flags based on what is currently loaded in the project.
		/// </summary>
		/// <param name="currentProject">The current project.</param>
		/// <param name="catalogsInRefresh">The catalogs in refresh.</param>
		/// <returns>a SchemaFetchFlags value</returns>
		public static SchemaFetchFlags DetermineRefreshFetchFlags(Project currentProject, Hashtable catalogsInRefresh)
		{
			SchemaFetchFlags toReturn = SchemaFetchFlags.None;
			bool fetchEntities = false;
			bool fetchViews = false;
			// This loop has no early exit, since one pass must detect both table-mapped and
			// view-mapped entities.
			foreach(EntityDefinition entityToCheck in currentProject.Entities)
			{
				// Keys are compared with the invariant-lowercased catalog name, so the caller must
				// store lowercase keys; a key "Northwind" would never match.
				if(catalogsInRefresh.ContainsKey(entityToCheck.Target.ContainingSchema.ParentCatalog.CatalogName.ToLower(CultureInfo.InvariantCulture)))
				{
					// refresh it
					switch(entityToCheck.Target.ElementType)
					{
						case EntityMapTargetElementType.Table:
							fetchEntities = true;
							break;
						case EntityMapTargetElementType.View:
							// An entity mapped on a view sets the View flag, so views are fetched
							// even when the project has no typed views.
							fetchViews = true;
							break;
					}
				}
			}
			if(fetchEntities)
			{
				toReturn |= SchemaFetchFlags.Table;
			}
				
			// check typedviews
			foreach(TypedViewDefinition typedViewToCheck in currentProject.TypedViews)
			{
				if(catalogsInRefresh.ContainsKey(typedViewToCheck.TargetView.ContainingSchema.ParentCatalog.CatalogName.ToLower(CultureInfo.InvariantCulture)))
				{
					fetchViews = true;
					// One matching typed view is enough to set the flag; the rest need no check.
					break;
				}
			}
			if(fetchViews)
			{
				toReturn |= SchemaFetchFlags.View;
			}

			// check SPs
			bool fetchStoredProcedures = false;
			// action SPs
			foreach(SPCallDefinition definitionToCheck in currentProject.ActionSPCalls)
			{
				if(catalogsInRefresh.ContainsKey(definitionToCheck.TargetStoredProcedure.ContainingSchema.ParentCatalog.CatalogName.ToLower(CultureInfo.InvariantCulture)))
				{
					fetchStoredProcedures = true;
					break;
				}
			}
			// Retrieval calls are scanned only when no action call matched, since both share the
			// single StoredProcedure flag.
			if(!fetchStoredProcedures)
			{
				// retrieval SPs
				foreach(SPCallDefinition definitionToCheck in currentProject.RetrievalSPCalls)
				{
					if(catalogsInRefresh.ContainsKey(definitionToCheck.TargetStoredProcedure.ContainingSchema.ParentCatalog.CatalogName.ToLower(CultureInfo.InvariantCulture)))
					{
						fetchStoredProcedures = true;
						break;
					}
				}
			}
			if(fetchStoredProcedures)
			{
				toReturn |= SchemaFetchFlags.StoredProcedure;
			}

			return toReturn;
		}
	}
}
