/*
 * Holds the page size and a reference device-context handle for rendering, as plain getter and
 * setter pairs with no validation; the size starts at 2480 by 3508 and the handle at -1 until a
 * caller sets them.
 */
using System;
using Rt_Comments.Interfaces;

namespace Melnotro.Comments.Exporter
{
    public class ExportCommentsRendererSettings : IExportCommentsRendererSettings
    {
        private int pageHeight = 3508;
        private int pageWidth = 2480;
        private IntPtr referenceDC = new IntPtr(-1);

        public int GetPageHeight()
        {
            return pageHeight;
        }

        public int GetPageWidth()
        {
            return pageWidth;
        }

        public IntPtr GetReferenceDC()
        {
            return referenceDC;
        }

        public void SetPageHeight(int argValue)
        {
            pageHeight = argValue;
        }

        public void SetPageWidth(int argValue)
        {
            pageWidth = argValue;
        }

        public void SetReferenceDC(IntPtr argValue)
        {
            referenceDC = argValue;
        }
    }
}
