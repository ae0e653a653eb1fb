/*
 * Draws a diagram node for one mapping target element: a header row holding a type icon and type
 * label, and below it the element's catalog-qualified name. The constructor builds the visual tree
 * through the designer-generated InitializeComponent and stores the element. FillElements then
 * picks the icon and label from the element type, and SetElementName writes the name.
 */
using ILOG.Diagrammer;
using ILOG.Diagrammer.Graphic;
using SD.GalbeRa.DBDriverCore;
using BRINENOR.Tools.Algorithmia.UtilityClasses;

namespace SD.GalbeRa.Gui.Controls.Diagramming
{
	/// <summary>
	/// Glyph which shows a mapping target element (table, view, proc, tvf) with its type and full name.
	/// </summary>
	internal partial class MappingTargetElementGlyph : UserSymbol
	{
		private IProjectElementMapTargetElement _mappingTargetElement;

		/// <summary>
		/// The order of steps matters. The images and text rects exist only after
		/// InitializeComponent runs, and FillElements reads the stored element, so both must come
		/// before the FillElements call.
		/// </summary>
		internal MappingTargetElementGlyph(IProjectElementMapTargetElement mappingTargetElement)
		{
			ArgumentVerifier.CantBeNull(mappingTargetElement, "mappingTargetElement");
			InitializeComponent();
			_mappingTargetElement = mappingTargetElement;
			FillElements();
		}


		private void FillElements()
		{
			// All four icons are collapsed first so that only the matched case's icon ends up
			// visible, which overrides the designer default where the table icon starts visible.
			// An element type with no case here leaves every icon collapsed and the type label at
			// its designer text "Table".
			_procImage.Visibility = Visibility.Collapsed;
			_tableImage.Visibility = Visibility.Collapsed;
			_tvfImage.Visibility = Visibility.Collapsed;
			_viewImage.Visibility = Visibility.Collapsed;
			switch(_mappingTargetElement.ElementType)
			{
				case ProjectElementMapTargetElementType.StoredProcedure:
					_elementTypeRect.Text = "Stored procedure";
					_procImage.Visibility = Visibility.Visible;
					break;
				// Resultset types have no icon of their own and reuse the view icon.
				case ProjectElementMapTargetElementType.StoredProcedureResultset:
					_elementTypeRect.Text = "Stored procedure resultset";
					_viewImage.Visibility = Visibility.Visible;
					break;
				case ProjectElementMapTargetElementType.Table:
					_elementTypeRect.Text = "Table";
					_tableImage.Visibility = Visibility.Visible;
					break;
				case ProjectElementMapTargetElementType.TableValuedFunction:
					_elementTypeRect.Text = "Table valued function";
					_tvfImage.Visibility = Visibility.Visible;
					break;
				case ProjectElementMapTargetElementType.TableValuedFunctionResultset:
					_elementTypeRect.Text = "Table valued function resultset";
					_viewImage.Visibility = Visibility.Visible;
					break;
				case ProjectElementMapTargetElementType.View:
					_elementTypeRect.Text = "View";
					_viewImage.Visibility = Visibility.Visible;
					break;
			}
			SetElementName();
		}


		private void SetElementName()
		{
			_elementNameRect.Text = _mappingTargetElement.FullNameWithCatalog;
		}


		#region Class Property Declarations
		/// <summary>
		/// Gets the mapping target element shown by this glyph.
		/// </summary>
		internal IProjectElementMapTargetElement MappedTargetElement
		{
			get { return _mappingTargetElement; }
		}
		#endregion
	}
}
