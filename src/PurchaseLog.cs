/*
 * A record of one package purchase: the player, the package and the purchase time.
 */
using System;
using UnityEngine;

public class PurchaseLog
{

    public string PlayerId { get; set; }
    public string PackageId { get; set; }
    public DateTime PurchaseDate { get; set; }

    public void Load()
    {

    }

    public void Save()
    {

    }
}
