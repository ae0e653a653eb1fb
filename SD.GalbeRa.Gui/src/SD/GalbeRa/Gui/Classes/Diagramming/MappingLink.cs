/*
 * Draws a diagram link between two graphic objects for one mapping. The link is a gray, rounded,
 * rectilinear line with no end arrow, a silver border and a maroon-on-window text label. Its text
 * is then set from the mapping's type.
 */
using System.ComponentModel;
using ILOG.Diagrammer;
using ILOG.Diagrammer.Graphic;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.Mapping;
using BRINENOR.Tools.Algorithmia.UtilityClasses;
using Margins=ILOG.Diagrammer.Margins;

namespace SD.GalbeRa.Gui.Classes.Diagramming
{
	/// <summary>
	/// Class which represents a mapping link.
	/// </summary>
	internal class MappingLink : Link
	{
		private GroupableModelElementMapping _mapping;

		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="mapping">mapping to encapsulate</param>
		/// <param name="start">start GraphicObject corresponding with the mapping</param>
		/// <param name="end">end GraphicObject corresponding with the mapping</param>
		public MappingLink(GroupableModelElementMapping mapping, GraphicObject start, GraphicObject end) : base(start, end)
		{
			// A null mapping is rejected here, before any styling, because FillData reads its
			// type.
			ArgumentVerifier.CantBeNull(mapping, "mapping");

			_mapping = mapping;
			InitializeComponent();
			FillData();
		}


		private void FillData()
		{
			// Every mapping type other than ReadWrite is labelled as read-only.
			if(_mapping.TypeOfMapping == MappingType.EntityMapping)
			{
				// Only EntityMapping gets R/W; every other mapping type falls through to R/O.
				this.Text = "R/W";
			}
			else
			{
				this.Text = "R/O";
			}
		}

		/// <summary>
		/// The property changes are wrapped in ISupportInitialize BeginInit and EndInit, and the
		/// text item gets its appearance before it is added.
		/// </summary>
		private void InitializeComponent()
		{
			LinkTextItem linkTextItem = new LinkTextItem();

			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();

			BorderStroke = new ILOG.Diagrammer.Stroke(System.Drawing.Color.Silver);
			this.CanCopy = false;
			this.CanEditText = false;
			this.CanReparent = false;
			this.CutAtText = false;
			this.EndArrow = null;
			this.Radius = 10;
			this.ShapeType = LinkShapeType.RectilinearRounded;
			this.Stroke = new ILOG.Diagrammer.Stroke(System.Drawing.Color.FromArgb(64, 64, 64), 2f);

			linkTextItem.Text = "Mapping";
			linkTextItem.AutoRotate = true;

			var textAppearance = new TextAppearance();
			textAppearance.Background = new SolidFill(System.Drawing.SystemColors.Window);
			textAppearance.Foreground = new SolidFill(System.Drawing.Color.Maroon);
			textAppearance.Margins = new Margins(3f, 3f, 3f, 3f);
			linkTextItem.TextAppearance = textAppearance;
			this.TextItems.Add(linkTextItem);
			
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
		}
	}
}
