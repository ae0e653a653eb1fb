using System;
using System.ComponentModel;
using ILOG.Diagrammer.Design;

namespace ILOG.Diagrammer.Graphic
{
	/// <summary>
	/// A container of freely placed objects, whose bounds are those of its objects. A group
	/// can have a graph layout and a link layout for its objects.
	/// </summary>
	[LocalizedDescription("GroupDescription")]
	public class Group : Composite
	{
		public Group()
		{
		}

		public override bool SupportsGraphLayout()
		{
			return true;
		}

		protected internal override bool SupportsChildReparenting
		{
			get { return true; }
		}

		protected internal override bool SupportsMultipleChildSelection
		{
			get { return true; }
		}

		protected internal override bool SupportsLinkReparenting
		{
			get { return true; }
		}
	}
}
