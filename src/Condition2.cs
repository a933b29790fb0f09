/*
 * Tests one RequestContext against a rule: ValueKind picks what is tested, Operator picks how, and
 * ExpectedValue is the operand, set directly or by FromXml from XML attributes. Evaluate
 * dispatches on ValueKind: name and path kinds go through a cached PatternMatcher, and the other
 * kinds go through numeric or date comparisons. Unknown codes log a warning and give false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Text.RegularExpressions;
using System.Web.Hosting;
using System.Xml;

internal sealed class Condition2 {

	/// <summary>
	/// Cache that IsMatchWildcard rebuilds whenever ValueKind, Operator or ExpectedValue no longer
	/// match its stored copies, so edits to those public fields take effect on the next call.
	/// </summary>
	private volatile PatternMatcher WildMatcher;

	/// <summary>
	/// When true, kind 5 evaluation always returns false; it needs Operator 2 and an ExpectedValue
	/// equal to a looked-up resource string.
	/// </summary>
	public bool MatchesStoredValue {
		get {
			if( 5 == ValueKind ) {
				if( 2 == Operator )
					return ExpectedValue == ResourceLoader.LookupString( 78626 );
			}
			return false;
		}
	}

	public int ValueKind = 4;

	public int Operator = 2;

	public string ExpectedValue = ResourceLoader.LookupString( 78593 );

	public bool Evaluate( RequestContext a ) {
		if( a == null )
			return false;

		if( 5 == ValueKind ) {

				if( !MatchesStoredValue && !a.is_Folder ) 
					return a.IsRoot;
			
			return false;

		}

		if( 4 == ValueKind ) {
			string fna = a._Name;
			if( fna == null ) {
				fna = String.Empty;
			}

			return IsMatchWildcard( fna );
		} else if( 0 == ValueKind ) {
			string fda = a.FullPath;
			if( fda == null ) {
				fda = String.Empty;
			}

			return IsMatchWildcard( fda );
		} else if( 1 == ValueKind ) {
			// A folder under kind 1 skips the comparison and falls through to the final false.
			if( !a.is_Folder )
				return CompareNumeric( a.CreationDate , long.Parse( ExpectedValue ) );
		} else if( 2 == ValueKind ) {
			return CompareDate( a.LastWriteTime , DateTime.FromBinary( long.Parse( ExpectedValue ) ) );
		} else if( 3 == ValueKind ) {
			int fs = a.is_Folder ? 1 : 0;

			return CompareNumeric( fs , int.Parse( ExpectedValue ) );

		} else {
			LogWriter.LogWarning( ResourceLoader.LookupString( 78607 ) + ValueKind.ToString() );
		}

		return false;
	}

	bool IsMatchWildcard( string a ) {
		PatternMatcher wm = this.WildMatcher;
		if( wm == null || wm.Kind != ValueKind || wm.Mode != Operator || wm.Pattern != ExpectedValue ) {
			wm = new PatternMatcher( ValueKind , Operator , ExpectedValue );

			this.WildMatcher = wm;
		}

		bool var = wm.IsMatch( a );

		// Operator 4 returns the raw match; otherwise MakeWildReverse keeps it for Operator 2,
		// negates it for 3, and logs and returns false for any other code.
		if( Operator != 4 )
			return MakeWildReverse( var );

		return var;
	}

	bool MakeWildReverse( bool a ) {
		if( 2 == Operator ) {

			return a;
		} else if( 3 == Operator ) {

			return !a;
		} else {
			LogWriter.LogWarning( ResourceLoader.LookupString( 78375 ) + Operator.ToString() );
		}


		return false;
	}

	/// <summary>
	/// Escapes every character except wildcards. A '?' and a lone or trailing '*' each add one
	/// token, and a '**' pair is consumed as a unit with its own token. For example "a**b?" emits
	/// the prefix, a, the double-star token, b, the question-mark token and then the suffix.
	/// </summary>
	static string WildcardToRegex( string a ) {
		StringBuilder r = new StringBuilder( ResourceLoader.LookupString( 78177 ) );
		for( int x = 0 ; x < a.Length ; x++ ) {
			if( '*' == a[ x ] ) {
				if( ( x + 1 ) >= a.Length )
					r.Append( ResourceLoader.LookupString( 78213 ) );
				else if( '*' == a[ x + 1 ] ) {
					x += 1;
					r.Append( ResourceLoader.LookupString( 78326 ) );
				} else {
					r.Append( ResourceLoader.LookupString( 78213 ) );
				}
			} else if( '?' == a[ x ] ) {
				r.Append( ResourceLoader.LookupString( 77827 ) );
			} else {
				r.Append( Regex.Escape( a[ x ].ToString() ) );
			}
		}
		r.Append( ResourceLoader.LookupString( 77836 ) );
		return r.ToString();
	}

	bool CompareNumeric( long a , long b ) {
		if( 0 == Operator ) {
			return a > b;
		} else if( 1 == Operator ) {
			return a < b;
		} else if( 2 == Operator ) {
			return a == b;
		} else if( 3 == Operator ) {
			return a != b;
		} else {
			LogWriter.LogWarning( ResourceLoader.LookupString( 76397 ) + Operator.ToString() );
		}
		return false;
	}

	bool CompareDate( DateTime a , DateTime b ) {
		if( 0 == Operator ) {
			return a > b;
		} else if( 1 == Operator ) {
			return a < b;
		} else if( 2 == Operator ) {
			return a == b;
		} else if( 3 == Operator ) {
			return a != b;
		} else {
			LogWriter.LogWarning( ResourceLoader.LookupString( 76318 ) + Operator.ToString() );
		}
		return false;
	}

	/// <summary>
	/// A missing attribute makes InnerText throw on null, and non-numeric text makes int.Parse
	/// throw.
	/// </summary>
	public static Condition2 FromXml( XmlNode a ) {
		return new Condition2() {
			ValueKind = int.Parse( a.Attributes[ ResourceLoader.LookupString( 76494 ) ].InnerText ),
			Operator = int.Parse( a.Attributes[ ResourceLoader.LookupString( 76450 ) ].InnerText ),
			ExpectedValue = a.Attributes[ ResourceLoader.LookupString( 76448 ) ].InnerText
		};
	}

	private sealed class PatternMatcher {
		public readonly int Kind;
		public readonly int Mode;
		public readonly string Pattern;
		private readonly Lazy<Regex>[] Regexes;

		public PatternMatcher( int a , int b , string c ) {
			Kind = a;
			Pattern = c;
			Mode = b;

			IEnumerable<string> patterns;
			// Mode 4 splits on ';', trims and normalizes each piece, and drops empty ones. So "a;
			// ;b" gives two patterns, while ";;" gives none and leaves IsMatch always false.
			if( b == 4 ) {
				string text = c;
				if( text == null ) {
					text = String.Empty;
				}

				patterns = text.Split( new char[] { ';' } )
					.Select( (p) => { return RequestContext.NormalizeName( p.Trim() ); } )
					.Where( (p) => { return !String.IsNullOrEmpty( p ); } );
			} else {
				patterns = new SingleItemList<string>( RequestContext.NormalizeName( c ) );
			}

			// Each regex compiles on first use, and IsMatch stops at the first hit, so later
			// patterns may never be built.
			Regexes = patterns.Select( (p) => new Lazy<Regex>( () => BuildRegex( a , p ) ) ).ToArray();
		}

		public bool IsMatch( string a ) {
			Lazy<Regex>[] regexes = this.Regexes;
			for( int x = 0 ; x < regexes.Length ; x++ ) {
				if( regexes[ x ].Value.IsMatch( a ) )
					return true;
			}
			return false;
		}

		static Regex BuildRegex( int kind , string pattern ) {
			if( kind != 4 )
				return new Regex( WildcardToRegex( pattern ) , RegexOptions.IgnoreCase | RegexOptions.CultureInvariant );

			return new GlobRegex( pattern , RegexOptions.IgnoreCase | RegexOptions.CultureInvariant );
		}
	}

}
