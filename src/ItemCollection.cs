using System;
using System.Collections.Generic;
using System.Xml;

internal sealed class ItemCollection : SyncJob {
  public ItemCollection( string id, SessionToken[] items ) {
    this.BucketName = id;
    this.items = items;
  }

  public ItemCollection( string id, ConfigSource[] items ) {
    this.BucketName = id;
    // Only Key and Label carry over to each token.
    this.items = Array.ConvertAll( items, _ => new SessionToken( _.Key, _.Label ) );
  }

  /// <summary>
  /// Returns a copy, so callers cannot change which items are left out.
  /// </summary>
  public SessionToken[] ExcludedItems {
    get {
      return System.Linq.Enumerable.ToArray( this.exclude_items );
    }
  }

  public int ItemCount {
    get {
      return this.items.Length;
    }
  }

  /// <summary>
  /// Filtered on every read, so the result shrinks as exclude_items grows.
  /// </summary>
  public SessionToken[] ActiveItems {
    get {
      return System.Linq.Enumerable.ToArray(
        System.Linq.Enumerable.Where( this.items, this.ExcludeItemConditionCheck ) );
    }
  }

  public string FindValue( SessionToken a ) {
    string key = a.Key;
    string sub_id = a.Label;
    if( sub_id == null ) {
      sub_id = string.Empty;
    }
    string result;
    // Keys pair Key with Label, and a null Label counts as empty, the same way CheckXml builds
    // them; without that, unlabeled items would never match.
    if( !sub_texts.TryGetValue( System.Tuple.Create( key, sub_id ), out result ) ) {
      return DefaultText;
    }
    return result;
  }

  protected override string Label() {
    return string.Format( ResourceLoader.LookupString( 48639 ), this.items.Length );
  }

  private readonly SessionToken[] items = { };
  private readonly System.Collections.Generic.HashSet<SessionToken> exclude_items =
    new System.Collections.Generic.HashSet<SessionToken>();

  private System.Collections.Generic.Dictionary<System.Tuple<string, string>, string> sub_texts =
    new System.Collections.Generic.Dictionary<System.Tuple<string, string>, string>();

  public override void Execute() {
    base.Execute();
    if( IsStopping ) {
      return;
    }
    this.Begin();
    SessionToken[] filesResult = this.ActiveItems;
    // With nothing active, nothing is sent and no status is shown.
    if( !( filesResult.Length != 0 ) ) {
      return;
    }
    this.SendAndWait( BucketName, filesResult );
    this.ProcessFiltered();
    this.ReportProgress( ResourceLoader.LookupString( 48605 ) );
    // A false result has already reported the failure, and the exception then stops the job.
    if( !this.CheckXml( this.SendAndRead( MakeItemsDictionary( filesResult ), null ) ) ) {
      throw new Exception( ResourceLoader.LookupString( 48250 ) );
    }
    this.LogSummary( ResourceLoader.LookupString( 48552 ) );
  }

  private static string MakeItemsDictionary(
    SessionToken[] items ) {
    SessionToken[] arr;
    int idx;
    SessionToken item;
    var sb = new System.Text.StringBuilder();
    sb.Append( ResourceLoader.LookupString( 48306 ) );
    sb.Append( ResourceLoader.LookupString( 48336 ) );
    for( int i = 0; i < items.Length; i++ ) {
      arr = items;
      idx = i;
      item = arr[ idx ];
      sb.Append( ResourceLoader.LookupString( 48285 ) );
      sb.AppendFormat( ResourceLoader.LookupString( 48258 ),
        System.Security.SecurityElement.Escape( item.Key ) );
      // The label element is written only when Label is non-empty, matching the empty-string
      // default used in the lookups.
      if( !string.IsNullOrEmpty( item.Label ) ) {
        sb.AppendFormat( ResourceLoader.LookupString( 47989 ),
          System.Security.SecurityElement.Escape( item.Label ) );
      }
      sb.Append( ResourceLoader.LookupString( 47976 ) );
    }
    sb.Append( ResourceLoader.LookupString( 47966 ) );
    return sb.ToString();
  }

  private bool CheckXml( string map_xml ) {
    string ignored_map = null;
    int ignored = 0;
    Dictionary<Tuple<string, string>,
      string> pairResult;
    XmlElement doc = XmlLoader.Parse( map_xml ).DocumentElement;
    if( doc == null || ResourceLoader.LookupString( 47934 ) != doc.LocalName ) {
      throw new Exception( ResourceLoader.LookupString( 47873 ) );
    }
    bool result = true;
    pairResult = new Dictionary<Tuple<string, string>, string>();
    foreach( XmlNode main in doc.ChildNodes ) {
      if( ResourceLoader.LookupString( 48078 ) == main.LocalName ) {
        // Confirmations that repeat a Key and Label overwrite each other, and the last one wins.
        pairResult[ Tuple.Create( main[ ResourceLoader.LookupString( 48072 ) ].InnerText,
                                  ( main[ ResourceLoader.LookupString( 48052 ) ] == null
                                      ? null
                                      : main[ ResourceLoader.LookupString( 48052 ) ]
                                        .InnerText ) ?? string.Empty ) ] =
          ( main[ ResourceLoader.LookupString( 48058 ) ] == null
            ? null
            : main[ ResourceLoader.LookupString( 48058 ) ]
              .InnerText ) + ResourceLoader.LookupString( 48032 ) + main[ ResourceLoader.LookupString( 48047 ) ]
              .InnerText;
      } else {
        // Every child element that is not a confirmation counts as a rejection and turns the whole
        // result false.
        ignored_map += ResourceLoader.LookupString( 47570 ) + main[ ResourceLoader.LookupString( 48072 ) ].InnerText +
                       ResourceLoader.LookupString( 48032 ) + main[ ResourceLoader.LookupString( 48047 ) ].InnerText;
        ignored++;
        result = false;
      }
    }
    this.sub_texts = pairResult;
    // Runs after sub_texts is replaced, so any item with no confirmed entry in this reply is
    // excluded, even if an earlier reply confirmed it.
    foreach( SessionToken item in this.items ) {
      // Items are compared by Key and Label rather than by reference, so duplicate tokens are all
      // kept or all excluded together.
      if( !pairResult.ContainsKey( Tuple.Create( item.Key, item.Label ?? string.Empty ) ) ) {
        this.exclude_items.Add( item );
      }
    }
    if( !result ) {
      this.ErrorMessage = string.Format( ResourceLoader.LookupString( 47218 ), ignored, ignored_map );
      this.LogError( this.ErrorMessage );
    }
    return result;
  }

  private bool ExcludeItemConditionCheck( SessionToken arg ) {
    return !this.exclude_items.Contains( arg );
  }
}
