/*
 * Implements the I2DGraphics drawing surface with Direct2D, rendering into a DXGI swap chain bound
 * to a window handle and using DirectWrite for text. The constructor creates the Direct3D device,
 * trying the default hardware device first and then each adapter in turn, and also creates the
 * DXGI and Direct2D devices and factories. The back buffer, render target and device context are
 * built lazily by EnsureRenderTarget. HandleResize tears them down and marks a pending buffer
 * resize, which StartDraw applies. A frame runs StartDraw, then the drawing calls, then EndDraw,
 * which pops the clip, ends drawing and presents. Methods taking a ref IDisposable cacheItem build
 * their geometry, bitmap or text layout once and keep it in that caller-owned slot for later
 * frames.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using SharpDX.Direct2D1;
using SharpDX.Direct3D11;
using SharpDX.DirectWrite;
using SharpDX.DXGI;
using SharpDX.Mathematics.Interop;
using Device = SharpDX.Direct3D11.Device;
using GdiBitmap = System.Drawing.Bitmap;
using Matrix3x2 = System.Numerics.Matrix3x2;
using Point = System.Drawing.Point;
using RectangleF = System.Drawing.RectangleF;
using SizeF = System.Drawing.SizeF;
using Vector2 = System.Numerics.Vector2;
using Bitmap = SharpDX.Direct2D1.Bitmap;
using Ellipse = SharpDX.Direct2D1.Ellipse;
using FillMode = SharpDX.Direct2D1.FillMode;
using PathGeometry = SharpDX.Direct2D1.PathGeometry;
using RectangleInternal = System.Drawing.Rectangle;

namespace Melnotro.GeometryMaker
{
	public class Direct2DGraphics : I2DGraphics, IDisposable
	{
		/// <summary>
		/// Used by GetTextLayout and MeasureString as both the maximum width and the maximum height
		/// of the DirectWrite layout box.
		/// </summary>
		private const float MaxStringSize = 100000.0f;
		/// <summary>
		/// Tolerance used in two places: the endpoint distance in DrawArc below which an arc counts
		/// as a full ellipse, and the size comparison in IsSizesEquals.
		/// </summary>
		private const float FullCircleEpsilon = 0.01f;

		private SharpDX.Direct2D1.DeviceContext deviceContext;
		private RenderTarget renderTarget;
		private GdiInteropRenderTarget gdiRenderTarget;
		private Device device3D;
		private SharpDX.DXGI.Device dxgiDevice;
		private SharpDX.Direct2D1.Device d2dDevice;
		private SwapChain swapChain;
		private SharpDX.DXGI.Factory dxgiFactory;
		private Texture2D backBuffer;
		private Surface surface;
		private SharpDX.Direct2D1.Factory d2dFactory;
		private SharpDX.DirectWrite.Factory writeFactory;
		private bool hasClip;
		private bool needResize;
		/// <summary>
		/// Stroke styles paired with the properties they were built from, searched linearly by
		/// GetStrokeStyle; it gains one entry per distinct property combination.
		/// </summary>
		private List<Tuple<StrokeStyleProperties, StrokeStyle>> usedStyles = new List<Tuple<StrokeStyleProperties, StrokeStyle>>();
		/// <summary>
		/// Device-context transforms saved by PushTransform and restored, most recent first, when
		/// the disposable it returns is disposed.
		/// </summary>
		private Stack<RawMatrix3x2> transforms = new Stack<RawMatrix3x2>();
		/// <summary>
		/// Identity 4x4 matrix passed as the perspective transform to DrawBitmap.
		/// </summary>
		private static RawMatrix emptyTransform = new RawMatrix() {M11 = 1f, M22 = 1f, M33 = 1f, M44 = 1f};
		/// <summary>
		/// Null means antialiasing follows RenderingSettings.UseAntiAliasing; true or false
		/// overrides that setting.
		/// </summary>
		private bool? forcedAntiAliasing;

		/// <summary>Creates the stroke style</summary>
		/// <param name="pen">The pen.</param>
		/// <returns></returns>
		private StrokeStyle GetStrokeStyle(PenInfo pen)
		{
			StrokeStyle result = null;
			var properties = pen.GetDirectXProperties();
			// Compares the seven StrokeStyleProperties fields one by one and reuses the first
			// cached style that matches. Pen width is not part of the key because it is passed to
			// each draw call separately.
			for (var i = 0; i < this.usedStyles.Count; i++)
			{
				var usedProperty = this.usedStyles[i].Item1;
				if (usedProperty.DashStyle == properties.DashStyle &&
				    usedProperty.LineJoin == properties.LineJoin && usedProperty.DashCap == properties.DashCap &&
				    usedProperty.DashOffset == properties.DashOffset && usedProperty.EndCap == properties.EndCap &&
				    usedProperty.MiterLimit == properties.MiterLimit && usedProperty.StartCap == properties.StartCap)
				{
					result = this.usedStyles[i].Item2;
					break;
				}
			}

			if (result == null)
			{
				// A new style is created from the device's factory only when no match exists, so
				// each distinct combination is built once per instance.
				result = new StrokeStyle(this.d2dFactory, properties);
				this.usedStyles.Add(new Tuple<StrokeStyleProperties, StrokeStyle>(properties, result));
			}

			return result;
		}

		/// <summary>
		/// Creates the default device.
		/// </summary>
		/// <param name="handle">The handle.</param>
		/// <param name="desc">The desc.</param>
		/// <returns></returns>
		private bool CreateDefaultDevice(IntPtr handle, SwapChainDescription desc)
		{
			// Creates a hardware device with BGRA support, which Direct2D interop requires,
			// limited to feature level 10.0. Any exception disposes the partly created device and
			// leaves swapChain null.
			try
			{
				this.device3D = new Device(SharpDX.Direct3D.DriverType.Hardware,
				                           DeviceCreationFlags.BgraSupport,
				                           new[] { SharpDX.Direct3D.FeatureLevel.Level_10_0 });
				this.swapChain = new SwapChain(this.dxgiFactory, this.device3D, desc);
			}
			catch
			{
				this.device3D?.Dispose();

				this.device3D = null;
			}

			// Success is judged only by whether the swap chain was created.
			return this.swapChain != null;
		}

		/// <summary>
		/// Creates the device from the defined adapter.
		/// </summary>
		/// <param name="handle">The handle.</param>
		/// <param name="adapter">The adapter.</param>
		/// <param name="desc">The desc.</param>
		/// <param name="raiseError">if set to <c>true</c> [raise error].</param>
		/// <returns></returns>
		private bool CreateDeviceFromAdapter(IntPtr handle, Adapter adapter, SwapChainDescription desc, bool raiseError)
		{
			try
			{
				this.device3D = new Device(adapter, DeviceCreationFlags.BgraSupport,
				                           new[] { SharpDX.Direct3D.FeatureLevel.Level_10_0 });
				this.swapChain = new SwapChain(this.dxgiFactory, this.device3D, desc);
			}
			catch
			{
				this.device3D?.Dispose();

				this.device3D = null;
				// Only the caller's last attempt passes raiseError, so if every adapter fails, the
				// final exception reaches the constructor instead of being swallowed.
				if (raiseError)
				{
					throw;
				}
			}

			return this.swapChain != null;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Direct2DGraphics"/> class.
		/// </summary>
		/// <param name="handle"></param>
		public Direct2DGraphics(IntPtr handle)
		{
			// Single BGRA buffer matching the render target's pixel format, windowed, no
			// multisampling. Width and height are left zero, so DXGI takes them from the window.
			// The GdiCompatible flag is needed for the GdiInteropRenderTarget used by GetDC.
			var desc = new SwapChainDescription()
			{
				BufferCount = 1,
				ModeDescription = new ModeDescription(SharpDX.DXGI.Format.B8G8R8A8_UNorm),
				IsWindowed = true,
				OutputHandle = handle,
				SampleDescription = new SampleDescription(1, 0),
				SwapEffect = SharpDX.DXGI.SwapEffect.Discard,
				Usage = SharpDX.DXGI.Usage.RenderTargetOutput,
				Flags = SwapChainFlags.GdiCompatible,
			};
			this.dxgiFactory = new SharpDX.DXGI.Factory1();
			if (!this.CreateDefaultDevice(handle, desc))
			{
				// Fallback when the default hardware device fails: adapters are tried in
				// enumeration order until one yields a swap chain, and the last one rethrows on
				// failure.
				var adapterCount = this.dxgiFactory.GetAdapterCount();
				for (var i = 0; i < adapterCount; i++)
				{
					using (var adapter = this.dxgiFactory.GetAdapter(i))
					{
						if (this.CreateDeviceFromAdapter(handle, adapter, desc, i == adapterCount - 1))
						{
							break;
						}
					}
				}
			}

			this.dxgiDevice = this.device3D.QueryInterface<SharpDX.DXGI.Device>();
			// The Direct2D factory is taken from this device so that stroke styles and path
			// geometries come from the same factory as the device context.
			this.d2dDevice = new SharpDX.Direct2D1.Device(this.dxgiDevice);
			this.d2dFactory = this.d2dDevice.Factory;
			this.writeFactory = new SharpDX.DirectWrite.Factory();
			// Tells DXGI to ignore the window's messages and keystrokes such as Alt+Enter, so it
			// does not switch modes on its own.
			this.dxgiFactory.MakeWindowAssociation(handle, WindowAssociationFlags.IgnoreAll);
		}

		/// <summary>
		/// Rebuilds the rendering chain when deviceContext is null, which is the case after
		/// construction and after HandleResize. It wraps back buffer 0 as a DXGI surface, creates a
		/// premultiplied BGRA render target with GDI-compatible usage on it, then queries the
		/// device context and the GDI interop target from that render target.
		/// </summary>
		private void EnsureRenderTarget()
		{
			if (this.deviceContext == null)
			{
				this.backBuffer = Texture2D.FromSwapChain<Texture2D>(this.swapChain, 0);
				this.surface = this.backBuffer.QueryInterface<Surface>();
				var renderTargetProperties = new RenderTargetProperties(new SharpDX.Direct2D1.PixelFormat(SharpDX.DXGI.Format.B8G8R8A8_UNorm, SharpDX.Direct2D1.AlphaMode.Premultiplied));
				renderTargetProperties.Usage = RenderTargetUsage.GdiCompatible;
				this.renderTarget = new RenderTarget(this.d2dFactory, this.surface, renderTargetProperties);
				// Render targets start in PerPrimitive mode, so only the aliased case needs
				// setting. The device context queried next is the same object and inherits this
				// mode.
				if (!this.UseAntiAliasing)
				{
					this.renderTarget.AntialiasMode = AntialiasMode.Aliased;
				}

				this.deviceContext = this.renderTarget.QueryInterface<SharpDX.Direct2D1.DeviceContext>();
				var bitmap = new Bitmap1(this.deviceContext, this.surface);
				this.deviceContext.Target = bitmap;
				// Disposing releases only this local reference; the device context keeps the
				// bitmap it was given as its target.
				bitmap.Dispose();
				this.gdiRenderTarget = this.deviceContext.QueryInterface<GdiInteropRenderTarget>();
			}
		}

		/// <summary>
		/// Finishes the draw.
		/// </summary>
		public void EndDraw()
		{
			// Any clip left by SetClip is popped before EndDraw, because Direct2D requires every
			// pushed clip to be popped inside the BeginDraw/EndDraw pair. Present with sync
			// interval 0 shows the frame without waiting for vertical blank.
			this.ResetClip();
			this.deviceContext.EndDraw();
			this.swapChain.Present(0, PresentFlags.None);
		}

		public bool? ForcedAntiAliasing
		{
			get { return this.forcedAntiAliasing; }
			// Writes straight to deviceContext, so the render target must already exist, for
			// example after StartDraw.
			set
			{
				this.forcedAntiAliasing = value;
				this.deviceContext.AntialiasMode = this.UseAntiAliasing ? AntialiasMode.PerPrimitive : AntialiasMode.Aliased;
			}
		}

		/// <summary>Если явно не задано, то пишет сглаживать или нет.</summary>
		private bool UseAntiAliasing => this.ForcedAntiAliasing ?? RenderingSettings.UseAntiAliasing;

		/// <summary>
		/// Draws the arc.
		/// </summary>
		/// <param name="pen">The pen.</param>
		/// <param name="centerX">The center x.</param>
		/// <param name="centerY">The center y.</param>
		/// <param name="width">The width.</param>
		/// <param name="height">The height.</param>
		/// <param name="startAngle">The start angle.</param>
		/// <param name="endAngle">The end angle.</param>
		/// <param name="cacheItem">The cache item.</param>
		public void DrawArc(PenInfo pen, float centerX, float centerY, float width, float height, float startAngle, float endAngle, ref IDisposable cacheItem)
		{
			// totalAngle decides between the small and large arc: below 180 the short way round is
			// used, otherwise the long way, always sweeping counterclockwise from start to end.
			var totalAngle = GeometryUtils.NormalizeAngle(startAngle - endAngle);
			var radiusX = width / 2;
			var radiusY = height / 2;
			var start = GeometryUtils.GetRawVector2FromAngleForEllipse(centerX, centerY, radiusX, radiusY, startAngle);
			var end = GeometryUtils.GetRawVector2FromAngleForEllipse(centerX, centerY, radiusX, radiusY, endAngle);
			// Manhattan distance between the arc's endpoints. At 0.01 or less the arc starts and
			// ends on the same point, which an ArcSegment cannot express, so the else branch draws
			// a whole ellipse instead.
			var delta = Math.Abs(start.X - end.X) + Math.Abs(start.Y - end.Y);
			if (delta > FullCircleEpsilon)
			{
				// The path is built once and kept in cacheItem. Later calls reuse it whatever the
				// new arguments are, so the caller must clear cacheItem when the arc changes.
				if (!(cacheItem is PathGeometry geometry))
				{
					geometry = new PathGeometry(this.d2dFactory);
					using (var sink = geometry.Open())
					{
						sink.BeginFigure(start, FigureBegin.Hollow);
						var arc = new ArcSegment()
						{
							ArcSize = totalAngle < 180 ? ArcSize.Small : ArcSize.Large,
							Point = end,
							RotationAngle = 0,
							Size = new SharpDX.Size2F(radiusX, radiusY),
							SweepDirection = SweepDirection.CounterClockwise
						};
						sink.AddArc(arc);
						sink.EndFigure(FigureEnd.Open);
						sink.Close();
					}

					cacheItem = geometry;
				}

				this.deviceContext.DrawGeometry(geometry, pen.ToDirectXBrush(this.deviceContext), pen.ZoomedWidth, this.GetStrokeStyle(pen));
			}
			else
			{
				// Endpoints that coincide with a zero normalized sweep mean there is nothing to
				// draw.
				if (totalAngle == 0)
				{
					return;
				}

				// The full ellipse is always drawn smoothed. The aliased mode is restored
				// afterwards only when antialiasing is off, since otherwise PerPrimitive is
				// already the normal mode.
				this.deviceContext.AntialiasMode = AntialiasMode.PerPrimitive;
				var ellipse = new Ellipse(new RawVector2(centerX, centerY), radiusX, radiusY);
				this.deviceContext.DrawEllipse(ellipse, pen.ToDirectXBrush(this.deviceContext), pen.ZoomedWidth, this.GetStrokeStyle(pen));
				if (!this.UseAntiAliasing)
				{
					this.deviceContext.AntialiasMode = AntialiasMode.Aliased;
				}
			}
		}

		/// <summary>
		/// x and y are the ellipse centre, not a corner; width and height are halved into radii. As
		/// in DrawArc, the outline is forced to PerPrimitive for this one call.
		/// </summary>
		public void DrawEllipse(PenInfo pen, float x, float y, float width, float height)
		{
			this.deviceContext.AntialiasMode = AntialiasMode.PerPrimitive;
			this.deviceContext.DrawEllipse(new Ellipse(new RawVector2(x, y), width / 2, height / 2),
			                               pen.ToDirectXBrush(this.deviceContext), pen.ZoomedWidth, this.GetStrokeStyle(pen));
			if (!this.UseAntiAliasing)
			{
				this.deviceContext.AntialiasMode = AntialiasMode.Aliased;
			}
		}

		/// <summary>
		/// Copies a GDI bitmap into a Direct2D bitmap. The image is locked as 32bpp premultiplied
		/// ARGB, whose in-memory byte order is BGRA and matches the B8G8R8A8 premultiplied format.
		/// Rows are read at bitmapData.Stride and written tightly packed, so a 10x3 image gives a
		/// stride of 40 and a 120-byte stream.
		/// </summary>
		private SharpDX.Direct2D1.Bitmap LoadFromImage(RenderTarget renderTarget, GdiBitmap image)
		{
			var width = image.Width;
			var height = image.Height;
			var rect = new RectangleInternal(0, 0, width, height);

			var bp = new BitmapProperties(new SharpDX.Direct2D1.PixelFormat(SharpDX.DXGI.Format.B8G8R8A8_UNorm,
			                                                                SharpDX.Direct2D1.AlphaMode.Premultiplied));
			var size = new SharpDX.Size2(width, height);
			int stride = width * sizeof(int);

			using (var tempStream = new SharpDX.DataStream(height * stride, true, true))
			{
				// Lock System.Drawing.Bitmap
				var bitmapData = image.LockBits(rect, ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
				try
				{
					var bytes = new byte[stride];
					for (int y = 0; y < height; y++)
					{
						var offset = bitmapData.Stride * y;
						Marshal.Copy(bitmapData.Scan0 + offset, bytes, 0, stride);
						tempStream.Write(bytes, 0, stride);
					}
				}
				finally
				{
					image.UnlockBits(bitmapData);
				}
				// Rewinds the stream so the Bitmap constructor reads the pixels from the first
				// row.
				tempStream.Position = 0;
				return new SharpDX.Direct2D1.Bitmap(renderTarget, size, tempStream, stride, bp);
			}
		}

		/// <summary>
		/// Maps the position and size to the destination rectangle and uses the whole image as the
		/// source.
		/// </summary>
		public void DrawImage(System.Drawing.Image image, float x, float y, float width, float height, float alpha, ref IDisposable cacheItem)
		{
			var rectangle = new RawRectangleF(x, y, x + width, y + height);
			var imageRectangle = new RawRectangleF(0, 0, image.Size.Width, image.Size.Height);
			this.DrawImage(image, imageRectangle, rectangle, alpha, ref cacheItem);
		}

		public void DrawImage(System.Drawing.Image image, RawRectangleF source, RawRectangleF dest, float alpha, ref IDisposable cacheItem)
		{
			// Only GDI bitmaps can be converted; any other image type returns without drawing.
			if (!(image is GdiBitmap realImage)) //EMF и еще что-то странное
			{
				return;
			}

			// The Direct2D bitmap is built on first use and then reused. Any other object in the
			// slot is disposed first. The source rectangle is in image pixels, and alpha scales
			// the opacity.
			if (!(cacheItem is Bitmap directImage))
			{
				cacheItem?.Dispose();
				directImage = this.LoadFromImage(this.deviceContext, realImage);
				cacheItem = directImage;
			}

			this.deviceContext.DrawBitmap(directImage, dest, alpha, InterpolationMode.Anisotropic, source, emptyTransform);
		}

		public void DrawLine(PenInfo pen, float x1, float y1, float x2, float y2)
		{
			var brush = pen.ToDirectXBrush(this.deviceContext);
			this.deviceContext.DrawLine(new RawVector2(x1, y1), new RawVector2(x2, y2), brush, pen.ZoomedWidth, this.GetStrokeStyle(pen));
		}

		/// <summary>
		/// Each consecutive pair of points is drawn as its own line, so no line joins are applied
		/// between segments, and fewer than two points draw nothing.
		/// </summary>
		public void DrawLines(PenInfo pen, RawVector2[] points)
		{
			var brush = pen.ToDirectXBrush(this.deviceContext);
			var style = this.GetStrokeStyle(pen);
			for (var i = 1; i < points.Length; i++)
			{
				this.deviceContext.DrawLine(points[i - 1], points[i], brush, pen.ZoomedWidth, style);
			}
		}

		/// <summary>
		/// Unlike the overload above, this builds one open, hollow figure, so the pen's line join
		/// applies at every vertex. The geometry is cached in cacheItem.
		/// </summary>
		public void DrawLines(PenInfo pen, RawVector2[] points, ref IDisposable cacheItem)
		{
			if (!(cacheItem is PathGeometry geometry))
			{
				cacheItem?.Dispose();
				geometry = this.PointsToPath(new[] { points }, FillMode.Alternate, FigureBegin.Hollow, FigureEnd.Open);
				cacheItem = geometry;
			}

			this.deviceContext.DrawGeometry(geometry, pen.ToDirectXBrush(this.deviceContext), pen.ZoomedWidth, this.GetStrokeStyle(pen));
		}

		public void DrawRectangle(PenInfo pen, float x1, float y1, float x2, float y2)
		{
			var brush = pen.ToDirectXBrush(this.deviceContext);
			// Corners are normalized so either order works; for example, (10,20) and (0,5) give
			// the rectangle left 0, top 5, right 10, bottom 20.
			var rect = new RawRectangleF(Math.Min(x1, x2), Math.Min(y1, y2), Math.Max(x1, x2), Math.Max(y1, y2));
			this.deviceContext.DrawRectangle(rect, brush, pen.ZoomedWidth, this.GetStrokeStyle(pen));
		}

		/// <summary>
		/// The caller owns the returned layout. Strikethrough and underline cover the whole string.
		/// </summary>
		private TextLayout GetTextLayout(string s, FontInfo font)
		{
			var textFormat = new TextLayout(this.writeFactory, s, font.ToDirectX(this.writeFactory), MaxStringSize, MaxStringSize);
			if (font.Strikout)
			{
				textFormat.SetStrikethrough(true, new TextRange(0, s.Length));
			}

			if (font.Underline)
			{
				textFormat.SetUnderline(true, new TextRange(0, s.Length));
			}

			return textFormat;
		}

		private void DrawTextLayout(TextCacheItem layout, float x, float y, FontInfo font, SharpDX.Direct2D1.Brush brush)
		{
			// Rotation is about the text anchor (x, y), composed with the current transform via
			// PushTransform and undone when the using block ends.
			const float radians = (float)(Math.PI / 180.0); //свойство transform ожидается не в градусах, а в радианах
			if (font.TransformedRotation != 0)
			{
				var transform = Matrix3x2.CreateRotation(font.TransformedRotation * radians, new Vector2(x, y));
				using (this.PushTransform(transform))
				{
					// The layout's top-left is raised by the cached Offset, so y acts as a
					// baseline-like anchor rather than the top edge.
					this.deviceContext.DrawTextLayout(new RawVector2(x, y - layout.Offset), layout.Layout, brush);
				}
			}
			else
			{
				this.deviceContext.DrawTextLayout(new RawVector2(x, y - layout.Offset), layout.Layout, brush);
			}
		}

		public void DrawString(string s, FontInfo font, BrushInfo brush, float x, float y, ref IDisposable cacheItem)
		{
			// A layout is built when the slot holds no text cache or holds one without a layout.
			// Otherwise it is reused even if the string or font has changed.
			if (!(cacheItem is TextCacheItem textCache) || textCache.Layout == null)
			{
				cacheItem?.Dispose();
				textCache = new TextCacheItem(this.GetTextLayout(s, font));
				var metrics = textCache.Layout.Metrics;
				// For example, a layout 20 units high with LineSpaceRatio 0.8 gives an offset of
				// 16, so the text is drawn 16 units above y.
				textCache.Offset = metrics.Height * font.LineSpaceRatio;
				cacheItem = textCache;
			}

			this.DrawTextLayout(textCache, x, y, font, brush.ToDirectXBrush(this.deviceContext));
		}

		public void FillEllipse(BrushInfo brush, float x, float y, float width, float height)
		{
			this.deviceContext.FillEllipse(new Ellipse(new RawVector2(x, y), width / 2, height / 2), brush.ToDirectXBrush(this.deviceContext));
		}

		/// <summary>
		/// Turns each point array into one figure that starts at its first point. Closed figures
		/// with two or fewer points are skipped because they enclose no area, while open figures
		/// are always added.
		/// </summary>
		private PathGeometry PointsToPath(RawVector2[][] points, FillMode fillMode = FillMode.Alternate,
		                                  FigureBegin figureBegin = FigureBegin.Hollow, FigureEnd figureEnd = FigureEnd.Closed)
		{
			var geometry = new PathGeometry(this.d2dFactory);
			using (var sink = geometry.Open())
			{
				sink.SetFillMode(fillMode);
				foreach (var array in points)
				{
					if (array.Length > 2 || figureEnd == FigureEnd.Open)
					{
						sink.BeginFigure(array[0], figureBegin);
						sink.AddLines(array);
						sink.EndFigure(figureEnd);
					}
				}

				sink.Close();
			}

			return geometry;
		}

		/// <summary>
		/// Outlines closed, hollow figures built by PointsToPath with its defaults; the fill mode
		/// does not affect the stroke.
		/// </summary>
		public void DrawPolygons(PenInfo pen, RawVector2[][] points, ref IDisposable cacheItem)
		{
			if (!(cacheItem is PathGeometry geometry))
			{
				geometry = this.PointsToPath(points);
				cacheItem = geometry;
			}

			this.deviceContext.DrawGeometry(geometry, pen.ToDirectXBrush(this.deviceContext), pen.ZoomedWidth, this.GetStrokeStyle(pen));
		}

		/// <summary>
		/// Unrecognized GDI fill modes fall back to Alternate.
		/// </summary>
		private SharpDX.Direct2D1.FillMode TranslateFillMode(System.Drawing.Drawing2D.FillMode fillMode)
		{
			switch (fillMode)
			{
			case System.Drawing.Drawing2D.FillMode.Alternate:
				return SharpDX.Direct2D1.FillMode.Alternate;
			case System.Drawing.Drawing2D.FillMode.Winding:
				return SharpDX.Direct2D1.FillMode.Winding;
			}

			return SharpDX.Direct2D1.FillMode.Alternate;
		}

		public void FillPolygons(BrushInfo brush, RawVector2[][] points, System.Drawing.Drawing2D.FillMode fillMode, ref IDisposable cacheItem)
		{
			if (!(cacheItem is PathGeometry geometry))
			{
				// The fill mode is applied only when the geometry is first built; a cached
				// geometry keeps the mode it was created with.
				geometry = this.PointsToPath(points, this.TranslateFillMode(fillMode), FigureBegin.Filled);
				cacheItem = geometry;
			}

			this.deviceContext.FillGeometry(geometry, brush.ToDirectXBrush(this.deviceContext));
		}

		public void FillRectangle(BrushInfo brush, float x1, float y1, float x2, float y2)
		{
			var rect = new RawRectangleF(Math.Min(x1, x2), Math.Min(y1, y2), Math.Max(x1, x2), Math.Max(y1, y2));
			this.deviceContext.FillRectangle(rect, brush.ToDirectXBrush(this.deviceContext));
		}

		/// <summary>
		/// Measures with a temporary layout that has the same bounds as GetTextLayout and is
		/// disposed before returning.
		/// </summary>
		public SizeF MeasureString(string text, FontInfo font)
		{
			using (var layout = new TextLayout(this.writeFactory, text, font.ToDirectX(this.writeFactory), MaxStringSize, MaxStringSize))
			{
				var metrics = layout.Metrics;
				return new SizeF(metrics.Width, metrics.Height);
			}
		}

		public void ResetClip()
		{
			// Only the clip pushed by SetClip is tracked here; clips from PushClip are popped by
			// their own disposables.
			if (this.hasClip)
			{
				this.deviceContext.PopAxisAlignedClip();
				this.hasClip = false;
			}
		}

		public void ResetTransform()
		{
			// A new GDI Matrix is the identity. The transforms stack is left as it is.
			this.SetTransform(new System.Drawing.Drawing2D.Matrix());
		}

		public void Dispose()
		{
			// Render-target resources go first, then the devices, swap chain and factories that
			// they were created from.
			this.DisposeRenderTarget();
			this.d2dDevice.Dispose();
			this.dxgiDevice.Dispose();
			this.device3D.Dispose();
			this.swapChain.Dispose();
			this.dxgiFactory.Dispose();
			this.writeFactory.Dispose();
			this.d2dFactory.Dispose();
		}

		public IDisposable PushTransform(Matrix3x2 transform)
		{
			// Ensures the device context exists, because this can be called outside StartDraw.
			EnsureRenderTarget();
			var oldTransform = this.deviceContext.Transform;
			transforms.Push(oldTransform);
			var currentTransform = new Matrix3x2(oldTransform.M11, oldTransform.M12,
			                                     oldTransform.M21, oldTransform.M22,
			                                     oldTransform.M31, oldTransform.M32);
			// With System.Numerics row vectors, the pushed transform is applied first and the
			// existing one second. For example, rotating 90° about the origin under a (100,0)
			// translation sends (1,0) to (0,1) and then to (100,1).
			currentTransform = transform * currentTransform;
			this.deviceContext.Transform = new RawMatrix3x2(currentTransform.M11, currentTransform.M12,
			                                                currentTransform.M21, currentTransform.M22,
			                                                currentTransform.M31, currentTransform.M32);
			// Restoring pops the shared stack, so nested pushes must be disposed innermost first;
			// otherwise a wrong transform is restored.
			return new EventDisposible(() =>
			                           {
				                           this.deviceContext.Transform = transforms.Pop();
			                           });
		}

		public IDisposable PushClip(float x1, float y1, float x2, float y2)
		{
			var rect = new RawRectangleF(Math.Min(x1, x2), Math.Min(y1, y2), Math.Max(x1, x2), Math.Max(y1, y2));
			// The corners are normalized first. Direct2D interprets the rectangle in the current
			// transform, and the disposable must pop it before EndDraw.
			this.deviceContext.PushAxisAlignedClip(rect, AntialiasMode.Aliased);
			return new EventDisposible(() =>
			                           {
				                           this.deviceContext.PopAxisAlignedClip();
			                           });
		}

		public void SetTransform(System.Drawing.Drawing2D.Matrix transform)
		{
			var el = transform.Elements;
			// The GDI element order m11, m12, m21, m22, dx, dy maps directly onto RawMatrix3x2.
			// This replaces the transform without touching the push stack.
			this.deviceContext.Transform = new RawMatrix3x2(el[0], el[1], el[2], el[3], el[4], el[5]);
		}

		public void SetClip(float x1, float y1, float x2, float y2)
		{
			this.ResetClip(); //все равно пользователь может забыть вызвать ResetClip
			// The rectangle is used as given, without the corner normalization done by PushClip.
			this.hasClip = true;
			this.deviceContext.PushAxisAlignedClip(new RawRectangleF(x1, y1, x2, y2), AntialiasMode.Aliased);
		}

		private bool IsSizesEquals(float s1, float s2)
		{
			// Compares magnitudes within 0.01, so 20.005 and -20 count as equal.
			return Math.Abs(Math.Abs(s1) - Math.Abs(s2)) <= FullCircleEpsilon;
		}

		public void DrawRoundedRectangle(PenInfo pen, float x1, float y1, float x2, float y2, float cornerXRadius, float cornerYRadius)
		{
			var shape = new RoundedRectangle
			{
				Rect = new RawRectangleF(Math.Min(x1, x2), Math.Min(y1, y2), Math.Max(x1, x2), Math.Max(y1, y2)),
				RadiusX = cornerXRadius,
				RadiusY = cornerYRadius
			};
			var brush = pen.ToDirectXBrush(this.deviceContext);
			// The rectangle is effectively an ellipse when antialiasing is off and each radius is
			// half its side; for example, a 40x20 rectangle with radii 20 and 10. Only then is it
			// drawn smoothed, and Aliased is restored afterwards.
			if (!this.UseAntiAliasing && this.IsSizesEquals(shape.Rect.Right - shape.Rect.Left, cornerXRadius * 2) && this.IsSizesEquals(shape.Rect.Bottom - shape.Rect.Top, cornerYRadius * 2))
			{
				//иначе в углах рисуется разная толщина
				this.deviceContext.AntialiasMode = AntialiasMode.PerPrimitive;
				this.deviceContext.DrawRoundedRectangle(ref shape, brush, pen.ZoomedWidth, this.GetStrokeStyle(pen));
				this.deviceContext.AntialiasMode = AntialiasMode.Aliased;
			}
			else
			{
				this.deviceContext.DrawRoundedRectangle(ref shape, brush, pen.ZoomedWidth, this.GetStrokeStyle(pen));
			}
		}

		public void FillRoundedRectangle(BrushInfo brush, float x1, float y1, float x2, float y2, float cornerXRadius, float cornerYRadius)
		{
			// Corners are normalized as in DrawRoundedRectangle, but the fill uses the current
			// antialias mode without any special case.
			var shape = new RoundedRectangle
			{
				Rect = new RawRectangleF(Math.Min(x1, x2), Math.Min(y1, y2), Math.Max(x1, x2), Math.Max(y1, y2)),
				RadiusX = cornerXRadius,
				RadiusY = cornerYRadius
			};
			var realBrush = brush.ToDirectXBrush(this.deviceContext);
			this.deviceContext.FillRoundedRectangle(ref shape, realBrush);
		}

		/// <summary>Выполняется перед началом рисования</summary>
		public void StartDraw()
		{
			// The resize is deferred to this point because HandleResize has already released every
			// back-buffer reference, which DXGI requires. Zero arguments keep the buffer count and
			// format and take the new size from the window.
			if (this.needResize)
			{
				this.swapChain.ResizeBuffers(0, 0, 0, Format.Unknown, SwapChainFlags.GdiCompatible);
				this.needResize = false;
			}

			this.EnsureRenderTarget();
			this.deviceContext.BeginDraw();
			// Every frame starts from opaque white.
			this.deviceContext.Clear(new RawColor4(1f, 1f, 1f, 1f));
		}

		private void DisposeRenderTarget()
		{
			// Releases the objects in dependency order and nulls the fields so EnsureRenderTarget
			// rebuilds them on the next frame.
			this.gdiRenderTarget?.Dispose();
			this.gdiRenderTarget = null;
			this.deviceContext?.Dispose();
			this.deviceContext = null;
			this.renderTarget?.Dispose();
			this.renderTarget = null;
			this.surface?.Dispose();
			this.surface = null;
			this.backBuffer?.Dispose();
			this.backBuffer = null;
		}

		/// <summary>
		/// Call this when the window's size changes; the buffers themselves are resized at the next
		/// StartDraw.
		/// </summary>
		public void HandleResize()
		{
			this.DisposeRenderTarget();
			this.needResize = true;
		}

		public IntPtr GetDC()
		{
			// Valid only between StartDraw and EndDraw. RelaseDC must follow before any further
			// Direct2D drawing. Copy mode gives the DC the current frame's contents.
			return this.gdiRenderTarget.GetDC(DeviceContextInitializeMode.Copy);
		}

		public void RelaseDC()
		{
			this.gdiRenderTarget.ReleaseDC();
		}

		/// <summary>
		/// Grouping has no effect on Direct2D output; both this method and EndGroup return
		/// immediately.
		/// </summary>
		public void BeginGroup(string parameters)
		{
		}

		public void EndGroup()
		{
		}
	}
}
