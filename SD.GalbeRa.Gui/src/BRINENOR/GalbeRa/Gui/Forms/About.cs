using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Imaging;
using SD.GalbeRa.Core;

namespace SD.GalbeRa.Gui.Forms
{
	/// <summary>
	/// About Dialog for GalbeRa
	/// </summary>
	internal partial class About : DevExpress.XtraEditors.XtraForm
	{
		// the logo is animated with a rotozoomer, with a credits scroller rendered on top of it
		private readonly int _logoWidth,_logoHeigth, _creditsScrollWidth, _creditsScrollHeight;
		private readonly System.Drawing.Bitmap _logoImage, _creditsScrollImage;
		private bool _zoomIn, _doScroll;
		private int _zoomCounter, _creditScrollStartLine;
		private const double _dgamma = 0.15;
		private const int _layerFadeAlpha = 230;
		private double _gamma;
		private readonly double _xZoomDelta, _yZoomDelta;
		private readonly double[] _xsCoords = new double[3] {-128, 128, -128};
		private readonly double[] _ysCoords = new double[3] { -64, -64,  64};
		private readonly double[] _xdCoords = new double[3] {-128, 128, -128};
		private readonly double[] _ydCoords = new double[3] { -64, -64,  64};
		private readonly uint[] _logoSrcPixels, _creditsScrollSrcPixels;


		internal About()
		{
			InitializeComponent();
			_copyRightLabel.Text = String.Format("GalbeRa is ©2002-{0} Contoso Labs bv. All rights reserved.", DateTime.Now.Year);
			var licenseInfo = ApplicationCore.Configuration.CoreStateSingleton.GetInstance().LoadedLicenseInfo;
			// Without a loaded license the dialog cannot be built at all; the constructor throws
			// instead of showing empty fields.
			if(licenseInfo == null)
			{
				throw new System.ApplicationException("License is null");
			}
			
			this.SetStyle((System.Windows.Forms.ControlStyles.UserPaint | System.Windows.Forms.ControlStyles.AllPaintingInWmPaint |
							 System.Windows.Forms.ControlStyles.DoubleBuffer), true);

			_versionTextBox.Text = $"{ApplicationCore.ApplicationConstants.GalbeRaVersion} ({ApplicationCore.ApplicationConstants.GalbeRaSemVer}) {ApplicationCore.ApplicationConstants.GalbeRaBuildType}";
			switch(licenseInfo.TypeOfLicense)
			{
				case ApplicationCore.LicenseType.Beta:
					_versionTextBox.Text += " - BETA";
					break;
				case ApplicationCore.LicenseType.Trial:
					_versionTextBox.Text += " - TRIAL";
					break;
				case ApplicationCore.LicenseType.Lite:
					_versionTextBox.Text += " - LITE";
					break;
			}

			_buildDateTextBox.Text = GetType().Assembly.GetLinkerTimeUTC().ToString("dd-MMM-yyyy");
			_licensingInfoTextBox.Text = String.Format("License no: {0}{4}Licensee: {1}{4}Company: {2}{4}Country: {3}{4}",
														licenseInfo.LicenseNr, licenseInfo.Licensee, licenseInfo.Company, licenseInfo.Country, Environment.NewLine);
			_renewSubscriptionButton.Visible = false;
			// Only Trial, Beta and Personal add a last line; other license types keep the renew
			// button hidden.
			switch(licenseInfo.TypeOfLicense)
			{
				case ApplicationCore.LicenseType.Trial:
				case ApplicationCore.LicenseType.Beta:
					_licensingInfoTextBox.Text += "Expires on: " + licenseInfo.ExpirationDateUTC.ToString("dd-MMM-yyyy");
					break;
				case ApplicationCore.LicenseType.Personal:
					_licensingInfoTextBox.Text += "Subscription: " + licenseInfo.GetSubscriptionStateDescription();
					_renewSubscriptionButton.Visible = licenseInfo.SubscriptionHasExpired;
					break;
			}

			_logoImage = (System.Drawing.Bitmap)_logoPictureBox.Image;
			_logoWidth = _logoImage.Width;
			_logoHeigth = _logoImage.Height;
			_logoSrcPixels = new uint[_logoWidth * _logoHeigth];

			_creditsScrollImage = (System.Drawing.Bitmap)_creditsPictureBox.Image;
			_creditsScrollWidth = _creditsScrollImage.Width;
			_creditsScrollHeight = _creditsScrollImage.Height;
			_creditsScrollSrcPixels = new uint[_creditsScrollWidth * _creditsScrollHeight];
			// Both bitmaps must be copied here, before the first tick, because RenderFrame then
			// draws every frame into the logo bitmap itself and the pristine pixels exist only in
			// these arrays.
			GrabPixels(_logoImage, _logoWidth, _logoHeigth, _logoSrcPixels);
			GrabPixels(_creditsScrollImage, _creditsScrollWidth, _creditsScrollHeight, _creditsScrollSrcPixels);
			double dx = (double)_logoWidth/2.0;
			_xsCoords[0] = -dx;
			_xsCoords[1] =  dx;
			_xsCoords[2] = -dx;
			_xdCoords[0] = -dx;
			_xdCoords[1] =  dx;
			_xdCoords[2] = -dx;
			double dy = (double)_logoHeigth / 2.0;
			_ysCoords[0] = -dy;
			_ysCoords[1] = -dy;
			_ysCoords[2] =  dy;
			_ydCoords[0] = -dy;
			_ydCoords[1] = -dy;
			_ydCoords[2] =  dy;

			_gamma = 0;
			_creditScrollStartLine = 0;

			_xZoomDelta = 7.0;
			_yZoomDelta = 3.5;

			Icon = Properties.Resources.AppIcon_v5;
		}


		/// <summary>
		/// Grabs the pixels of the toGrab image into destinationArray. Destinationarray will be width x heigth long.
		/// Picture has to be 32bpp Argb.
		/// </summary>
		/// <param name="toGrab">To grab.</param>
		/// <param name="width">The width.</param>
		/// <param name="heigth">The heigth.</param>
		/// <param name="destinationArray">The destination array.</param>
		private static unsafe void GrabPixels(System.Drawing.Bitmap toGrab, int width, int heigth, uint[] destinationArray)
		{
			// Copying with y * width + x assumes rows have no padding, which holds because 32bpp
			// rows are always a multiple of four bytes.
			var image = toGrab.LockBits(new System.Drawing.Rectangle(0, 0, width, heigth), ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
			var _source = (uint*)(void *)image.Scan0;
			for(int y=0;y<heigth;y++)
			{		    
				for(int x=0;x<width;x++)
				{
					destinationArray[y * width + x] = _source[y * width + x];
				}
			}
			toGrab.UnlockBits(image);
		}


		private void _animTimer_Tick(object sender, EventArgs e)
		{
			Zoom();
			Rotate();
			MoveCreditsScrollStartLine();
			RenderFrame();
		}

	
		private void MoveCreditsScrollStartLine()
		{
			// scrolling is slower than movement!
			if(_doScroll)
			{
				// Advancing on every second tick makes the scroll one line per 40 ms at the 20 ms
				// timer interval.
				_creditScrollStartLine++;
				if(_creditScrollStartLine >= _creditsScrollHeight)
				{
					_creditScrollStartLine = 0;
				}
				_doScroll = false;
			}
			else
			{
				_doScroll = true;
			}
		}

	

		/// <summary>
		/// Zooms in and out of the frame
		/// </summary>
		private void Zoom()
		{
			if(_zoomIn)
			{
				for(int i = 0; i < 3; i++)
				{
					if(_xsCoords[i] < 0)
					{
						_xsCoords[i] += _xZoomDelta;
					}
					else
					{
						_xsCoords[i] -= _xZoomDelta;
					}
					if(_ysCoords[i] < 0)
					{
						_ysCoords[i] += _yZoomDelta;
					}
					else
					{
						_ysCoords[i] -= _yZoomDelta;
					}
				}
				_zoomCounter++;
				// After the first cycle the counter swings between -201 and 10, so each phase
				// lasts 211 ticks; x moves twice as far as y to keep the 2:1 corner proportions.
				if(_zoomCounter >= 10)
				{
					_zoomIn = false;
				}
			}
			else
			{
				for(int i = 0; i < 3; i++)
				{
					if(_xsCoords[i] < 0)
					{
						_xsCoords[i] -= _xZoomDelta;
					}
					else
					{
						_xsCoords[i] += _xZoomDelta;
					}
					if(_ysCoords[i] < 0)
					{
						_ysCoords[i] -= _yZoomDelta;
					}
					else
					{
						_ysCoords[i] += _yZoomDelta;
					}
				}
				_zoomCounter--;
				if(_zoomCounter < -200)
				{
					_zoomIn = true;
				}
			}
		}


		/// <summary>
		/// Renders a frame
		/// </summary>
		private void RenderFrame()
		{
			// lock pixels for both logo and credits scroller. The logo bitmap is used as the complete frame buffer.
			var logoBitmapData = _logoImage.LockBits(new System.Drawing.Rectangle(0, 0, _logoWidth, _logoHeigth), ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format32bppRgb);
			var scan0_ = logoBitmapData.Scan0;

			// render logo image using rotozoomer routine.
			DoRotozoomer(scan0_);
			
			// render credits scroll
			RenderCreditsScroll(logoBitmapData);

			_logoImage.UnlockBits(logoBitmapData);

			// display frame.
			_logoPictureBox.Image = _logoImage;
		}


		private unsafe void DoRotozoomer(nint scan0)
		{
			// do rotozoomer
			double fromx0 = _xdCoords[0], fromy0 = _ydCoords[0];
			double fromx1 = _xdCoords[1], fromy1 = _ydCoords[1];
			double fromx2 = _xdCoords[2], fromy2 = _ydCoords[2];
			// Per-column step follows the edge from corner 0 to corner 1; per-row step follows the
			// edge from corner 0 to corner 2.
			double dx = (fromx1 - fromx0)/((double)_logoWidth);
			double dy = (fromy1 - fromy0)/((double)_logoWidth);
			double ddx = (fromx2 - fromx0)/(double)_logoHeigth;
			double ddy = (fromy2 - fromy0)/(double)_logoHeigth;
			double startX = fromx0 + (double)_logoWidth / 2.0;
			double startY = fromy0 + (double)_logoHeigth / 2.0;

			var row = (uint*)(void *)scan0;
			for(int y = 0; y < _logoHeigth; y++)
			{
				for(int x=0;x<_logoWidth;x++)
				{
					int lookupX = (int)startX;
					int lookupY = (int)startY;
					if(lookupX < 0)
					{
						// Coordinates outside the image wrap around modulo (size - 1); with width
						// 256, -10 maps to 245 and 300 maps to 45. An image one pixel wide or tall
						// would divide by zero here.
						lookupX = _logoWidth - 1 - (-lookupX % (_logoWidth - 1));
					}
					if(lookupY < 0)
					{
						lookupY = _logoHeigth - 1 - (-lookupY % (_logoHeigth - 1));
					}
					if(lookupX >= _logoWidth)
					{
						lookupX = lookupX % (_logoWidth - 1);
					}
					if(lookupY >= _logoHeigth)
					{
						lookupY = lookupY % (_logoHeigth - 1);
					}

					var srcPixel = _logoSrcPixels[lookupY * _logoWidth + lookupX];

					// blend with layer
					*row = BlendPixels(0, srcPixel, _layerFadeAlpha);

					startX += dx;
					startY += dy;
					row++;
				}
				double dxy = (double)y;
				// Rows restart with quadratic terms that bend the image; at y = 100 the start
				// shifts by -40 in x and +30 in y.
				startX = fromx0 + dxy * (ddx - 0.004 * dxy) + (double)_logoWidth/2.0;
				startY = fromy0 + dxy * (ddy + 0.003 * dxy) + (double)_logoHeigth/2.0;
			}
		}


		/// <summary>
		/// renders the credits scroll into the frame buffer.
		/// frameBuffer.Scan0 is the location of the pixels.
		/// </summary>
		private unsafe void RenderCreditsScroll(System.Drawing.Imaging.BitmapData frameBuffer)
		{
			// iterate through the destination framebuffer, blend the credits scroller with alpha mask so the writings are clear with the rotozoomer
			// in the background.
			var row = (uint*)(void *)frameBuffer.Scan0;
			for(int y = 0; y < _logoHeigth; y++)
			{
				// do the creditsscroller in the rows to render
				int pixelCounter = _creditScrollStartLine + y;
				// A single wrap is enough only while the logo is no taller than the credits image.
				if(pixelCounter >= _creditsScrollHeight)
				{
					pixelCounter = _creditScrollStartLine + y - _creditsScrollHeight;
				}
				for(int x=0;x<_creditsScrollWidth;x++)
				{
					var pixel = _creditsScrollSrcPixels[pixelCounter * _creditsScrollWidth + x];
					// The frame buffer is addressed with the logo width as stride, so the credits
					// image must be no wider than the logo or it spills into the next row.
					int offset = y * _logoWidth + x;
					var blendedPixel = BlendPixels(row[offset], pixel, 255);
					row[offset] = blendedPixel;
				}
			}
		}

		/// <summary>
		/// Blends the two pixels, with pixelBits1 being the background, pixelBits2 the foreground
		/// pixelbits2 is ignored if the alpha is zero.
		/// </summary>
		/// <param name="pixelBits1"></param>
		/// <param name="pixelBits2"></param>
		private static uint BlendPixels(uint pixelBits1, uint pixelBits2, int mask)
		{
			// get alpha from pixel bits2.
			int alpha = (int)((pixelBits2 & 0xFF000000) >> 24);

			// calculate true alpha based on alpha channel value and mask parameter
			int maskedAlpha = (int)(mask * ((double)alpha / 255.0));
			int notMaskedAlpha = 255 - maskedAlpha;

			// BLEND: (P1 * (255-A) + P2 * A) / 255

			uint r1 = pixelBits1 & 0x00FF0000;
			uint g1 = pixelBits1 & 0x0000FF00;
			uint b1 = pixelBits1 & 0x000000FF;
			uint r2 = pixelBits2 & 0x00FF0000;
			uint g2 = pixelBits2 & 0x0000FF00;
			uint b2 = pixelBits2 & 0x000000FF;

			// Products reach about 0xFF0000 * 255, beyond int range, hence the long arithmetic;
			// the shift by 8 divides by 256, so 255 at full mask gives 254.
			uint rd = (uint)((((long)r1 * notMaskedAlpha) + ((long)r2 * maskedAlpha))>>8) & 0x00FF0000;
			uint gd = (uint)((((long)g1 * notMaskedAlpha) + ((long)g2 * maskedAlpha))>>8) & 0x0000FF00;
			uint bd = (uint)((((long)b1 * notMaskedAlpha) + ((long)b2 * maskedAlpha))>>8) & 0x000000FF;

			// The result is always fully opaque regardless of either input alpha.
			return 0xFF000000 | rd | gd | bd;
		}


		/// <summary>
		/// Rotates the source start points into the destination start points.
		/// </summary>
		[SuppressMessage("ReSharper", "InconsistentNaming")]
		public void Rotate()
		{
			// gamma is the angle (in degrees), convert to radians
			_gamma = (_gamma + _dgamma) % 360;
			// At 0.15 degrees per 20 ms tick a full turn takes 2400 ticks, about 48 seconds.
			double rad = (_gamma / 360.0) * 2.0 * System.Math.PI;
			double s = System.Math.Sin(rad);
			double c = System.Math.Cos(rad);
			for(int i = 0; i < 3; i++)
			{
				double y = _ysCoords[i];
				double x = _xsCoords[i];
				_xdCoords[i] = x * c - y * s;
				_ydCoords[i] = y * c + x * s;
			}
		}


		private void About_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// The handler is detached before stopping so no further frame is rendered into a
			// closing form.
			_animTimer.Tick -= new System.EventHandler(_animTimer_Tick);
			_animTimer.Stop();
			_animTimer.Enabled = false;
		}

		private void _okButton_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void _renewSubscriptionButton_Click(object sender, EventArgs e)
		{
			Classes.GuiStateSingleton.GetInstance().GuiController.PerformRenewSubscription();
		}

		private void _visitWebsiteButton_Click(object sender, EventArgs e)
		{
			System.Diagnostics.Process.Start("https://www.elderia.example/");
		}
	}
}
