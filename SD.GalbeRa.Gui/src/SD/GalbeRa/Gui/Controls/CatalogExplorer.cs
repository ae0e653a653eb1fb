/*
 * Declares, inside the CatalogExplorer control, a private enum of icon positions for catalog and
 * schema elements and a private holder of flags saying which kinds of elements a scan found.
 */
using System.Windows.Forms;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.Interfaces;
using SD.GalbeRa.DBDriverCore;

namespace SD.GalbeRa.Gui.Controls
{
	public partial class CatalogExplorer : XtraUserControl
	{
		#region Private Id

		/// <summary>
		/// Members take consecutive implicit values from 0, so inserting or reordering one shifts
		/// every later value and makes the range comments wrong; MetaDataRootIconOpen is 39 because
		/// 39 members come before it.
		/// </summary>
		private enum IconIndex
		{
			// 0..12
			MetaDataRootIcon = 0,
			CatalogsIcon,
			CatalogIcon,
			SchemasIcon,
			SchemaIcon,
			SequencesIcon,
			SequenceIcon,
			TablesIcon,
			TableIcon,
			ViewsIcon,
			ViewIcon,
			StoredProceduresIcon,
			StoredProcedureIcon,
			// 13..24
			FieldsIcon,
			FieldIcon,
			PkFieldIcon,
			ParametersIcon,
			InputParameterIcon,
			OutputParameterIcon,
			InputOutputParameterIcon,
			ForeignKeysIcon,
			ForeignKeyIcon,
			FkFieldPairIcon,
			UniqueConstraintsIcon,
			UniqueConstraintIcon ,
			// 25..34
			DeletedSequenceIcon,
			DeletedTableIcon,
			DeletedFieldIcon,
			DeletedPkFieldIcon,
			DeletedForeignKeyIcon,
			DeletedFkFieldPairIcon,
			DeletedUniqueConstraintIcon,
			DeletedFieldsIcon,
			DeletedForeignKeysIcon,
			DeletedUniqueConstraintsIcon,
			// 35..36
			TableValuedFunctionsIcon,
			TableValuedFunctionIcon,
			// 37..38
			FkRuleActionIcon,
			DeletedFkRuleActionIcon,
			// 39..52
			MetaDataRootIconOpen,
			SchemasIconOpen,
			SequencesIconOpen,
			TablesIconOpen,
			ViewsIconOpen,
			StoredProceduresIconOpen,
			FieldsIconOpen,
			ParametersIconOpen,
			ForeignKeysIconOpen,
			UniqueConstraintsIconOpen,
			DeletedFieldsIconOpen,
			DeletedForeignKeysIconOpen,
			DeletedUniqueConstraintsIconOpen,
			TableValuedFunctionsIconOpen
		}

		/// <summary>
		/// Six independent auto-properties, one per element kind named in the property, each false
		/// until a caller sets it.
		/// </summary>
		private class ContainsElementsResult
		{
			public bool ContainsSequences { get; set; }
			public bool ContainsTables { get; set; }
			public bool ContainsViews { get; set; }
			public bool ContainsStoredProcedures { get; set; }
			public bool ContainsResultsets { get; set; }
			public bool ContainsTVFs { get; set; }
		}

		#endregion
	}
}
