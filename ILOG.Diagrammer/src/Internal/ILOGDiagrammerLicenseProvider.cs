namespace ILOG.Diagrammer.Internal
{
	using System;
	using System.ComponentModel;

	/// <summary>
	/// The licence provider of the <see cref="ILOG.Diagrammer.Windows.Forms.DiagramView"/>: it
	/// checks the keys found for the view (see <see cref="ILOGLicenseProvider"/>) against the
	/// product of the library. Without a valid key no licence is granted.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal sealed class ILOGDiagrammerLicenseProvider : ILOGLicenseProvider
	{
		public ILOGDiagrammerLicenseProvider()
		{
		}

		/// <summary>
		/// The product every licensed type of the library belongs to; its title is the one the
		/// view shows in its licence messages.
		/// </summary>
		public override ProductInfo GetProductInfo(Type type)
		{
			return new ProductInfo("IBM ILOG Diagram for .NET", "Diagrammer", 2.0f);
		}
	}
}
