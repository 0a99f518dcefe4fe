using System;
using System.Runtime.CompilerServices;

namespace CalnoRix.Collections
{
	/// <summary>
	/// Holds the conditions parsed from one filter text, in the order they appear; every item is an
	/// sxExpression.
	/// </summary>
	public class sxExpressions : System.Collections.CollectionBase
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public sxExpressions(string HoleFilterExpression)
		{
			// Runs first in every constructor of these types, before any member is set.
			VZ8F7Dm1HrbiYRKRqAf.gte0bNmEHMTW1irIZ5l.V7Jgd98zH10vo();
			try
			{
				this.SplitFilter(HoleFilterExpression);
			}
			catch (Exception oErr)
			{
				// Rethrowing with throw oErr restarts the stack trace at this line, so the
				// original throw site is lost; the same holds for every catch in these files.
				throw oErr;
			}
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        public sxExpressions()
        {
            VZ8F7Dm1HrbiYRKRqAf.gte0bNmEHMTW1irIZ5l.V7Jgd98zH10vo();
        }

        /// <summary>
        /// Splits the filter text on two separator words, one five characters long and one four,
        /// compared case-insensitively, and adds one sxExpression per piece. A null text throws
        /// here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SplitFilter(string HoleFilterExpression)
		{
			try
			{
				int Start = 0;
				int SubstrLen = 5;
				// SubstrLen is the end of a five-character window, so it starts at 5. The window
				// never reaches the last five characters, so a separator at the very end is not
				// matched and stays inside the final piece.
				while (SubstrLen <= HoleFilterExpression.Length - 5)
				{
					string Separator = HoleFilterExpression.Substring(SubstrLen - 5, 5).ToUpper();
					if (Separator == YxuktFmVSvIey1EKnA8.WGyLxUmyCUcYr5tThaF.sPNmTRBan(73152))
					{
						// The piece runs from Start up to the window's start, so the separator
						// itself is left out. The piece keeps any spaces that stood next to it.
						this.Add(new sxExpression(HoleFilterExpression.Substring(Start, SubstrLen - Start - 5)));
						Start = SubstrLen;
                    }
					SubstrLen++;
				}
				// The second pass does not reset Start. Four-character separators found before the
				// last five-character one give a negative length and throw, so filters that mix
				// both kinds only work when every four-character separator comes after the last
				// five-character one.
				SubstrLen = 4;
				while (SubstrLen <= HoleFilterExpression.Length - 4)
				{
					string Separator = HoleFilterExpression.Substring(SubstrLen - 4, 4).ToUpper();
					if (Separator == YxuktFmVSvIey1EKnA8.WGyLxUmyCUcYr5tThaF.sPNmTRBan(73166))
					{
						this.Add(new sxExpression(HoleFilterExpression.Substring(Start, SubstrLen - Start - 4)));
						Start = SubstrLen;
                    }
					SubstrLen++;
				}
				// Whatever follows the last separator, or the whole text when none was found,
				// becomes the final condition. An empty text still adds one condition, and that
				// condition then fails to parse.
				this.Add(new sxExpression(HoleFilterExpression.Substring(Start)));
			}
			catch (Exception oErr)
			{
				throw oErr;
			}
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        public new sxExpression Item(int Index)
		{
			return (sxExpression)(this.List[Index]);
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        public new int Add(sxExpression value)
		{
			return (this.List.Add(value));
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        public new void Remove(sxExpression value)
		{
			this.List.Remove(value);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void FindExpression(sxExpression Expression)
		{
			// Index is computed but never used, and nothing else happens.
			int Index = List.IndexOf(Expression);
		}
	}

	/// <summary>
	/// One "property operator value" condition.
	/// </summary>
	public class sxExpression
	{
		private string propertyName;
		private string operatorText;
		private string userValue;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public sxExpression()
        {
            VZ8F7Dm1HrbiYRKRqAf.gte0bNmEHMTW1irIZ5l.V7Jgd98zH10vo();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public sxExpression(string PropValue, string Opr, string Usrvalue)
		{
			VZ8F7Dm1HrbiYRKRqAf.gte0bNmEHMTW1irIZ5l.V7Jgd98zH10vo();
			this.PropertyName = PropValue;
			this.Operator = Opr;
			// Assigns UserValue twice; the result is the same as a single assignment.
			this.UserValue = this.UserValue = Usrvalue;
		}

		/// <summary>
		/// Splits on spaces into at most three parts, so the value may contain spaces. Fewer than
		/// three parts throw an IndexOutOfRangeException. A leading space gives an empty property
		/// name, because Split keeps empty entries.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public sxExpression(string HoleExpression)
		{
			VZ8F7Dm1HrbiYRKRqAf.gte0bNmEHMTW1irIZ5l.V7Jgd98zH10vo();
			try
			{
				string[] strSplitExpr = new string[2];
				strSplitExpr = HoleExpression.Split(new char[] {' '}, 3);
				this.PropertyName = strSplitExpr[0];
				this.Operator = strSplitExpr[1].Trim();
				this.UserValue = strSplitExpr[2].Trim();
			}
			catch (Exception oErr)
			{
				throw oErr;
			}
		}

        public string PropertyName
		{
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
			{
				return propertyName;
			}
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
			{
				propertyName = value;
			}
		}

        public string Operator
		{
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
			{
				return operatorText;
			}
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
			{
				operatorText = value;
			}
		}

        public string UserValue
		{
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
			{
				return userValue;
			}
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
			{
				userValue = value;
			}
		}
	}

	/// <summary>
	/// Removes from an sxCustomCollection every item that fails any condition, and stores it in the
	/// collection's hidden store.
	/// </summary>
	public class sxCollectionFilter
	{

		/// <summary>
		/// Default constructor
		/// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public sxCollectionFilter()
        {
            VZ8F7Dm1HrbiYRKRqAf.gte0bNmEHMTW1irIZ5l.V7Jgd98zH10vo();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public sxCollectionFilter(object ObjToFilter, string Filter)
		{
			VZ8F7Dm1HrbiYRKRqAf.gte0bNmEHMTW1irIZ5l.V7Jgd98zH10vo();
			this.ApplyFilter(ObjToFilter, Filter);
        }

        #region Metodos Privados

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool CompareString(string ObjectVal, string Operator, string Expression)
		{
			bool rc = false;
			try
			{
				// Comparacao normal, caso o valor seja igual
				if (Operator == YxuktFmVSvIey1EKnA8.WGyLxUmyCUcYr5tThaF.sPNmTRBan(73178))
				{
					// Trailing spaces are ignored on both sides, so "abc  " equals "abc"; leading
					// spaces still count.
					if (ObjectVal.TrimEnd() == Expression.TrimEnd())
					{
						rc = true;
					}
				}
				else if (Operator == YxuktFmVSvIey1EKnA8.WGyLxUmyCUcYr5tThaF.sPNmTRBan(73184) || Operator == YxuktFmVSvIey1EKnA8.WGyLxUmyCUcYr5tThaF.sPNmTRBan(73192))
				{
					// Diferente
					if (ObjectVal.TrimEnd() != Expression.TrimEnd())
					{
						rc = true;
					}
				}
				// Verifica parte da string dentro da string ou iniciada
				else if (Operator.ToUpper() == YxuktFmVSvIey1EKnA8.WGyLxUmyCUcYr5tThaF.sPNmTRBan(73200))
				{
					// For this operator a marker text is removed from the value, and the remaining
					// text must appear anywhere in the item's string. The test is ordinal and
					// case-sensitive. An empty remainder always matches.
					string StrToTest = Expression.Replace(YxuktFmVSvIey1EKnA8.WGyLxUmyCUcYr5tThaF.sPNmTRBan(73218), "");
					int Pos = ObjectVal.IndexOf(StrToTest);
					if (Pos != -1)
					{
						rc = true;
					}
				}
				else
				{
					throw new Exception(YxuktFmVSvIey1EKnA8.WGyLxUmyCUcYr5tThaF.sPNmTRBan(73224) + Operator + YxuktFmVSvIey1EKnA8.WGyLxUmyCUcYr5tThaF.sPNmTRBan(73254));
				}

			}
			catch (Exception oErr)
			{
				throw oErr;
			}
			return (rc);
		}

        /// <summary>
        /// Every numeric and date comparer below returns true only when the relation holds. An
        /// operator they do not know throws instead of returning false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool CompareInt(int ObjectVal, string Operator, int Expression)
		{
			bool rc = false;
			try
			{
				// Comparacao normal, caso o valor seja igual
				if (Operator == YxuktFmVSvIey1EKnA8.WGyLxUmyCUcYr5tThaF.sPNmTRBan(73334))
				{
					if (ObjectVal == Expression)
					{
						rc = true;
					}
				}
					// Caso seja maior que a expressao
				else if (Operator == YxuktFmVSvIey1EKnA8.WGyLxUmyCUcYr5tThaF.sPNmTRBan(73340))
				{
					if (ObjectVal > Expression)
					{
						rc = true;
					}
				}
					// Caso seja maior ou igual a expressão
				else if (Operator == YxuktFmVSvIey1EKnA8.WGyLxUmyCUcYr5tThaF.sPNmTRBan(73346))
				{
					if (ObjectVal >= Expression)
					{
						rc = true;
					}
				}
					// Caso seja menor que a expressao
				else if (Operator == YxuktFmVSvIey1EKnA8.WGyLxUmyCUcYr5tThaF.sPNmTRBan(73354))
				{
					if (ObjectVal < Expression)
					{
						rc = true;
					}
				}
					// Caso seja menor ou igual a expressão
				else if (Operator == YxuktFmVSvIey1EKnA8.WGyLxUmyCUcYr5tThaF.sPNmTRBan(73360))
				{
					if (ObjectVal <= Expression)
					{
						rc = true;
					}
				}
					// Caso seja diferente a expressão
				else if (Operator == YxuktFmVSvIey1EKnA8.WGyLxUmyCUcYr5tThaF.sPNmTRBan(73368) || Operator == YxuktFmVSvIey1EKnA8.WGyLxUmyCUcYr5tThaF.sPNmTRBan(73376))
				{
					if (ObjectVal != Expression)
					{
						rc = true;
					}
				}
					// Caso o operador nao esteja nos padroes
				else
				{
					throw new Exception(YxuktFmVSvIey1EKnA8.WGyLxUmyCUcYr5tThaF.sPNmTRBan(73384) + Operator + YxuktFmVSvIey1EKnA8.WGyLxUmyCUcYr5tThaF.sPNmTRBan(73414));
				}
			}
			catch (Exception oErr)
			{
				throw oErr;
			}
			return (rc);
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool CompareDecimalToInt(decimal ObjectVal, string Operator, int Expression)
		{
			bool rc = false;
			try
			{
				// Caso seja igual a expressao
				if (Operator == YxuktFmVSvIey1EKnA8.WGyLxUmyCUcYr5tThaF.sPNmTRBan(73488))
				{
					if (ObjectVal == Expression)
					{
						rc = true;
					}
				}
					// Caso seja maior que a expressao
				else if (Operator == YxuktFmVSvIey1EKnA8.WGyLxUmyCUcYr5tThaF.sPNmTRBan(73494))
				{
					if (ObjectVal > Expression)
					{
						rc = true;
					}
				}
					// Caso seja maior ou igual que a expressao
				else if (Operator == YxuktFmVSvIey1EKnA8.WGyLxUmyCUcYr5tThaF.sPNmTRBan(73500))
				{
					if (ObjectVal >= Expression)
					{
						rc = true;
					}
				}
					// Caso seja menor que a expressao
				else if (Operator == YxuktFmVSvIey1EKnA8.WGyLxUmyCUcYr5tThaF.sPNmTRBan(73508))
				{
					if (ObjectVal < Expression)
					{
						rc = true;
					}
				}
					// Caso seja menor ou igual a expressao
				else if (Operator == YxuktFmVSvIey1EKnA8.WGyLxUmyCUcYr5tThaF.sPNmTRBan(73514))
				{
					if (ObjectVal <= Expression)
					{
						rc = true;
					}
				}
					// Caso seja diferente a expressao
				else if (Operator == YxuktFmVSvIey1EKnA8.WGyLxUmyCUcYr5tThaF.sPNmTRBan(73522) || Operator == YxuktFmVSvIey1EKnA8.WGyLxUmyCUcYr5tThaF.sPNmTRBan(73530))
				{
					if (ObjectVal != Expression)
					{
						rc = true;
					}
				}
					// Caso o operador nao esteja nos padroes
				else
				{
					throw new Exception(YxuktFmVSvIey1EKnA8.WGyLxUmyCUcYr5tThaF.sPNmTRBan(73538) + Operator + YxuktFmVSvIey1EKnA8.WGyLxUmyCUcYr5tThaF.sPNmTRBan(73568));
				}

			}
			catch (Exception oErr)
			{
				throw oErr;
			}
			return (rc);
		}

        /// <summary>
        /// Guids and flags support only one operator; any other operator throws.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool CompareGuid(Guid ObjectVal, string Operator, Guid Expression)
		{
			bool rc = false;
			try
			{
				if (Operator == YxuktFmVSvIey1EKnA8.WGyLxUmyCUcYr5tThaF.sPNmTRBan(73642))
				{
					if (ObjectVal == Expression)
					{
						rc = true;
					}
				}
					// Caso o operador nao esteja nos padroes
				else
				{
					throw new Exception(YxuktFmVSvIey1EKnA8.WGyLxUmyCUcYr5tThaF.sPNmTRBan(73648) + Operator + YxuktFmVSvIey1EKnA8.WGyLxUmyCUcYr5tThaF.sPNmTRBan(73678));
				}

			}
			catch (Exception oErr)
			{
				throw oErr;
			}
			return (rc);
		}

        /// <summary>
        /// CompareDouble uses exact equality, so a value such as 0.1+0.2 will not equal 0.3. It has
        /// no "not equal" branch.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool CompareDouble(double ObjectVal, string Operator, double Expression)
		{
			bool rc = false;
			try
			{
				// Caso o campo seja igual a expressao
				if (Operator == YxuktFmVSvIey1EKnA8.WGyLxUmyCUcYr5tThaF.sPNmTRBan(73754))
				{
					if (ObjectVal == Expression)
					{
						rc = true;
					}
				}
					// Caso o campo seja maior que a expressao
				else if (Operator == YxuktFmVSvIey1EKnA8.WGyLxUmyCUcYr5tThaF.sPNmTRBan(73760))
				{
					if (ObjectVal > Expression)
					{
						rc = true;
					}
				}
					// Caso o campo seja maior ou igual que a expressao
				else if (Operator == YxuktFmVSvIey1EKnA8.WGyLxUmyCUcYr5tThaF.sPNmTRBan(73766))
				{
					if (ObjectVal >= Expression)
					{
						rc = true;
					}
				}
					// Caso o campo seja menor que a expressao
				else if (Operator == YxuktFmVSvIey1EKnA8.WGyLxUmyCUcYr5tThaF.sPNmTRBan(73774))
				{
					if (ObjectVal < Expression)
					{
						rc = true;
					}
				}
					// Caso o campo seja a menor ou igual que expressao
				else if (Operator == YxuktFmVSvIey1EKnA8.WGyLxUmyCUcYr5tThaF.sPNmTRBan(73780))
				{
					if (ObjectVal <= Expression)
					{
						rc = true;
					}
				}
					// Caso o operador nao esteja nos padroes
				else
				{
					throw new Exception(YxuktFmVSvIey1EKnA8.WGyLxUmyCUcYr5tThaF.sPNmTRBan(73788) + Operator + YxuktFmVSvIey1EKnA8.WGyLxUmyCUcYr5tThaF.sPNmTRBan(73818));
				}
			}
			catch (Exception oErr)
			{
				throw oErr;
			}
			return (rc);
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool CompareDecimal(decimal ObjectVal, string Operator, decimal Expression)
		{
			bool rc = false;
			try
			{
				// Caso o campo seja igual a expressao
				if (Operator == YxuktFmVSvIey1EKnA8.WGyLxUmyCUcYr5tThaF.sPNmTRBan(73898))
				{
					if (ObjectVal == Expression)
					{
						rc = true;
					}
				}
					// Caso o campo seja maior que a expressao
				else if (Operator == YxuktFmVSvIey1EKnA8.WGyLxUmyCUcYr5tThaF.sPNmTRBan(73904))
				{
					if (ObjectVal > Expression)
					{
						rc = true;
					}
				}
					// Caso o campo seja maior ou igual que a expressao
				else if (Operator == YxuktFmVSvIey1EKnA8.WGyLxUmyCUcYr5tThaF.sPNmTRBan(73910))
				{
					if (ObjectVal >= Expression)
					{
						rc = true;
					}
				}
					// Caso o campo seja menor que a expressao
				else if (Operator == YxuktFmVSvIey1EKnA8.WGyLxUmyCUcYr5tThaF.sPNmTRBan(73918))
				{
					if (ObjectVal < Expression)
					{
						rc = true;
					}
				}
					// Caso o campo seja a menor ou igual que expressao
				else if (Operator == YxuktFmVSvIey1EKnA8.WGyLxUmyCUcYr5tThaF.sPNmTRBan(73924))
				{
					if (ObjectVal <= Expression)
					{
						rc = true;
					}
				}
					// Caso o operador nao esteja nos padroes
				else
				{
					throw new Exception(YxuktFmVSvIey1EKnA8.WGyLxUmyCUcYr5tThaF.sPNmTRBan(73932) + Operator + YxuktFmVSvIey1EKnA8.WGyLxUmyCUcYr5tThaF.sPNmTRBan(73962));
				}
			}
			catch (Exception oErr)
			{
				throw oErr;
			}
			return (rc);
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool CompareDateTime(DateTime ObjectVal, string Operator, DateTime Expression)
		{
			bool rc = false;
			try
			{
				// Caso o campo seja igual a expressao
				if (Operator == YxuktFmVSvIey1EKnA8.WGyLxUmyCUcYr5tThaF.sPNmTRBan(74044))
				{
					if (ObjectVal == Expression)
					{
						rc = true;
					}
				}
					// Caso o campo seja maior que a expressao
				else if (Operator == YxuktFmVSvIey1EKnA8.WGyLxUmyCUcYr5tThaF.sPNmTRBan(74050))
				{
					if (ObjectVal > Expression)
					{
						rc = true;
					}
				}
					// Caso o campo seja maior ou igual que a expressao
				else if (Operator == YxuktFmVSvIey1EKnA8.WGyLxUmyCUcYr5tThaF.sPNmTRBan(74056))
				{
					if (ObjectVal >= Expression)
					{
						rc = true;
					}
				}
					// Caso o campo seja menor que a expressao
				else if (Operator == YxuktFmVSvIey1EKnA8.WGyLxUmyCUcYr5tThaF.sPNmTRBan(74064))
				{
					if (ObjectVal < Expression)
					{
						rc = true;
					}
				}
					// Caso o campo seja a menor ou igual que expressao
				else if (Operator == YxuktFmVSvIey1EKnA8.WGyLxUmyCUcYr5tThaF.sPNmTRBan(74070))
				{
					if (ObjectVal <= Expression)
					{
						rc = true;
					}
				}
					// Caso o operador nao esteja nos padroes
				else
				{
					throw new Exception(YxuktFmVSvIey1EKnA8.WGyLxUmyCUcYr5tThaF.sPNmTRBan(74078) + Operator + YxuktFmVSvIey1EKnA8.WGyLxUmyCUcYr5tThaF.sPNmTRBan(74108));
				}
			}
			catch (Exception oErr)
			{
				throw oErr;
			}
			return (rc);
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool CompareBool(bool ObjectVal, string Operator, bool Expression)
		{
			bool rc = false;
			try
			{
				// Caso seja igual a expressao
				if (Operator == YxuktFmVSvIey1EKnA8.WGyLxUmyCUcYr5tThaF.sPNmTRBan(74192))
				{
					if (ObjectVal == Expression)
					{
						rc = true;
					}
				}
					// Caso o operador nao esteja nos padroes
				else
				{
					throw new Exception(YxuktFmVSvIey1EKnA8.WGyLxUmyCUcYr5tThaF.sPNmTRBan(74198) + Operator + YxuktFmVSvIey1EKnA8.WGyLxUmyCUcYr5tThaF.sPNmTRBan(74228));
				}

			}
			catch (Exception oErr)
			{
				throw oErr;
			}
			return (rc);
		}

        /// <summary>
        /// A null property passes only when both the value text (upper-cased) and the operator
        /// match fixed texts. Every other null case fails without an exception.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool CompareNull(string Operator, object Expression)
		{
			bool rc = false;
			try
			{
				if ((Expression.ToString().ToUpper() == YxuktFmVSvIey1EKnA8.WGyLxUmyCUcYr5tThaF.sPNmTRBan(74308)) & (Operator == YxuktFmVSvIey1EKnA8.WGyLxUmyCUcYr5tThaF.sPNmTRBan(74320)))
				{
					rc = true;
				}
			}
			catch (Exception oErr)
			{
				throw oErr;
			}
			return (rc);
		}

        /// <summary>
        /// If the value starts with either of two marker texts, every occurrence of that marker is
        /// removed, not only the first one. An empty value makes Substring throw.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string CleanExpressionValue(string StrValue)
		{
			try
			{
				if (StrValue.Substring(0, 1) == YxuktFmVSvIey1EKnA8.WGyLxUmyCUcYr5tThaF.sPNmTRBan(74326))
				{
					StrValue = StrValue.Replace(YxuktFmVSvIey1EKnA8.WGyLxUmyCUcYr5tThaF.sPNmTRBan(74332), "");
				}
				if (StrValue.Substring(0, 1) == YxuktFmVSvIey1EKnA8.WGyLxUmyCUcYr5tThaF.sPNmTRBan(74338))
				{
					StrValue = StrValue.Replace(YxuktFmVSvIey1EKnA8.WGyLxUmyCUcYr5tThaF.sPNmTRBan(74344), "");
				}
			}
			catch (Exception oErr)
			{
				throw oErr;
			}
			return (StrValue);
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool CompareValue(object ObjectValue, string Operator, string Expression)
		{
			bool rc = false;
			try
			{
				// The comparer is chosen by the runtime type of the property value, not by the
				// declared property type, so boxed enums, longs, floats and similar types fall
				// into the throw branch.
				Type Obj = ObjectValue.GetType();
				object TestExpression = this.CleanExpressionValue(Expression);
				// Caso a propriedade atual do objeto seja string
				if (Obj == typeof(string))
				{
					rc = this.CompareString((string)ObjectValue, Operator, (string)TestExpression);
				}
					// Caso a propriedade atual do objeto seja int
				else if (Obj == typeof(int))
				{
					// Convert uses the current culture, so decimal and date formats in the filter
					// depend on the machine's regional settings.
					rc = this.CompareInt((int) ObjectValue, Operator, Convert.ToInt32(TestExpression));
				}
					// Caso a propriedade atual do objeto seja double
				else if (Obj == typeof(double))
				{
					rc = this.CompareDouble((double) ObjectValue, Operator, Convert.ToDouble(TestExpression));
				}
					// Caso a propriedade atual do objeto seja decimal
				else if (Obj == typeof(decimal))
				{
					rc = this.CompareDecimal((decimal) ObjectValue, Operator, Convert.ToDecimal(TestExpression));
				}
					// Caso a propriedade atual do objeto seja DateTime
				else if (Obj == typeof(DateTime))
				{
					rc = this.CompareDateTime((DateTime) ObjectValue, Operator, Convert.ToDateTime(TestExpression));
				}
					// Caso a propriedade atual do objeto seja Bool
				else if (Obj == typeof(bool))
				{
					rc = this.CompareBool((bool) ObjectValue, Operator, Convert.ToBoolean(TestExpression));
				}
					// Caso a propriedade atual do objeto seja Guid
				else if (Obj == typeof(Guid))
				{
					rc = this.CompareGuid((Guid) ObjectValue, Operator, new Guid(TestExpression.ToString()));
				}
					// Caso o tipo da Expression nao seja conhecido
				else
				{
					throw new Exception(YxuktFmVSvIey1EKnA8.WGyLxUmyCUcYr5tThaF.sPNmTRBan(74350) + Obj.ToString());
				}
			}
			catch (Exception oErr)
			{
				throw oErr;
			}
			return (rc);
		}
        #endregion

        #region Metodos Publicos

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ApplyFilter(object objToFilter, string StrFilter)
		{
			try
			{
				DateTime DS = DateTime.Now;
				// Throws InvalidCastException unless the object is an sxCustomCollection.
				sxCustomCollection Coll = (sxCustomCollection) objToFilter;
				int Ub = Coll.Count;
				sxExpressions Expressions = new sxExpressions(StrFilter);
				// All properties are resolved once, before any item is touched, so an unknown name
				// throws while the collection is still unchanged. Names are matched
				// case-insensitively.
				System.Reflection.PropertyInfo[] PropArray = new System.Reflection.PropertyInfo[Expressions.Count];
				for (int A = 0; A <= Expressions.Count - 1; A++)
				{
					// Obtem as propriedades da colecao
					PropArray[A] = Coll.ItemType.GetProperty(Expressions.Item(A).PropertyName, System.Reflection.BindingFlags.IgnoreCase | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);
					if ((PropArray[A] == null))
					{
						throw new Exception(YxuktFmVSvIey1EKnA8.WGyLxUmyCUcYr5tThaF.sPNmTRBan(74418) + Expressions.Item(A).PropertyName + YxuktFmVSvIey1EKnA8.WGyLxUmyCUcYr5tThaF.sPNmTRBan(74440));
					}
				}
				// Percorre a Collection em busca de itens a serem retornados
				for (int i = 0; i <= Coll.Count - 1; i++)
				{
					// Obtem o objeto c na posicao atual do colletion
					object MyObj = Coll[i];
					// Obtem o Type do objeto atual
					Type TypeObj = MyObj.GetType();
					// Obtem o Valor da propriedade atual do objeto
					bool[] arrResult = new bool[Expressions.Count];
					bool BolAvl = true;
					// All conditions are evaluated with AND, and the loop does not stop at the
					// first failure. A condition that throws aborts the filtering, and the items
					// already moved stay in the hidden store.
					for (int J = 0; J <= Expressions.Count - 1; J++)
					{
						object PropValue = PropArray[J].GetValue(MyObj, new object[] {});
						if (PropValue == null)
						{
							arrResult[J] = this.CompareNull(Expressions.Item(J).Operator, Expressions.Item(J).UserValue);
						}
						else
						{
							arrResult[J] = this.CompareValue(PropValue, Expressions.Item(J).Operator, Expressions.Item(J).UserValue);
						}
						// Caso o filtro nao pude ser aplicado ao objeto
						if (!arrResult[J])
						{
							BolAvl = false;
						}
					}
					// Caso o objeto pudesse ser excluído
					if (!BolAvl)
					{
						// Move o objeto para um colletion excluido
						Coll.Remove(MyObj);
						//Insercao na Colecao Oculta.
						Coll.WjipsaQHw.Add(MyObj);
						// Atualiza o upperbound da colletion
						i -= 1;
						// i is moved back so the next item, which shifted into this index, is not
						// skipped. Ub is decremented, but the loop bound reads Coll.Count
						// directly.
						Ub -= 1;
					}
				}
				DateTime DE = DateTime.Now;
				// The time taken is written to the console on every call.
				Console.WriteLine(((DE - DS).ToString()));
			}
			catch (Exception oErr)
			{
				throw oErr;
			}
		}
        #endregion
    }
}
