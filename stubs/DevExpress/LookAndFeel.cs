// Stand-in for the DevExpress look-and-feel and skin types the designer uses (UserLookAndFeel, LookAndFeelHelper,
// DXSkinColors, SkinManager, CommonSkins, Skin), built on Windows Forms: there are no skins, every control keeps the
// plain Windows look; the chosen skin and palette names are only kept so they can be stored and read back.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;

namespace DevExpress.LookAndFeel
{
	/// <summary>The look and feel of a control, or (Default) of the whole application. Holds the chosen skin and palette names.</summary>
	public class UserLookAndFeel
	{
		private static readonly UserLookAndFeel _default = new UserLookAndFeel(null);
		private string _skinName = "Windows";
		private string _paletteName = string.Empty;

		/// <summary>Raised when the skin or palette changes.</summary>
		public event EventHandler StyleChanged;

		public UserLookAndFeel(object owner)
		{
		}

		public static UserLookAndFeel Default { get { return _default; } }
		/// <summary>The look and feel in effect: this one (there is no parent look and feel in the stand-in).</summary>
		public UserLookAndFeel ActiveLookAndFeel { get { return this; } }
		public string ActiveSkinName { get { return _skinName; } }
		public string ActiveSvgPaletteName { get { return _paletteName; } }

		/// <summary>Copies the skin and palette names of the look and feel specified.</summary>
		public void Assign(UserLookAndFeel source)
		{
			if(source == null)
			{
				return;
			}
			this.SetSkinStyle(source.ActiveSkinName, source.ActiveSvgPaletteName);
		}

		public void SetSkinStyle(string skinName, string paletteName)
		{
			string newSkin = string.IsNullOrEmpty(skinName) ? _skinName : skinName;
			string newPalette = paletteName ?? string.Empty;
			if((newSkin == _skinName) && (newPalette == _paletteName))
			{
				return;
			}
			_skinName = newSkin;
			_paletteName = newPalette;
			this.OnStyleChanged();
		}

		internal void OnStyleChanged()
		{
			this.StyleChanged?.Invoke(this, EventArgs.Empty);
		}
	}

	public static class LookAndFeelHelper
	{
		/// <summary>Tells the listeners of the default look and feel that it changed.</summary>
		public static void ForceDefaultLookAndFeelChanged()
		{
			UserLookAndFeel.Default.OnStyleChanged();
		}
	}

	/// <summary>Colors of the active skin: the Windows system colors.</summary>
	public static class DXSkinColors
	{
		public static class ForeColors
		{
			public static Color DisabledText { get { return SystemColors.GrayText; } }
		}
	}
}

namespace DevExpress.Skins
{
	public static class SkinManager
	{
		/// <summary>Form skins are not drawn by the stand-in; forms keep the Windows look.</summary>
		public static void EnableFormSkins()
		{
		}
	}

	/// <summary>A skin: gives the Windows system colors.</summary>
	public class Skin
	{
		internal Skin() { }

		/// <summary>The color to use for the (system) color specified.</summary>
		public Color TranslateColor(Color color)
		{
			return color;
		}

		public Color GetSystemColor(Color color)
		{
			return color;
		}
	}

	public static class CommonSkins
	{
		private static readonly Skin _skin = new Skin();

		public static Skin GetSkin(UserLookAndFeel lookAndFeel)
		{
			return _skin;
		}
	}
}
