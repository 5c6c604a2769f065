// Prefab builders: the prefabs the scripts load with Resources.Load or hold in serialized fields.
using UnityEngine;
using static SceneKit;

public static class Prefabs
{
    public static void Register()
    {
    }
}
