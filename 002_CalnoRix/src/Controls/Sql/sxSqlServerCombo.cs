/*
 * A combo box that Init fills with the entries from SqlServerInfo.Seek, listing each
 * server\instance name once.
 */
using System.ComponentModel;
using System.Data.Sql;
using System.Windows.Forms;

using CalnoRix.DataBase;
using CalnoRix.General;

namespace CalnoRix.Controls.Sql 
{
    public class sxSqlServerCombo : System.Windows.Forms.ComboBox
	{
        #region Private members
        private System.ComponentModel.IContainer components = null;
        #endregion
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}

        #region Ctor's
        public sxSqlServerCombo()
        {
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Builds a key of the form server or server\instance, so HOST with SQLEXPRESS gives
        /// HOST\SQLEXPRESS, and adds an entry only if no item already listed has that key. Seek is
        /// called outside the try, so its failures reach the caller. A failure inside the loop is
        /// swallowed and leaves the items added up to that point.
        /// </summary>
        public void Init()
        {
            string sTmp = string.Empty;
            Items.Clear();
            SqlServerInfo[] arrr = SqlServerInfo.Seek();
            try
            {
                foreach (SqlServerInfo sName in arrr)
                {
                    sTmp = sName.ServerName + (sName.InstanceName == string.Empty ? string.Empty : "\\" + sName.InstanceName);
                    bool bExist = false;
                    foreach (SqlServerInfo sRefName in Items)
                    {
                            // The full server\instance name is compared, so each instance on a
                            // host is listed once.
                            if (sRefName.ServerName + (sRefName.InstanceName == string.Empty ? string.Empty : "\\" + sRefName.InstanceName) == sTmp)
                                bExist = true; 
                    }
                    if (!bExist)
                        Items.Add(sName);
                }
            }
            catch { }
        }

        #endregion
	}
}
