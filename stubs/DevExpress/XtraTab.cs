// Stand-in for the DevExpress tab control the designer uses (XtraTabControl, XtraTabPage), built on Windows Forms:
// a TabControl with TabPages; a page that isn't PageVisible is taken off the TabControl, one that isn't PageEnabled
// can't be selected.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraTab
{
	public enum TabHeaderLocation { Top, Bottom, Left, Right }

	public class XtraTabPage : TabPage
	{
		private bool _pageEnabled = true;
		private bool _pageVisible = true;

		public bool PageEnabled
		{
			get { return _pageEnabled; }
			set
			{
				_pageEnabled = value;
				foreach(Control child in this.Controls)
				{
					child.Enabled = value;
				}
			}
		}

		public bool PageVisible
		{
			get { return _pageVisible; }
			set
			{
				_pageVisible = value;
				this.Owner?.ApplyPageVisibility(this);
			}
		}

		/// <summary>The tab control the page belongs to, also while it's hidden.</summary>
		internal XtraTabControl Owner { get; set; }
	}

	public class XtraTabPageCollection : IEnumerable<XtraTabPage>
	{
		private readonly XtraTabControl _owner;

		internal XtraTabPageCollection(XtraTabControl owner)
		{
			_owner = owner;
		}

		public int Count { get { return _owner.AllPages.Count; } }
		public XtraTabPage this[int index] { get { return _owner.AllPages[index]; } }

		public void Add(XtraTabPage page)
		{
			_owner.AddPage(page);
		}

		public void AddRange(XtraTabPage[] pages)
		{
			foreach(XtraTabPage page in pages)
			{
				_owner.AddPage(page);
			}
		}

		public IEnumerator<XtraTabPage> GetEnumerator() { return _owner.AllPages.GetEnumerator(); }
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	public class XtraTabControl : TabControl, ISupportInitialize
	{
		private TabHeaderLocation _headerLocation;

		public XtraTabControl()
		{
			this.AllPages = new List<XtraTabPage>();
			this.TabPages = new XtraTabPageCollection(this);
		}

		internal List<XtraTabPage> AllPages { get; private set; }
		public new XtraTabPageCollection TabPages { get; private set; }

		public XtraTabPage SelectedTabPage
		{
			get { return this.SelectedTab as XtraTabPage; }
			set
			{
				if((value != null) && (value.Parent == this))
				{
					this.SelectedTab = value;
				}
			}
		}

		public TabHeaderLocation HeaderLocation
		{
			get { return _headerLocation; }
			set
			{
				_headerLocation = value;
				this.Alignment = value == TabHeaderLocation.Bottom ? TabAlignment.Bottom : (value == TabHeaderLocation.Left ? TabAlignment.Left :
									(value == TabHeaderLocation.Right ? TabAlignment.Right : TabAlignment.Top));
			}
		}

		internal void AddPage(XtraTabPage page)
		{
			page.Owner = this;
			this.AllPages.Add(page);
			if(page.PageVisible)
			{
				base.TabPages.Add(page);
			}
		}

		/// <summary>Puts a page back on the TabControl (in its place) or takes it off.</summary>
		internal void ApplyPageVisibility(XtraTabPage page)
		{
			bool shown = page.Parent == this;
			if(page.PageVisible == shown)
			{
				return;
			}
			if(!page.PageVisible)
			{
				base.TabPages.Remove(page);
				return;
			}
			int index = this.AllPages.Where(p => p.PageVisible && p.Parent == this).Count(p => this.AllPages.IndexOf(p) < this.AllPages.IndexOf(page));
			base.TabPages.Insert(index, page);
		}

		protected override void OnSelecting(TabControlCancelEventArgs e)
		{
			if((e.TabPage is XtraTabPage page) && !page.PageEnabled)
			{
				e.Cancel = true;
			}
			base.OnSelecting(e);
		}

		/// <summary>
		/// BeginInit and EndInit do nothing in this stub, unlike DevExpress, where the control
		/// holds back its layout updates between the two calls.
		/// </summary>
		public void BeginInit() { }
		public void EndInit() { }
	}
}
