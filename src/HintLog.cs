/*
 * A record of one hint use: who used it, in which level, what type and when.
 */
using System;
using UnityEngine;

public class HintLog {

    public string PlayerId { get; set; }
    public string LevelId { get; set; }
    public EnumHelpers.HintTypes Type { get; set; }
    public DateTime UseDate { get; set; }

    public void Load()
    {
        
    }

    public void Save()
    {
        
    }
}
