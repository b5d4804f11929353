using VELSANIA.Core;
using VELSANIA.Core.Database;
using VELSANIA.Core.Helpers;
using VELSANIA.Plugins.Common.KeyValues.Core.DataProvider.Entity;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;
using VELSANIA.Plugins.Layer.Core.Model;
using VELSANIA.Plugins.Layer.Core.Parser;
using System.Collections.Generic;
using System.Linq;

namespace VELSANIA.Plugins.Layer.Core.Controller
{
  /// <summary>Command to GetKeyvalues API</summary>
  public class GetKeyvaluesCommand: APICommand, IRequestRespond
  {
    #region Fields


    private string[] mKeyInfosKeys;

    #endregion

    #region Constructors

    /// <summary>Create a new instance</summary>
    /// <param name="keyInfosKeys">List of keyInfo keys</param>
    public GetKeyvaluesCommand(string[] keyInfosKeys)
    {
      mKeyInfosKeys = keyInfosKeys;

      APIName = "GetKeyvalues";
    }
    #endregion

    #region Main Methods

    /// <summary>Method to do when command is executed</summary>
    /// <returns>Object to return when command is completed</returns>
    protected override object APICall()
    {
      // Find returns null for an unknown id (such as a key info that the key info refresh
      // before this command removed); that id is skipped.
      var keyInfos = new List<KeyInfosCacheTable>();
      foreach (string keyInfoKey in mKeyInfosKeys)
      {
        var keyInfo = CoreManager.Instance.ServerDb.DbAccess
          .Find<KeyInfosCacheTable>(k => k.Id == keyInfoKey);
        if (keyInfo != null)
          keyInfos.Add(keyInfo);
      }

      //Distinct them
      var sb = new System.Text.StringBuilder();
      // Names may hold several space-separated keys. Joining them, splitting on spaces and
      // removing duplicates sends each key once. For example, "A B" and "B C" become A, B, C.
      foreach (var keyInfo in keyInfos)
      {
        if (sb.Length != 0) sb.Append(' ');
        sb.Append(keyInfo.Name);
      }
      var keys = sb.ToString().Split(' ').Distinct().ToArray();

      var basedOn = new string[] {"LayerProdCategory", "LayerReferenceCategory"};
      return LocationsKvEntity.Instance.GetKeyvalues(basedOn, keys, null, this,
        HandleOnCompleted);
    }

    /// <summary>Parse the result from Keyvalues API</summary>
    protected override void ParseResult()
    {
      // The result is parsed before deleting, so a parse failure leaves the old cache in place.
      var data = LayerDataParser.Instance.ParseKeyValues(Result.Value);

      List<VELSANIA.Core.Database.WhereCondition> whereCons = new List<VELSANIA.Core.Database.WhereCondition>();

      // Replaces the cached rows for exactly the requested value types; rows for other types stay.
      foreach (string keyInfoKey in mKeyInfosKeys)
      {
        WhereCondition whereCon = new WhereCondition();
        whereCon.AddWhere(MembersOf<LayerKeyValuesCacheTable>.GetName(x => x.KeyInfo),
                WhereCondition.TypeExpression.Equal, keyInfoKey);
        whereCons.Add(whereCon);
      }

      CoreManager.Instance.ServerDb.DbAccess.MultipleDelete<
                  VELSANIA.Plugins.Layer.Core.Model.LayerKeyValuesCacheTable>(whereCons);

      CoreManager.Instance.ServerDb.DbAccess.SaveItems(data, true);
    }
    #endregion
  }
}
