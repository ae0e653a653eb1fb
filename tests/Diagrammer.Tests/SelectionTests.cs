using ILOG.Diagrammer;
using ILOG.Diagrammer.Graphic;
using Xunit;

namespace Diagrammer.Tests
{
	public class SelectionTests
	{
		[Fact]
		public void ThePrimarySelectionIsTheFirstSelectedObjectUntilItLeaves()
		{
			SelectionService selection = new SelectionService();
			Rect a = new Rect();
			Rect b = new Rect();
			int changes = 0;
			selection.SelectionChanged += delegate { changes++; };
			selection.AddSelectedObject(a);
			selection.AddSelectedObject(b);
			// Selecting b again changes nothing: the count stays 2 and no third change is raised.
			selection.AddSelectedObject(b);
			Assert.Same(a, selection.PrimarySelection);
			Assert.Equal(2, selection.SelectedCount);
			Assert.Equal(2, changes);
			// Removing the primary selection makes the next remaining object primary.
			selection.RemoveSelectedObject(a);
			Assert.Same(b, selection.PrimarySelection);
			selection.ClearSelection();
			Assert.Null(selection.PrimarySelection);
			Assert.Equal(0, selection.SelectedCount);
		}
	}
}
