// Stand-in for the DevExpress wizard the designer uses (WizardControl, WizardPage, CompletionWizardPage), built on
// Windows Forms: the pages are Panels shown one at a time above a row of Back / Next / Finish / Cancel buttons;
// page changes raise SelectedPageChanging (which may cancel), and Finish and Cancel close the wizard's form.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraWizard
{
	public enum Direction { Forward, Backward }

	public class WizardPageChangingEventArgs : CancelEventArgs
	{
		public WizardPageChangingEventArgs(BaseWizardPage prevPage, BaseWizardPage page, Direction direction)
		{
			this.PrevPage = prevPage;
			this.Page = page;
			this.Direction = direction;
		}

		public BaseWizardPage PrevPage { get; private set; }
		public BaseWizardPage Page { get; set; }
		public Direction Direction { get; private set; }
	}

	public delegate void WizardPageChangingEventHandler(object sender, WizardPageChangingEventArgs e);

	/// <summary>A page of a wizard, with a title (Text) and a description shown above its contents.</summary>
	public class BaseWizardPage : Panel
	{
		private bool _allowNext = true;

		internal event EventHandler AllowNextChanged;

		public BaseWizardPage()
		{
			this.Dock = DockStyle.Fill;
		}

		public bool AllowNext
		{
			get { return _allowNext; }
			set { _allowNext = value; this.AllowNextChanged?.Invoke(this, EventArgs.Empty); }
		}

		internal virtual string GetDescription()
		{
			return string.Empty;
		}
	}

	public class WizardPage : BaseWizardPage
	{
		public string DescriptionText { get; set; }

		internal override string GetDescription()
		{
			return this.DescriptionText ?? string.Empty;
		}
	}

	/// <summary>The last page of a wizard: it shows FinishText and ProceedText.</summary>
	public class CompletionWizardPage : BaseWizardPage
	{
		private readonly Label _finishLabel;
		private readonly Label _proceedLabel;

		public CompletionWizardPage()
		{
			_proceedLabel = new Label() { Dock = DockStyle.Bottom, Height = 40 };
			_finishLabel = new Label() { Dock = DockStyle.Fill };
			this.Controls.Add(_finishLabel);
			this.Controls.Add(_proceedLabel);
		}

		public string FinishText { get { return _finishLabel.Text; } set { _finishLabel.Text = value; } }
		public string ProceedText { get { return _proceedLabel.Text; } set { _proceedLabel.Text = value; } }
	}

	public class WizardPageCollection : List<BaseWizardPage>
	{
		private readonly WizardControl _owner;

		internal WizardPageCollection(WizardControl owner)
		{
			_owner = owner;
		}

		public new void AddRange(IEnumerable<BaseWizardPage> pages)
		{
			base.AddRange(pages);
			_owner.ShowPage(_owner.SelectedPage ?? this.FirstOrDefault());
		}
	}

	public class WizardControl : Control, ISupportInitialize
	{
		private readonly Panel _header;
		private readonly Label _title;
		private readonly Label _description;
		private readonly Panel _buttons;
		private readonly Button _backButton, _nextButton, _cancelButton;

		public event WizardPageChangingEventHandler SelectedPageChanging;
		public event CancelEventHandler FinishClick;
		public event CancelEventHandler CancelClick;

		public WizardControl()
		{
			this.Pages = new WizardPageCollection(this);
			_title = new Label() { Dock = DockStyle.Top, Height = 22, Font = new Font(this.Font, FontStyle.Bold) };
			_description = new Label() { Dock = DockStyle.Fill };
			_header = new Panel() { Dock = DockStyle.Top, Height = 60, Padding = new Padding(8), BackColor = SystemColors.Window };
			_header.Controls.Add(_description);
			_header.Controls.Add(_title);
			_cancelButton = new Button() { Text = "Cancel", Dock = DockStyle.Right, Width = 80 };
			_nextButton = new Button() { Text = "&Next >", Dock = DockStyle.Right, Width = 80 };
			_backButton = new Button() { Text = "< &Back", Dock = DockStyle.Right, Width = 80 };
			_buttons = new Panel() { Dock = DockStyle.Bottom, Height = 36, Padding = new Padding(8, 6, 8, 6) };
			_buttons.Controls.Add(_backButton);
			_buttons.Controls.Add(_nextButton);
			_buttons.Controls.Add(_cancelButton);
			_backButton.Click += (s, e) => this.MoveTo(this.SelectedIndex - 1, Direction.Backward);
			_nextButton.Click += (s, e) => this.OnNextClick();
			_cancelButton.Click += (s, e) => this.OnCancelClick();
			base.Controls.Add(_header);
			base.Controls.Add(_buttons);
		}

		public WizardPageCollection Pages { get; private set; }
		public BaseWizardPage SelectedPage { get; private set; }
		/// <summary>
		/// AnimationInterval, ImageLayout and ImageWidth are stored but have no effect in this
		/// stub. DevExpress uses them for page transitions and the wizard image.
		/// </summary>
		public int AnimationInterval { get; set; }
		public ImageLayout ImageLayout { get; set; }
		public int ImageWidth { get; set; }
		private int SelectedIndex { get { return this.Pages.IndexOf(this.SelectedPage); } }

		/// <summary>Pages added to Controls are shown one at a time; other controls are added as usual.</summary>
		protected override void OnControlAdded(ControlEventArgs e)
		{
			base.OnControlAdded(e);
			if(e.Control is BaseWizardPage page)
			{
				page.Visible = page == this.SelectedPage;
				page.AllowNextChanged -= Page_AllowNextChanged;
				page.AllowNextChanged += Page_AllowNextChanged;
				page.BringToFront();
			}
		}

		private void Page_AllowNextChanged(object sender, EventArgs e)
		{
			this.UpdateButtons();
		}

		internal void ShowPage(BaseWizardPage page)
		{
			this.SelectedPage = page;
			foreach(BaseWizardPage current in this.Pages)
			{
				current.Visible = current == page;
			}
			_title.Text = page?.Text ?? string.Empty;
			_description.Text = page?.GetDescription() ?? string.Empty;
			this.UpdateButtons();
		}

		private void UpdateButtons()
		{
			int index = this.SelectedIndex;
			_backButton.Enabled = index > 0;
			bool last = index == this.Pages.Count - 1;
			_nextButton.Text = last ? "&Finish" : "&Next >";
			_nextButton.Enabled = (this.SelectedPage == null) || this.SelectedPage.AllowNext || last;
		}

		private void MoveTo(int index, Direction direction)
		{
			if((index < 0) || (index >= this.Pages.Count))
			{
				return;
			}
			var args = new WizardPageChangingEventArgs(this.SelectedPage, this.Pages[index], direction);
			this.SelectedPageChanging?.Invoke(this, args);
			if(args.Cancel)
			{
				return;
			}
			this.ShowPage(args.Page);
		}

		private void OnNextClick()
		{
			if(this.SelectedIndex < this.Pages.Count - 1)
			{
				this.MoveTo(this.SelectedIndex + 1, Direction.Forward);
				return;
			}
			var args = new CancelEventArgs();
			this.FinishClick?.Invoke(this, args);
			if(!args.Cancel)
			{
				this.CloseForm(DialogResult.OK);
			}
		}

		private void OnCancelClick()
		{
			var args = new CancelEventArgs();
			this.CancelClick?.Invoke(this, args);
			if(!args.Cancel)
			{
				this.CloseForm(DialogResult.Cancel);
			}
		}

		private void CloseForm(DialogResult result)
		{
			Form form = this.FindForm();
			if(form != null)
			{
				form.DialogResult = result;
				form.Close();
			}
		}

		public void BeginInit() { }

		public void EndInit()
		{
			this.ShowPage(this.SelectedPage ?? this.Pages.FirstOrDefault());
		}
	}
}
