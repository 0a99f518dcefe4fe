/*
 * Abstract PictureBox-based chart that holds an off-screen bitmap, current and maximum values, and
 * a design object. It redraws through the abstract Draw whenever one of these changes. The bar
 * subclass paints pixels into _oBM, takes gradient colours from GetFGColor, and finishes with
 * SetImage. SetImage writes the formatted value at a point derived from the design's alignment and
 * ActualDrawingSpace. Control resizes, design update events and SetSize each recreate the bitmap
 * and redraw, and all bitmap work is guarded by lock(this). bIndependentDesign switches between
 * the caller's design instance and a copy made by the subclass.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace CalnoRix.Charts
{
    public abstract class sxChartBase : PictureBox
    {
        private delegate void UpdateImageDelegate();

        /// <summary>
        /// Current Value
        /// </summary>
        protected float _fCurValue;

        /// <summary>
        /// Current Maximum Value
        /// </summary>
        protected float _fMaxValue;

        /// <summary>
        /// Width and height available for the value text once margins are removed; GetStringPostion
        /// aligns the text within this size.
        /// </summary>
        protected abstract Size ActualDrawingSpace { get; }

        /// <summary>
        /// Chart Design
        /// </summary>
        protected sxChartBaseDesign _oDesign;

        /// <summary>
        /// Gets or Sets Design
        /// </summary>
        public sxChartBaseDesign oDesign
        {
            get { return _oDesign; }
            // Assigning the same instance does nothing. Otherwise the ResizeControl subscription
            // moves from the old design to the new one, so only the current design triggers
            // redraws, and then the chart draws once.
            set
            {
                if (_oDesign == value)
                    return;

                if (_oDesign != null)
                    _oDesign.evntDesignUpdated -= new sxChartBaseDesign.dlgDesignUpdated(ResizeControl);
                _oDesign = value;
                if (_oDesign != null)
                    _oDesign.evntDesignUpdated += new sxChartBaseDesign.dlgDesignUpdated(ResizeControl);
                Draw();
            }
        }

        /// <summary>
        /// Gets or Sets the Current Value
        /// </summary>
        public virtual float fCurValue
        {
            get { return _fCurValue; }
            // Equal values are ignored. When bAutoMaximum is on, a larger value also raises the
            // maximum so the bar stays within full length. Example: with max 100, setting 150
            // makes max 150 and the ratio exactly 1.
            set
            {
                if (_fCurValue == value)
                    return;

                if ((value > _fMaxValue) && _oDesign.bAutoMaximum)
                {
                    _fMaxValue = value;
                }

                _fCurValue = value;
                Draw();
            }
        }

        /// <summary>
        /// Gets or sets the Maximum Value (To Calculate Rate)
        /// </summary>
        public float fMaxValue
        {
            get { return _fMaxValue; }
            // Changing the maximum rescales the bar and redraws; setting the same value skips
            // drawing.
            set
            {
                if (_fMaxValue == value)
                    return;

                _fMaxValue = value;
                Draw();
            }
        }

        /// <summary>
        /// When it is false, this control only has pointers of designs provided by the caller.
        /// When it is true, this control has its own design that contains same values 
        /// in the initial design. 
        /// If a caller set false and make changes on design (e.g. change width),
        /// a control's design will be changed automatically because they have same instance.
        /// Also, if a caller set true after changing design, a control does not keep original design.
        /// </summary>
        private bool b_fIndependentDesign;
        /// <summary>
        /// The design given to the constructor; it is restored when bIndependentDesign is set to
        /// false.
        /// </summary>
        private sxChartBaseDesign oOriginalDesign;

        public bool bIndependentDesign
        {
            get { return b_fIndependentDesign; }
            // True replaces the design with the subclass's copy of whatever design is current.
            // False returns to the constructor's design and drops any copy. Neither branch redraws
            // or moves the ResizeControl subscription.
            set
            {
                if (value)
                {
                    SetIndependentDesign();
                }
                else
                {
                    _oDesign = oOriginalDesign;
                }

                b_fIndependentDesign = value;
            }
        }
        
        /// <summary>
        /// Gets Chart Image
        /// </summary>
        public Image ChartImage
        {
            get
            {
                // Returns the bitmap itself under the lock, not a copy. A later cResize may
                // replace it, and SetSize disposes it.
                lock (this)
                {
                    return _oBM;
                }
            }
        }

        /// <summary>
        /// Width of Image of the chart.
        /// </summary>
        protected int _iWidth;
        public int iCurrentWidth
        {
            get { return _iWidth; }
        }

        /// <summary>
        /// Height of Image of the chart.
        /// </summary>
        protected int _iHeight;
        public int iCurrentHeight
        {
            get { return _iHeight; }
        }

        /// <summary>
        /// Image of the chart.
        /// </summary>
        protected Bitmap _oBM;

        /// <summary>
        /// Stores the design as both current and original, listens for design updates and control
        /// resizes, then builds a bitmap from the control's current size without drawing. oDesign
        /// must not be null, since its event is subscribed here.
        /// </summary>
        internal sxChartBase(sxChartBaseDesign oDesign, float iMaxValue)
        {
            _iWidth = 0;
            _iHeight = 0;

            _oDesign = oDesign;
            oOriginalDesign = oDesign;
            _fMaxValue = iMaxValue;

            _oDesign.evntDesignUpdated += new sxChartBaseDesign.dlgDesignUpdated(
                ResizeControl);
            this.Resize += new System.EventHandler(sxChartBase_Resize);

            cResize(false);
        }

        /// <summary>
        /// The parameterless constructor sets no design, no values and no event handlers.
        /// </summary>
        public sxChartBase()
        {
            _iWidth = 0;
            _iHeight = 0;

        }

        void sxChartBase_Resize(object sender, EventArgs e)
        {
            cResize(true);
        }

        /// <summary>
        /// With a Container set, the stored size is taken from the control only while one dimension
        /// is still zero, so a size from SetSize survives later control resizes. Without a
        /// Container the control's current size is used every time. A new bitmap is created in both
        /// cases; it is drawn only when bRedraw is true.
        /// </summary>
        private void cResize(bool bRedraw)
        {
            lock (this)
            {
                if (this.Container != null)
                {
                    if (_iWidth == 0 || _iHeight == 0)
                    {
                        _iHeight = this.Height;
                        _iWidth = this.Width;
                    }
                }
                else
                {
                    _iHeight = this.Height;
                    _iWidth = this.Width;
                }

                _oBM = new Bitmap(_iWidth, _iHeight);
                if (bRedraw)
                {
                    Draw();
                }
            }
        }

        /// <summary>
        /// Disposes the old bitmap before creating one of the requested size. It also stores that
        /// size so Draw and later cResize calls use it.
        /// </summary>
        private void ResizeImage(int iWidth, int iHeight)
        {
            lock (this)
            {
                if (_oBM != null)
                {
                    _oBM.Dispose();
                }

                _oBM = new Bitmap(iWidth, iHeight);
                _iWidth = iWidth;
                _iHeight = iHeight;

                Draw();
            }
        }

        /// <summary>
        /// Computes the top-left point of the value text from the vertical and horizontal alignment
        /// settings, relative to ActualDrawingSpace. Example: space 196x42 and text 40x14 with
        /// CENTER and MIDDLE give X=98-20=78 and Y=21-7=14.
        /// </summary>
        private Point GetStringPostion(string stringToPaint)
        {
            Point OutPutPoint = new Point();

            switch (_oDesign.eTextAllignVertical)
            {
                case sxChartBaseDesign.e_TextAllignmentVertical.LOWER:
                    OutPutPoint.Y = ActualDrawingSpace.Height - MeasureStringWithWidth(stringToPaint).Height;
                    break;
                case sxChartBaseDesign.e_TextAllignmentVertical.MIDDLE:
                    OutPutPoint.Y = (ActualDrawingSpace.Height / 2) - (MeasureStringWithWidth(stringToPaint).Height / 2);
                    break;
                case sxChartBaseDesign.e_TextAllignmentVertical.UPPER:
                    OutPutPoint.Y = 0;
                    break;
            }

            switch (_oDesign.eTextAllignHorizontal)
            {
                case sxChartBaseDesign.e_TextAllignmentHorizontal.LEFT:
                    OutPutPoint.X = 0;
                    break;
                case sxChartBaseDesign.e_TextAllignmentHorizontal.CENTER:
                    OutPutPoint.X = (ActualDrawingSpace.Width / 2) - (MeasureStringWithWidth(stringToPaint).Width / 2);
                    break;
                case sxChartBaseDesign.e_TextAllignmentHorizontal.RIGHT:
                    OutPutPoint.X = ActualDrawingSpace.Width - MeasureStringWithWidth(stringToPaint).Width;
                    break;
            }

            return OutPutPoint;
        }

        private Size MeasureStringWithWidth(string stringToPaint)
        {
            return TextRenderer.MeasureText(stringToPaint, _oDesign.oTextFont);
        }

        protected abstract bool IsInMargin(int x, int y);

        /// <summary>
        /// Interpolates linearly from the start colour to the end colour along the bar;
        /// bReverseGradient swaps the two. Vertical rows are flipped so the start colour sits at
        /// the bottom. Example: start (0,0,0), end (200,100,0), width 100, column 50 gives a rate
        /// of 0.5 and the colour (100,50,0).
        /// </summary>
        protected System.Drawing.Color GetFGColor(int iLine, sxChartBarDesign.e_ChartDirection eDirection)
        {
            if (eDirection == sxChartBarDesign.e_ChartDirection.VERTICAL)
                iLine = _iHeight - 1 - iLine;

            int iRStart, iGStart, iBStart;
            int iREnd, iGEnd, iBEnd;

            if (_oDesign.bReverseGradient)
            {
                iRStart = Convert.ToInt16(_oDesign.oFGGradientEnd.R);
                iGStart = Convert.ToInt16(_oDesign.oFGGradientEnd.G);
                iBStart = Convert.ToInt16(_oDesign.oFGGradientEnd.B);
                iREnd = Convert.ToInt16(_oDesign.oFGGradientStart.R);
                iGEnd = Convert.ToInt16(_oDesign.oFGGradientStart.G);
                iBEnd = Convert.ToInt16(_oDesign.oFGGradientStart.B);
            }
            else
            {
                iRStart = Convert.ToInt16(_oDesign.oFGGradientStart.R);
                iGStart = Convert.ToInt16(_oDesign.oFGGradientStart.G);
                iBStart = Convert.ToInt16(_oDesign.oFGGradientStart.B);
                iREnd = Convert.ToInt16(_oDesign.oFGGradientEnd.R);
                iGEnd = Convert.ToInt16(_oDesign.oFGGradientEnd.G);
                iBEnd = Convert.ToInt16(_oDesign.oFGGradientEnd.B);
            }

            // Each step equals the end minus the start, so a falling channel gets a negative step.
            int iRControl = (iRStart - iREnd) * -1;
            int iGControl = (iGStart - iGEnd) * -1;
            int iBControl = (iBStart - iBEnd) * -1;

            int iAreaLen = eDirection == sxChartBarDesign.e_ChartDirection.VERTICAL ? _iHeight : _iWidth;
            float fRate = (float)iLine / (float)iAreaLen;

            // Convert.ToInt16 rounds the scaled step to the nearest integer, with ties going to
            // the even value.
            int iR = iRStart + Convert.ToInt16(iRControl * fRate);
            int iG = iGStart + Convert.ToInt16(iGControl * fRate);
            int iB = iBStart + Convert.ToInt16(iBControl * fRate);

            // The three-argument FromArgb yields a fully opaque colour whatever alpha the design
            // colours had.
            System.Drawing.Color oCorlor = System.Drawing.Color.FromArgb(iR, iG, iB);

            return oCorlor;
        }

        /// <summary>
        /// Reset Colors
        /// </summary>
        public void ResetColors()
        {
            // Acts only once the handle exists and the control sits on a form. It sets a
            // transparent background and a flat gradient in the form's ForeColor, without
            // redrawing.
            if (this.IsHandleCreated && this.FindForm() != null)
            {
                _oDesign.oBKGColor = System.Drawing.Color.Transparent;
                _oDesign.oFGGradientStart = this.FindForm().ForeColor;
                _oDesign.oFGGradientEnd = this.FindForm().ForeColor;
            }
        }

        /// <summary>
        /// Recreates the image and redraws the chart
        /// </summary>
        public void ResizeControl()
        {
            // Also called by the design's update event; it redraws at whatever size cResize
            // settles on.
            cResize(true);
        }

        protected abstract void Draw();

        protected abstract void SetIndependentDesign();

        /// <summary>
        /// Draws the formatted value over the bitmap. Failures are logged and swallowed so drawing
        /// can continue. Graphics and brush are disposed after drawing.
        /// </summary>
        protected void SetImage()
        {
            lock (this)
            {
                try
                {
                    if (_oDesign.bShowCurValue)
                    {
                        using (Graphics oGraphics = Graphics.FromImage(_oBM))
                        using (SolidBrush oSolidBrash = new SolidBrush(_oDesign.oTextBrashColor))
                        {
                        // sNumberFormat is a composite format string applied to the current value.
                        // Example: "{0:F1}" with 3.14 gives "3.1", and the suffix is appended
                        // after it.
                        string stringToPaint = string.Format(_oDesign.sNumberFormat, _fCurValue) + _oDesign.sValueDisplaySuffix;

                        oGraphics.DrawString(stringToPaint, _oDesign.oTextFont, oSolidBrash, GetStringPostion(stringToPaint));
                        }

                    }
                }
                catch (Exception oError)
                {
                    CalnoRix.API.apiHelperFunctions.OutputDebugString("Error : sxChartBase.SetImage: " + CalnoRix.General.sxDebug.GetRecursiveException(oError, ""));
                }
            }
        }

        /// <summary>
        /// Sets the Size of this chart, and redraws the image
        /// </summary>
        /// <param name="iWidth"></param>
        /// <param name="iHeight"></param>
        public void SetSize(int iWidth, int iHeight)
        {
            // Sets the size directly, disposing the old bitmap, and redraws. While a Container is
            // set, later control resizes keep this size.
            ResizeImage(iWidth, iHeight);
        }
    }
}
