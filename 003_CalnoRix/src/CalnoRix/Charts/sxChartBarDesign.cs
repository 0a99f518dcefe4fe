/*
 * Stores whether bars are drawn vertically or horizontally, defaulting to horizontal, and calls
 * the inherited ReDraw whenever the setter changes the direction.
 */
using System.Windows.Forms;

namespace CalnoRix.Charts
{
    public class sxChartBarDesign : sxChartBaseDesign
    {
        #region Enum_1

        public enum e_ChartDirection
        {
            VERTICAL = 0,
            HORIZONTAL = 1
        }

        #endregion Enum_1

        #region Attribute_1

        private e_ChartDirection m_eDirection;

        #endregion Attribute_1

        #region Public Methods_1

        public e_ChartDirection eDirection
        {
            get 
            {
                return this.m_eDirection;
            }
            set
            {
                // Assigning the current value returns early, so ReDraw runs only on a real change.
                if(this.m_eDirection == value)
                    return;

                this.m_eDirection = value;

                this.ReDraw();
            }
        }

        /// <summary>
        /// Each read builds a new instance, so it always starts horizontal and callers don't share
        /// state.
        /// </summary>
        public static sxChartBarDesign GetDefaultDesign
        {
            get
            {
                sxChartBarDesign sxCPD = new sxChartBarDesign();

                return sxCPD;
            }
        }

        #endregion Public Methods_1

        #region Constructors_1

        public sxChartBarDesign()
        {
            this.m_eDirection = e_ChartDirection.HORIZONTAL;
        }

        /// <summary>
        /// Sets the field directly, so construction never calls ReDraw.
        /// </summary>
        public sxChartBarDesign(e_ChartDirection eDirection)
        {
            this.m_eDirection = eDirection;
        }

        #endregion Constructors_1
    }
}
