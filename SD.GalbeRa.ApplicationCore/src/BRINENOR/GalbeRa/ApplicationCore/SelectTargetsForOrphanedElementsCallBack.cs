using System;
using System.Collections;
using BRINENOR.GalbeRa.DBDriverCore;

namespace BRINENOR.GalbeRa.ApplicationCore
{
	/// <summary>
	/// Delegate for callback to select equal targets for elements which point to a target in the
	/// current catalog, but which target doesn't seem to exist anymore in the reloaded catalog.
	/// </summary>
	public delegate void SelectTargetsForOrphanedElementsCallBack(ref Hashtable unmappedElements, ProjectElementType typeContainedInKeys, IDBCatalog newCatalog);
}
