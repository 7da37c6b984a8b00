/*
 * Holds one Gerber aperture's settings as a bindable object derived from
 * NotifyPropertyChangedBase: D-code, shape, usage, X and Y size and offset, angle, hole size and
 * hole type. Each value lives in a private field exposed through a property. A GetX/SetX method
 * pair forwards to each property, so method-style callers and data binding read and write the same
 * state. A copy constructor duplicates the aperture values, and ParentViewModel links the aperture
 * to a Gerber settings view model.
 */
using Melnotro.Common.Dialogs.FabricationDialog.Converters;
using Melnotro.Common.Dialogs.FabricationDialog.Repositories;
using Melnotro.Controls.Wpf;
using Melnotro.PCB.Dialogs.FabricationDialog.Models;

namespace Melnotro.PCB.Dialogs.FabricationDialog.ViewModels
{
    public class ApertureInfo : NotifyPropertyChangedBase
    {
        private double angle;
        private int dcode;
        private int holeSize;
        private RT_PCB.TExtendedHoleType holeType;
        private RT_GerberOutputs.TApertureShape shape;
        private RT_GerberOutputs.TApertureUsage usage;
        private int xoffset;
        private int xsize;
        private int yoffset;
        private int ysize;
        /// <summary>
        /// Reached only through ParentViewModel. The copy constructor does not carry it over, so a
        /// copy starts with no parent until one is assigned.
        /// </summary>
        private GerberSettingsViewModelBase<GerberSettingsBase> parentViewModel;

        public ApertureInfo()
        {
        }

        /// <summary>
        /// Copies the ten aperture fields directly rather than through the properties, so the base
        /// Set is not called while the copy is built, and ParentViewModel stays null. A null source
        /// throws a NullReferenceException on the first field read.
        /// </summary>
        public ApertureInfo(ApertureInfo source)
        {
            angle = source.angle;
            dcode = source.dcode;
            holeSize = source.holeSize;
            holeType = source.holeType;
            shape = source.shape;
            usage = source.usage;
            xoffset = source.xoffset;
            yoffset = source.yoffset;
            xsize = source.xsize;
            ysize = source.ysize;
        }

        /// <summary>
        /// The setter uses the base Set with the field by reference, like the aperture properties
        /// below.
        /// </summary>
        public GerberSettingsViewModelBase<GerberSettingsBase> ParentViewModel
        {
            get
            {
                return parentViewModel;
            }

            set
            {
                this.Set(ref parentViewModel, value);
            }
        }


        /// <summary>
        /// The Get/Set methods below go through the public properties rather than the fields, so a
        /// value passed to a SetX method takes the same setter path that bindings use.
        /// </summary>
        public double GetAngle()
        {
            return Angle;
        }

        public int GetDCode()
        {
            return Dcode;
        }

        public int GetHoleSize()
        {
            return HoleSize;
        }

        public RT_PCB.TExtendedHoleType GetHoleType()
        {
            return HoleType;
        }

        public RT_GerberOutputs.TApertureShape GetShape()
        {
            return Shape;
        }

        public RT_GerberOutputs.TApertureUsage GetUsage()
        {
            return Usage;
        }

        public int GetXOffSet()
        {
            return Xoffset;
        }

        public int GetXSize()
        {
            return Xsize;
        }

        public int GetYOffSet()
        {
            return Yoffset;
        }

        public int GetYSize()
        {
            return Ysize;
        }

        public void SetAngle(double argValue)
        {
            Angle = argValue;
        }

        public void SetDCode(int argValue)
        {
            Dcode = argValue;
        }

        public void SetHoleSize(int argValue)
        {
            HoleSize = argValue;
        }

        public void SetHoleType(RT_PCB.TExtendedHoleType argValue)
        {
            HoleType = argValue;
        }

        public void SetShape(RT_GerberOutputs.TApertureShape argValue)
        {
            Shape = argValue;
        }

        public void SetUsage(RT_GerberOutputs.TApertureUsage argValue)
        {
            Usage = argValue;
        }

        public void SetXOffSet(int argValue)
        {
            Xoffset = argValue;
        }

        public void SetXSize(int argValue)
        {
            Xsize = argValue;
        }

        public void SetYOffSet(int argValue)
        {
            Yoffset = argValue;
        }

        public void SetYSize(int argValue)
        {
            Ysize = argValue;
        }

        /// <summary>
        /// Angle is the only floating-point value. Sizes, offsets, hole size and D-code are whole
        /// numbers.
        /// </summary>
        public double Angle
        {
            get { return angle; }
            set { angle = value; }
        }

        public int Dcode
        {
            get { return dcode; }
            set { this.Set(ref dcode, value); }
        }

        public int HoleSize
        {
            get { return holeSize; }
            set { this.Set(ref holeSize, value); }
        }

        public RT_PCB.TExtendedHoleType HoleType
        {
            get { return holeType; }
            set { this.Set(ref holeType, value); }
        }

        public RT_GerberOutputs.TApertureShape Shape
        {
            get { return shape; }
            set { this.Set(ref shape, value); }
        }

        public RT_GerberOutputs.TApertureUsage Usage
        {
            get { return usage; }
            set { this.Set(ref usage, value); }
        }

        public int Xoffset
        {
            get { return xoffset; }
            set { this.Set(ref xoffset, value); }
        }

        public int Xsize
        {
            get { return xsize; }
            set { this.Set(ref xsize, value); }
        }

        public int Yoffset
        {
            get { return yoffset; }
            set { this.Set(ref yoffset, value); }
        }

        public int Ysize
        {
            get { return ysize; }
            set { this.Set(ref ysize, value); }
        }
    }
}
