using System;
using System.Runtime.InteropServices;

namespace ILOG.Diagrammer.Internal
{
	/// <summary>
	/// The Win32 functions the view calls for pixel-copy scrolling and for painting its border.
	/// </summary>
	internal static class UnsafeNativeMethods
	{
		[DllImport("gdi32.dll")]
		internal static extern IntPtr CreateRectRgn(int left, int top, int right, int bottom);

		[DllImport("gdi32.dll")]
		internal static extern bool DeleteObject(IntPtr handle);

		[DllImport("user32.dll")]
		internal static extern int ScrollWindowEx(IntPtr hWnd, int dx, int dy, COMRECT scrollRect, ref RECT clipRect, IntPtr hrgnUpdate, ref RECT updateRect, int flags);

		[DllImport("user32.dll")]
		internal static extern bool GetWindowRect(IntPtr hWnd, ref RECT rect);

		[DllImport("user32.dll")]
		internal static extern IntPtr GetWindowDC(IntPtr hWnd);

		[DllImport("user32.dll")]
		internal static extern IntPtr GetDCEx(IntPtr hWnd, IntPtr hrgnClip, int flags);

		[DllImport("user32.dll")]
		internal static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

		/// <summary>
		/// The identifier of this machine that node-locked licence keys name.
		/// </summary>
		internal static string GetHostID()
		{
			return Environment.MachineName;
		}
	}

	[StructLayout(LayoutKind.Sequential)]
	internal struct RECT
	{
		public int left;
		public int top;
		public int right;
		public int bottom;

		public RECT(System.Drawing.Rectangle r)
		{
			left = r.Left;
			top = r.Top;
			right = r.Right;
			bottom = r.Bottom;
		}
	}

	[StructLayout(LayoutKind.Sequential)]
	internal class COMRECT
	{
		public int left;
		public int top;
		public int right;
		public int bottom;

		public COMRECT(System.Drawing.Rectangle r)
		{
			left = r.Left;
			top = r.Top;
			right = r.Right;
			bottom = r.Bottom;
		}
	}

	internal enum Msg
	{
		WM_NCPAINT = 0x0085,
		WM_CANCELMODE = 0x001F
	}

	[Flags]
	internal enum WindowStyles : uint
	{
		WS_BORDER = 0x00800000,
		WS_EX_CLIENTEDGE = 0x00000200
	}

	/// <summary>
	/// Reads registry values.
	/// </summary>
	internal static class RegistryUtil
	{
		/// <summary>
		/// The value <paramref name="name"/> of the key <paramref name="keyName"/> under
		/// <paramref name="root"/>, or null when either is missing.
		/// </summary>
		internal static object GetRegistryValue(Microsoft.Win32.RegistryKey root, string keyName, string name)
		{
			using (Microsoft.Win32.RegistryKey key = root.OpenSubKey(keyName))
			{
				return key != null ? key.GetValue(name) : null;
			}
		}
	}
}
