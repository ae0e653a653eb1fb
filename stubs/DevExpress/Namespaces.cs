// Stand-in for the remaining small DevExpress types the designer uses (editor enums, table layout definitions, the
// tile view column), built on Windows Forms; and markers for the DevExpress namespaces that designer files only import
// (a using of a namespace needs the namespace to exist).
using System;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraEditors
{
	public enum FindPanelBehavior { Default, Filter, Search }
	public enum TileItemContentAlignment { Default, MiddleLeft, MiddleCenter }
	public enum TileItemImageScaleMode { Default, ZoomInside }
	public enum TileControlHitTest { None, Item, Group }
}

namespace DevExpress.XtraEditors.TableLayout
{
	/// <summary>The size of a row or column of a table layout.</summary>
	public class TableDefinitionLength
	{
		public double Value { get; set; }
	}

	public class TableColumnDefinition
	{
		public TableColumnDefinition() { this.Length = new TableDefinitionLength(); }
		public TableDefinitionLength Length { get; private set; }
	}

	public class TableRowDefinition
	{
		public TableRowDefinition() { this.Length = new TableDefinitionLength(); }
		public TableDefinitionLength Length { get; private set; }
	}
}

namespace DevExpress.XtraGrid.Columns
{
	/// <summary>A column of a tile view.</summary>
	public class TileViewColumn : GridColumn
	{
	}
}

namespace DevExpress.XtraEditors.DXErrorProvider { internal static class NamespaceMarker { } }
namespace DevExpress.XtraEditors.Container { internal static class NamespaceMarker { } }
namespace DevExpress.XtraEditors.ViewInfo { internal static class NamespaceMarker { } }
namespace DevExpress.Utils.ViewInfo { internal static class NamespaceMarker { } }
namespace DevExpress.Utils.Svg { internal static class NamespaceMarker { } }
namespace DevExpress.XtraTreeList.Internal { internal static class NamespaceMarker { } }
namespace DevExpress.XtraGrid.Views.BandedGrid { internal static class NamespaceMarker { } }
namespace DevExpress.XtraSplashScreen { internal static class NamespaceMarker { } }
namespace DevExpress.Data.Access { internal static class NamespaceMarker { } }
namespace DevExpress.XtraBars.Styling { internal static class NamespaceMarker { } }
