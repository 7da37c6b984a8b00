/*
 * Pairs a DirectWrite TextLayout with a settable offset; disposing the item disposes the layout.
 */
using DX = SharpDX;
using System;
using SharpDX.DirectWrite;

namespace Melnotro.GeometryMaker
{
    public class TextCacheItem : IDisposable
    {
        public TextLayout Layout { get; }
        public float Offset { get; set; }
      

        public TextCacheItem(TextLayout layout)
        {
            this.Layout = layout;

        }

        public void Dispose()
        {
            Layout.Dispose();
        }
    }
}
