/*
 * Groups Condition2 rules under a name, an enabled flag and a quantifier, all loaded from XML.
 * LoadAll hands a non-empty string to XmlLoader, FromXml builds a group from each resulting node
 * with one Condition2 per child node, and EvaluateAll combines the rules' results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

internal sealed class ConditionGroup {
	public bool IsEnabled = true;
	public string Name = ResourceLoader.LookupString( 77646 );
	public Condition2[] Conditions = new Condition2[0];
	public int Quantifier;

	public bool EvaluateAll( RequestContext a ) {
		if( IsEnabled == false )
			return false;

		// Without this guard, All over an empty array would return true; with it, a disabled or
		// empty group never matches.
		if( EnumerableExtensions.IsNullOrEmpty( Conditions ) )
			return false;

		// Quantifier 0 requires every condition and 1 requires any; both stop at the first result
		// that decides the outcome.
		if( 0 == Quantifier ) {
			return Conditions.All( (rule) => { return rule.Evaluate( a ); } );
		} else if( 1 == Quantifier ) {
			return Conditions.Any( (rule) => { return rule.Evaluate( a ); } );
		} else
			LogWriter.LogWarning( ResourceLoader.LookupString( 77684 ) + Quantifier.ToString() );

		return false;
	}

	public static ConditionGroup FromXml( XmlNode a ) {
		ConditionGroup var = new ConditionGroup() {
			IsEnabled = bool.Parse( a.Attributes[ ResourceLoader.LookupString( 77636 ) ].InnerText ),
			Name = a.Attributes[ ResourceLoader.LookupString( 77634 ) ].InnerText,
			Quantifier = int.Parse( a.Attributes[ ResourceLoader.LookupString( 77632 ) ].InnerText ),
		};
		var.Conditions = a.ChildNodes.Cast<XmlNode>().Select( Condition2.FromXml ).ToArray();
		return var;
	}

	public static ConditionGroup[] LoadAll( string a ) {
		if( String.IsNullOrEmpty( a ) )
			return new ConditionGroup[0];

		IEnumerable<XmlNode> nodes = XmlLoader.Load( a ).Nodes;
		return nodes.Select( ConditionGroup.FromXml ).ToArray();
	}
}
