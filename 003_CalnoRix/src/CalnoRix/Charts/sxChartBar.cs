/*
 * Renders a gradient bar chart pixel by pixel into the base class bitmap. In vertical mode the bar
 * fills upward; in horizontal mode it fills along the width, in proportion to the current value
 * over the maximum. Draw visits every pixel and uses IsInMargin and IsOutSideGreenBar to decide
 * when the background colour applies. Otherwise it takes the gradient colour for that row or
 * column from the base GetFGColor, then calls SetImage to overlay the value text.
 * ActualDrawingSpace tells the base class how much area is left after margins for placing that
 * text. Wherever the direction is read, the design is cast to sxChartBarDesign, so it must be one.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace CalnoRix.Charts
{
    public class sxChartBar : sxChartBase
    {
        /// <summary>
        /// Vertical bars have margins on the left, right and top edges, so the bar touches the
        /// bottom. Horizontal bars have margins on the top, bottom and right, so the bar starts at
        /// the left edge. Example: with width 100 and margin 5 in vertical mode, x=3 and x=97 are
        /// margin, and y=98 is not.
        /// </summary>
        protected override bool IsInMargin(int x, int y)
        {
            bool bSide;

            if (((sxChartBarDesign)this._oDesign).eDirection == sxChartBarDesign.e_ChartDirection.VERTICAL)
            {
                bSide = (x < _oDesign.iMarginSize || x > _iWidth - _oDesign.iMarginSize || y < _oDesign.iMarginSize);
            }
            else
            {
                bSide = (y < _oDesign.iMarginSize || y > _iHeight - _oDesign.iMarginSize || x > _iWidth - _oDesign.iMarginSize);
            }

            return bSide;
        }

        /// <summary>
        /// Draw the chart
        /// </summary>
        protected override void Draw()
        {
            // Locks on the control, the same object cResize and ResizeImage lock, so the bitmap
            // cannot be replaced while its pixels are being set.
            lock (this)
            {
                for (int i = _iHeight - 1; i >= 0; i--)
                {
                    for (int j = 0; j < _iWidth; j++)
                    {
                        // An exception for a single pixel is written to debug output and the loop
                        // continues with the next pixel, so one failure does not abort the whole
                        // drawing.
                        try
                        {
                            if (IsInMargin(j, i))
                            {
                                _oBM.SetPixel(j, i, _oDesign.oBKGColor);
                            }
                            else
                            {
                                if (((sxChartBarDesign)_oDesign).eDirection == sxChartBarDesign.e_ChartDirection.VERTICAL)
                                {
                                    // In vertical mode the fill test uses the row, so each row is
                                    // entirely bar or entirely background.
                                    if (IsOutSideGreenBar(i))
                                    {
                                        _oBM.SetPixel(j, i, _oDesign.oBKGColor);
                                    }
                                    else
                                    {
                                        _oBM.SetPixel(j, i, GetFGColor(i, ((sxChartBarDesign)_oDesign).eDirection));
                                    }
                                }
                                else
                                {
                                    // In horizontal mode the fill test uses the column instead.
                                    if (IsOutSideGreenBar(j))
                                    {
                                        _oBM.SetPixel(j, i, _oDesign.oBKGColor);
                                    }
                                    else
                                    {
                                        _oBM.SetPixel(j, i, GetFGColor(j, ((sxChartBarDesign)_oDesign).eDirection));
                                    }
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            System.Diagnostics.Debug.WriteLine(e.Message);
                        }
                    }
                }

                // The value text is drawn over the finished bars while still holding the lock.
                SetImage();
            }
        }

        /// <summary>
        /// Copies every design setting into a new instance with the same direction, so later edits
        /// on the caller's design do not affect this chart. Fonts are shared by reference.
        /// </summary>
        protected override void SetIndependentDesign()
        {
            // The direction can only be passed through the constructor; every other setting is
            // copied field by field below.
            sxChartBarDesign oDesign = new sxChartBarDesign(((sxChartBarDesign)_oDesign).eDirection);

            oDesign.bAutoMaximum = _oDesign.bAutoMaximum;
            oDesign.bReverseGradient = _oDesign.bReverseGradient;
            oDesign.bShowCurValue = _oDesign.bShowCurValue;
            oDesign.eTextAllignHorizontal = _oDesign.eTextAllignHorizontal;
            oDesign.eTextAllignVertical = _oDesign.eTextAllignVertical;
            oDesign.iDecimalDigits = _oDesign.iDecimalDigits;
            oDesign.iMarginSize = _oDesign.iMarginSize;
            oDesign.oBKGColor = _oDesign.oBKGColor;
            oDesign.oFGGradientEnd = _oDesign.oFGGradientEnd;
            oDesign.oFGGradientStart = _oDesign.oFGGradientStart;
            oDesign.oTextBrashColor = _oDesign.oTextBrashColor;
            oDesign.oTextFont = _oDesign.oTextFont;
            oDesign.sValueDisplaySuffix = _oDesign.sValueDisplaySuffix;
            oDesign.sNumberFormat = _oDesign.sNumberFormat;

            // Assigns the field directly rather than going through the oDesign property, so no
            // redraw happens here.
            _oDesign = oDesign;
        }

        /// <summary>
        /// Area left for the value text after margins. Vertical loses two side margins in width and
        /// the top margin in height; horizontal does the reverse. Example: a 200x50 control with
        /// margin 4 in horizontal mode gives 196x42.
        /// </summary>
        protected override Size ActualDrawingSpace
        {
            get
            {
                Size OutPut = new Size();

                if (((sxChartBarDesign)_oDesign).eDirection == sxChartBarDesign.e_ChartDirection.VERTICAL)
                {
                    OutPut.Width = _iWidth - (_oDesign.iMarginSize * 2);
                    OutPut.Height = _iHeight - _oDesign.iMarginSize;
                }
                else
                {
                    OutPut.Width = _iWidth - _oDesign.iMarginSize;
                    OutPut.Height = _iHeight - (_oDesign.iMarginSize * 2);
                }

                return OutPut;
            }
        }

        public sxChartBar(sxChartBarDesign oDesign, float iMaxValue)
            : base(oDesign, iMaxValue)
        {
            // The base constructor has already stored oDesign, subscribed to its updates and
            // created the bitmap from the control size; this repeats the store.
            _oDesign = oDesign;
        }

        /// <summary>
        /// Reports whether a row or column lies beyond the filled share of the bar. The comparison
        /// is against the full height or width, not ActualDrawingSpace. Example: height 100 and
        /// value 30 of 100 in vertical mode; row 99 flips to 0, and 1/100 is not above 0.3, so it
        /// is filled. Row 69 flips to 30, and 31/100 is above 0.3, so it is background.
        /// </summary>
        private bool IsOutSideGreenBar(int iLine)
        {
            if (((sxChartBarDesign)_oDesign).eDirection == sxChartBarDesign.e_ChartDirection.VERTICAL)
            {
                // Flips the row so counting starts at the bottom of the bitmap.
                iLine = _iHeight - 1 - iLine;
            }

            float fRate = _fCurValue / _fMaxValue;

            int iAreaLen = ((sxChartBarDesign)_oDesign).eDirection == sxChartBarDesign.e_ChartDirection.VERTICAL ? _iHeight : _iWidth;
            float fPixelRate = (float)(iLine + 1) / (float)iAreaLen;

            bool bOut = fPixelRate > fRate;

            return bOut;

        }
    }
}
