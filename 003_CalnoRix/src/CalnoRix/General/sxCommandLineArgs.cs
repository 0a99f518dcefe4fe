using System;
using System.Collections.Specialized;
using System.Text.RegularExpressions;


namespace CalnoRix.General
{
	/// <summary>
	/// Switches are stored in a StringDictionary, which keeps keys in lower case, so lookups ignore
	/// case.
	/// </summary>
	public class sxCommandLineArgs {
		private StringDictionary Parameters;

		public sxCommandLineArgs( string[] Args ) {
			Parameters = new StringDictionary();
			// Splitting with a count of 3 splits only at the prefix and the first '=' or ':'. For
			// example, "/a:b:c" gives the name "a" and the value "b:c".
			Regex Spliter = new Regex(@"^-{1,2}|^/|=|:",
				RegexOptions.IgnoreCase|RegexOptions.Compiled);

			Regex Remover = new Regex(@"^['""]?(.*?)['""]?$",
				RegexOptions.IgnoreCase|RegexOptions.Compiled);

			string Parameter = null;
			string[] Parts;

			// Valid parameters forms:
			// {-,/,--}param{ ,=,:}((",')value(",'))
			// Examples: 
			// -param1 value1 --param2 /param3:"Test-:-work" 
			//   /param4=happy -param5 '--=nice=--'

			foreach (string Txt in Args) {
				// Look for new parameters (-,/ or --) and a
				// possible enclosed value (=,:)
				Parts = Spliter.Split(Txt,3);
				// A token without a switch prefix, or a negative number, is the value of a waiting switch.
				if (Parameter != null && (Parts[0].Length > 0 || Regex.IsMatch(Txt, @"^-\d")))
					Parts = new string[] { Txt };

				switch (Parts.Length){
					// Found a value (for the last parameter 
					// found (space separator))
				case 1:
					if ( Parameter != null ) {
						// The first occurrence of a switch wins; later duplicates are dropped.
						if (!Parameters.ContainsKey(Parameter)) {
							// Remove possible enclosing characters (",')
							Parts[0] = Remover.Replace(Parts[0], "$1");
							Parameters.Add(Parameter, Parts[0]);
						}
						Parameter=null;
					}
					// else Error: no parameter waiting for a value (skipped)
					break;

					// Found just a parameter
				case 2:
					// The last parameter is still waiting. 
					// With no value, set it to true.
					if ( Parameter != null ) {
						// A switch followed directly by another switch gets the value "true".
						if (!Parameters.ContainsKey(Parameter)) 
							Parameters.Add(Parameter, "true");
					}
					Parameter=Parts[1];
					break;

					// Parameter with enclosed value
				case 3:
					// The last parameter is still waiting. 
					// With no value, set it to true.
					if ( Parameter != null ) {
						if (!Parameters.ContainsKey(Parameter)) 
							Parameters.Add(Parameter, "true");
					}

					Parameter = Parts[1];

					// Remove possible enclosing characters (",')
					if (!Parameters.ContainsKey(Parameter)) {
						Parts[2] = Remover.Replace(Parts[2], "$1");
						Parameters.Add(Parameter, Parts[2]);
					}

					Parameter=null;
					break;
				}
			}
			// In case a parameter is still waiting
			if (Parameter != null) {
				if (!Parameters.ContainsKey(Parameter)) 
					Parameters.Add(Parameter, "true");
			}
		}

		// Retrieve a parameter value if it exists 
		// (overriding C# indexer property)
		public string this [string Param] {
			get {
				// Returns null when the switch was not given.
				return(Parameters[Param]);
			}
		}
	}
}
