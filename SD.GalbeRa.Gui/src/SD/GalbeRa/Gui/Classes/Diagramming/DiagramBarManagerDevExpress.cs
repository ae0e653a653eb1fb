/*
 * Connects the items of a DevExpress bar to a diagram view. The constructor subscribes to the bar
 * manager's ItemClick event and creates three interactors: select, pan and zoom. The click handler
 * then routes each item, by its Name, to a view command: centering, zooming, layout resets, image
 * export, print preview or printing. Print and preview share one print document, created the first
 * time either of them runs. The incremental layout setting goes out through a caller-supplied
 * callback and comes back in through ShowUseIncrementLayoutValue.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;
using ILOG.Diagrammer;
using ILOG.Diagrammer.GraphLayout;
using ILOG.Diagrammer.Graphic;
using ILOG.Diagrammer.Printing;
using ILOG.Diagrammer.Windows.Forms;
using BRINENOR.Tools.Algorithmia.UtilityClasses;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;

namespace SD.GalbeRa.Gui.Classes.Diagramming
{
	/// <summary>
	/// Diagram bar manager for the DevExpress bars
	/// </summary>
	internal class DiagramBarManagerDevExpress
	{
		private readonly Bar _managedBar;
		private readonly BarManager _commandManager;
		private readonly DiagramView _managedView;
		/// <summary>
		/// Created lazily by the print or preview handler, from the content Group current at that
		/// first call, and reused by both afterwards; it is never rebuilt.
		/// </summary>
		private DiagramPrintDocument _printDocument;

		/// <summary>
		/// Keys of InteractorsToUse; the constructor registers one interactor instance per value.
		/// </summary>
		internal enum InteractorType
		{
			Select=0,
			Pan,
			Zoom
		}

		internal DiagramBarManagerDevExpress(Bar barToManage, DiagramView managedView, bool showResetLinkLayoutCmd)
		{
			ArgumentVerifier.CantBeNull(barToManage, "barToManage");
			ArgumentVerifier.CantBeNull(managedView, "managedView");

			_managedBar = barToManage;
			_managedView = managedView;
			_commandManager = _managedBar.Manager;
			// The event belongs to the manager, so a click on any item it owns reaches the
			// handler, which looks only at the item's Name.
			_commandManager.ItemClick += _commandManager_ItemClick;
			this.InteractorsToUse = new Dictionary<InteractorType, ViewInteractor>();
			this.InteractorsToUse.Add(InteractorType.Select, new EntityModelViewerInteractor());
			this.InteractorsToUse.Add(InteractorType.Pan, new CustomPanInteractor());
			this.InteractorsToUse.Add(InteractorType.Zoom, new ZoomInteractor());
			// The reset-link-layout link is removed only when it exists and the caller asked to
			// hide it.
			var linkResetLayout = FindBarLinkItem("_resetLinkLayoutMenuItem");
			if(linkResetLayout!=null && !showResetLinkLayoutCmd)
			{
				_managedBar.RemoveLink(linkResetLayout);
			}
		}


		/// <summary>
		/// The mode commands look up their interactor on every call, so replacing an entry takes
		/// effect on the next mode switch.
		/// </summary>
		internal Dictionary<InteractorType, ViewInteractor> InteractorsToUse { get; private set; }
		internal string DocumentName { get; set; }
		/// <summary>
		/// Receives the incremental-layout check item's Down state when that item is clicked; while
		/// null, such clicks do nothing.
		/// </summary>
		internal Action<bool> SetIncrementalLayoutValueFunc { get; set; }


		internal void ShowUseIncrementLayoutValue(bool value)
		{
			// Returns silently when the bar has no link of that name, or when the link is not a
			// check item link.
			if(!(this.FindBarLinkItem("_useIncrementalLayoutMenuItem") is BarCheckItemLink barLink))
			{
				return;
			}
			barLink.Item.Down = value;
		}


		/// <summary>
		/// Displays the graph passed at construction in the center of the viewport
		/// </summary>
		internal void DisplayGraphInCenterOfViewport()
		{
			var graphContainer = _managedView.Content;
			if(graphContainer==null)
			{
				return;
			}

			if(_managedView==null)
			{
				return;
			}

			var transformToUse = _managedView.Transform;

			// The current scale is kept so that recentering leaves the zoom level unchanged.
			var scaleX = _managedView.Transform.ScaleX;
			var scaleY = _managedView.Transform.ScaleY;

			// Example: ContentBounds.X 100 and content width 200 give a center X of 200; a view
			// 600 wide has its center at 300, so the X offset is +100.
			var graphCenterPoint = new Point2D
										{
											X = _managedView.ContentBounds.X + (graphContainer.Width / 2.0F),
											Y = _managedView.ContentBounds.Y + (graphContainer.Height / 2.0F)
										};
			var viewportCenterPoint = new Point2D
										{
											X = _managedView.Width / 2.0F,
											Y = _managedView.Height / 2.0F
										};
			//move diagram to center
			var correctionOffset = new Point2D
										{
											X = viewportCenterPoint.X - graphCenterPoint.X,
											Y = viewportCenterPoint.Y - graphCenterPoint.Y
										};

			// Starting from Identity discards any earlier translation; only the saved scale is
			// reapplied, around the viewport center.
			_managedView.Transform = Transform.Identity
								.Translate(correctionOffset)
								.ScaleAt(scaleX, scaleY, viewportCenterPoint);
		}


		/// <summary>
		/// Performs the action for the 'select' state
		/// </summary>
		internal void PerformSelectCommand()
		{
			_managedView.Interactor = this.InteractorsToUse.GetValue(InteractorType.Select);
		}


		/// <summary>
		/// Performs the action for the 'pan' state
		/// </summary>
		internal void PerformPanCommand()
		{
			_managedView.Interactor = this.InteractorsToUse.GetValue(InteractorType.Pan);
		}


		/// <summary>
		/// Resets the layout of the graph
		/// </summary>
		internal void ResetLayout()
		{
			if(_managedView.Content!=null)
			{
				if(_managedView.Content.GraphLayout!=null)
				{
					// Fixed nodes are unfixed first so that the hierarchical layout is free to
					// reposition all of them.
					if(_managedView.Content.GraphLayout is HierarchicalLayout asHiLayout)
					{
						asHiLayout.UnfixAllNodes();
					}
					_managedView.Content.GraphLayout.PerformLayout();
				}
				// Links are laid out after the nodes so that they follow the new node positions.
				if(_managedView.Content.LinkLayout!=null)
				{
					_managedView.Content.LinkLayout.PerformLayout();
				}
			}
		}


		/// <summary>
		/// Resets the link layout of the links currently in the graph
		/// </summary>
		internal void ResetLinkLayout()
		{
			if((_managedView.Content!=null) && (_managedView.Content.LinkLayout!=null))
			{
				_managedView.Content.LinkLayout.PerformLayout();
			}
		}


		/// <summary>
		/// Does nothing unless the content is a Group and the view sits on a form, or if the user
		/// cancels the dialog.
		/// </summary>
		private void HandleExportToImageFileCommand()
		{
			var contentAsGroup = GetContentAsGroup();
			if(contentAsGroup==null)
			{
				return;
			}
			var formToUse = _managedView.FindForm();
			if(formToUse==null)
			{
				return;
			}
			var dialog = new SaveFileDialog
							{
								Filter = "Portable Network Graphics (*.png)|*.png" + "|" +
										"JPEG File Interchange Format (*.jpeg)|*.jpeg" + "|" +
										"Graphics Interchange Format (*.gif)|*.gif" + "|" +
										"Windows Bitmap Format (*.bmp)|*.bmp"
							};
			if(dialog.ShowDialog(formToUse)!=DialogResult.OK)
			{
				return;
			}

			const int padding = 10;
			// Content size plus 10 pixels; e.g. a width of 412.4 becomes 422.4, which
			// Convert.ToInt32 rounds to 422.
			var width = Convert.ToInt32(contentAsGroup.Width + padding);
			var height = Convert.ToInt32(contentAsGroup.Height + padding);
			string filename = dialog.FileName;
			System.Drawing.Imaging.ImageFormat format;
			// FilterIndex is 1-based and follows the order of the filter entries above.
			switch(dialog.FilterIndex)
			{
				case 1:
					format = System.Drawing.Imaging.ImageFormat.Png;
					break;
				case 2:
					format = System.Drawing.Imaging.ImageFormat.Jpeg;
					break;
				case 3:
					format = System.Drawing.Imaging.ImageFormat.Gif;
					break;
				case 4:
					format = System.Drawing.Imaging.ImageFormat.Bmp;
					break;
				default:
					// Reached only for an index outside 1 to 4.
					throw new InvalidOperationException("Unknown bitmap format:" + System.IO.Path.GetExtension(filename));
			}
			var bmp = _managedView.ToBitmap(width, height, true,
											_managedView.BackColor,
											false);
			bmp.Save(filename, format);
		}


		private void HandlePrintPreviewCommand()
		{
			var contentAsGroup = GetContentAsGroup();
			if(contentAsGroup==null)
			{
				return;
			}
			var formToUse = _managedView.FindForm();
			if(formToUse==null)
			{
				return;
			}
			using(var printPreviewDialog = new DiagramPrintPreviewDialog())
			{
				// The preview opens maximized if the owner form is maximized; otherwise it takes
				// the form's exact bounds.
				if(formToUse.WindowState==FormWindowState.Maximized)
				{
					printPreviewDialog.WindowState = FormWindowState.Maximized;
				}
				else
				{
					printPreviewDialog.StartPosition = FormStartPosition.Manual;
					printPreviewDialog.DesktopBounds = formToUse.DesktopBounds;
				}
				if(_printDocument==null)
				{
					_printDocument = new DiagramPrintDocument(contentAsGroup);
				}
				printPreviewDialog.Document = _printDocument;
				_printDocument.DocumentName = this.DocumentName;
				// The chain assumes the singleton has a current project with properties; if any
				// link in it is null, a NullReferenceException is thrown.
				_printDocument.File = GuiStateSingleton.GetInstance().CurrentProject.Properties.ProjectLocationPathFilename;
				printPreviewDialog.Document.PrinterSettings.PrintRange = System.Drawing.Printing.PrintRange.AllPages;
				printPreviewDialog.ShowDialog(formToUse);
			}
		}


		private void HandlePrintCommand()
		{
			var contentAsGroup = GetContentAsGroup();
			if(contentAsGroup==null)
			{
				return;
			}
			var formToUse = _managedView.FindForm();
			if(formToUse==null)
			{
				return;
			}

			if(_printDocument==null)
			{
				_printDocument = new DiagramPrintDocument(contentAsGroup);
			}
			// The page range is refreshed from the document's page count on every print, so the
			// dialog offers pages 1 to Pages even after the diagram changes size.
			_printDocument.PrinterSettings.MaximumPage = _printDocument.Pages;
			_printDocument.PrinterSettings.MinimumPage = 1;
			_printDocument.PrinterSettings.FromPage = 1;
			_printDocument.PrinterSettings.ToPage = _printDocument.Pages;
			_printDocument.PrinterSettings.PrintRange = System.Drawing.Printing.PrintRange.AllPages;
			_printDocument.DocumentName = this.DocumentName;
			_printDocument.File = GuiStateSingleton.GetInstance().CurrentProject.Properties.ProjectLocationPathFilename;
			using(var printDialog = new PrintDialog())
			{
				printDialog.AllowSomePages = true;
				printDialog.Document = _printDocument;
				if(printDialog.ShowDialog(formToUse)==DialogResult.OK)
				{
					_printDocument.Print();
				}
			}
		}


		/// <summary>
		/// Returns null when the content is not a Group, which turns the export, print and preview
		/// commands into no-ops.
		/// </summary>
		private Group GetContentAsGroup()
		{
			if(_managedView==null)
			{
				return null;
			}
			return _managedView.Content as Group;
		}


		private void EnableZoomAreaModeCommand()
		{
			_managedView.Interactor = this.InteractorsToUse.GetValue(InteractorType.Zoom);
		}


		private void _commandManager_ItemClick(object sender, ItemClickEventArgs e)
		{
			// Names are compared exactly; any name not listed below is ignored.
			var itemName = e.Item.Name;
			switch(itemName)
			{
				case "_centerContentMenuItem":
					this.DisplayGraphInCenterOfViewport();
					break;

				case "_exportToImageFileMenuItem":
					this.HandleExportToImageFileCommand();
					break;

				case "_panModeMenuItem":
					this.PerformPanCommand();
					break;

				case "_printMenuItem":
					this.HandlePrintCommand();
					break;

				case "_printPreviewMenuItem":
					this.HandlePrintPreviewCommand();
					break;

				case "_resetZoomMenuItem":
					{
						// The transform is cleared first, so recentering then applies a scale of
						// 1.
						_managedView.Transform = Transform.Identity;
						this.DisplayGraphInCenterOfViewport();
						break;
					}

				case "_resetLayoutMenuItem":
					this.ResetLayout();
					break;

				case "_selectModeMenuItem":
					this.PerformSelectCommand();
					break;

				case "_useIncrementalLayoutMenuItem":
					if(this.SetIncrementalLayoutValueFunc != null)
					{
						// The link is looked up again in the managed bar, and its current Down
						// state is passed to the callback.
						if(this.FindBarLinkItem("_useIncrementalLayoutMenuItem") is BarCheckItemLink barLink)
						{
							this.SetIncrementalLayoutValueFunc(barLink.Item.Down);
						}
					}
					break;

				case "_zoomInMenuItem":
					_managedView.ZoomIn();
					break;

				case "_zoomOutMenuItem":
					_managedView.ZoomOut();
					break;

				case "_zoomToFitMenuItem":
					// Zooms and scrolls the view so that all content is visible.
					_managedView.ShowAll();
					break;

				case "_zoomAreaModeMenuItem":
					this.EnableZoomAreaModeCommand();
					break;
			}
		}

		private BarItemLink FindBarLinkItem(string name)
		{
			// Returns the first link whose item has exactly this Name, or null if there is none.
			return _managedBar.ItemLinks.Cast<BarItemLink>().FirstOrDefault(b => b.Item.Name == name);
		}
	}
}
