/*
 * Combo box listing every encoding the runtime reports, each as "[codepage] display name", and
 * selecting one by code page. Both Init overloads clear the list and rebuild it. The parameterless
 * overload preselects the current culture's ANSI code page; the other preselects the given one.
 * SelectedCodePage parses the number back out of the selected item's text, and setting it rebuilds
 * the list.
 */
using System;
using System.Text;


using DevComponents.DotNetBar.Controls;

namespace CalnoRix.Controls
{
	public class sxEncodingCombo : ComboBoxEx
	{
		public sxEncodingCombo()
			: base()
		{ }

		/// <summary>
		/// Load all available encodings and select the current culture code page.
		/// </summary>
		public void Init()
		{
			Items.Clear();

			int iSelIndex = -1;
			int iInsIndex;
			for (int i = 0; i < Encoding.GetEncodings().Length; i++)
			{
				EncodingInfo epCurrent = Encoding.GetEncodings()[i];

				iInsIndex = Items.Add("[" + epCurrent.CodePage + "] " + epCurrent.DisplayName);

				// For an en-US culture this is 1252, so the entry starting "[1252]" becomes
				// selected.
				if (epCurrent.CodePage == System.Threading.Thread.CurrentThread.CurrentCulture.TextInfo.ANSICodePage)
					iSelIndex = iInsIndex;

			}

			// With no match, nothing is selected because the list was just rebuilt.
			if (iSelIndex > -1)
				SelectedIndex = iSelIndex;
		}
		public void Init(int iEncoding)
		{
			Items.Clear();

			int iSelIndex = -1;
			int iInsIndex;
			for (int i = 0; i < Encoding.GetEncodings().Length; i++)
			{
				EncodingInfo epCurrent = Encoding.GetEncodings()[i];

				iInsIndex = Items.Add("[" + epCurrent.CodePage + "] " + epCurrent.DisplayName);

				if (epCurrent.CodePage == iEncoding)
					iSelIndex = iInsIndex;

			}

			if (iSelIndex > -1)
				SelectedIndex = iSelIndex;
		}

		/// <summary>
		/// The Codepage of the selected encoding.
		/// </summary>
		public int SelectedCodePage
		{
			get
			{
				try
				{
					int i;
					// For "[1252] Western European (Windows)": Substring(1) drops "[", the text up
					// to "]" is "1252", and it parses to 1252.
					string sCP = SelectedItem.ToString().Substring(1);
					sCP = sCP.Substring(0, sCP.IndexOf("]"));
					int.TryParse(sCP, out i);
					return i;
				}
				catch
				{
					// A null SelectedItem or a missing "]" ends up here, and an unparsable number
					// leaves i at 0, so 0 means no usable selection.
					return 0;
				}
			}
			set
			{
				// Rebuilds the whole list. A code page that is not listed leaves nothing selected.
				this.Init(value);
			}
		}
	}
}
