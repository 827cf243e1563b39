/*
 * Loads the game's tables on first use from CSV text assets and returns typed rows by integer key.
 * Each public getter pairs a table name with its row type. Get keeps each parsed dictionary under
 * that name inside a lock, so only the first call for a table pays for Resources.Load and parsing,
 * and later calls only look it up. Load uses the header row to match each later column to a public
 * field of the row type with the same name.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The game's tables, each loaded on first use from its CSV text asset under Resources/Table: a
/// header row of field names, then one row a record, keyed by its first column. A missing key gives
/// null.
/// </summary>
public static class TableManager
{
    static readonly Dictionary<string, object> _tables = new Dictionary<string, object>();

    public static TBL.Unit.Sheet1.Values GetUnitBase(int tankType) { return Get<TBL.Unit.Sheet1.Values>("Unit", tankType); }
    public static TBL.UserLevel.Base.Values GetUserLevelBase(int level) { return Get<TBL.UserLevel.Base.Values>("UserLevel", level); }
    public static TBL.Upgrade.Sheet1.Values GetUpgrade(int key) { return Get<TBL.Upgrade.Sheet1.Values>("Upgrade", key); }
    public static TBL.ItemShop.Base.Values GetItemShopBase(int index) { return Get<TBL.ItemShop.Base.Values>("ItemShop", index); }
    public static TBL.ItemShop.ProductList.Values GetItemProduct(int productId) { return Get<TBL.ItemShop.ProductList.Values>("ProductList", productId); }
    public static TBL.ItemShop.ExchangeShop.Values GetExchangeShopBaseProduct(int productId) { return Get<TBL.ItemShop.ExchangeShop.Values>("ExchangeShop", productId); }
    public static TBL.Local.Base.Values GetLocalBase(int id) { return Get<TBL.Local.Base.Values>("Local", id); }

    /// <summary>
    /// The cache key is the table name alone, so a name must always be used with the same T, or the
    /// cast to Dictionary&lt;int, T&gt; throws InvalidCastException.
    /// </summary>
    static T Get<T>(string name, int key) where T : new()
    {
        lock (_tables)
        {
            object table;
            if (!_tables.TryGetValue(name, out table))
                _tables[name] = table = Load<T>(name);

            T row;
            ((Dictionary<int, T>)table).TryGetValue(key, out row);
            return row;
        }
    }

    static Dictionary<int, T> Load<T>(string name) where T : new()
    {
        TextAsset asset = (TextAsset)Resources.Load("Table/" + name);
        // Carriage returns are stripped and empty lines dropped, so CRLF files and a trailing
        // newline parse alike; cells are split on every comma, with no quoting.
        string[] lines = asset.text.Replace("\r", "").Split('\n', StringSplitOptions.RemoveEmptyEntries);
        string[] header = lines[0].Split(',');

        Dictionary<int, T> table = new Dictionary<int, T>();
        for (int i = 1; i < lines.Length; ++i)
        {
            string[] cells = lines[i].Split(',');
            T row = new T();
            // Column 0 is skipped here and becomes the key below; a header name with no matching
            // public field makes field null, and a row with fewer cells than the header throws.
            // Invariant culture makes "1.5" parse as 1.5 whatever the device's locale.
            for (int j = 1; j < header.Length; ++j)
            {
                System.Reflection.FieldInfo field = typeof(T).GetField(header[j]);
                field.SetValue(row, Convert.ChangeType(cells[j], field.FieldType, CultureInfo.InvariantCulture));
            }
            // A repeated key overwrites the earlier row.
            table[int.Parse(cells[0])] = row;
        }
        return table;
    }
}
