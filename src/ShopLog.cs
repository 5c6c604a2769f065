using System;
using CodeStage.AntiCheat.ObscuredTypes;
using Newtonsoft.Json;
using System.Collections.Generic;

/// <summary>
/// Keeps track of purchases
/// </summary>
public class ShopLog
{
    /// <summary>
    /// One purchase record; the whole list is stored as JSON under "shoplogs".
    /// </summary>
    public string UserId { get; set; }
    public float Version { get; set; }
    public string PackageId { get; set; }
    public DateTime PurchaseDate { get; set; }
    public string PurchaseToken { get; set; }

    /// <summary>
    /// Save shop log file
    /// </summary>
    public static void Save()
    {
        var playerJson = JsonConvert.SerializeObject(GameManager.instance.shopLogs);
        ObscuredPrefs.SetString("shoplogs", playerJson);
    }

    /// <summary>
    /// Load shop log data, from file if exists otherwise create empty log list
    /// </summary>
    /// <returns></returns>
    public static List<ShopLog> Load()
    {
        try
        {
            string shopLogsJson = ObscuredPrefs.GetString("shoplogs");
            List<ShopLog> shopLogs = new List<ShopLog>();
            if (!String.IsNullOrEmpty(shopLogsJson))
            {
                // A stored "null" string would give null rather than an empty list.
                shopLogs = JsonConvert.DeserializeObject<List<ShopLog>>(shopLogsJson);
            }
            return shopLogs;
        }
        catch (System.Exception)
        {
            List<ShopLog> shopLogs = new List<ShopLog>();
            return shopLogs;
        }
    }
}
