using System.Collections.Generic;
using UnityEngine;

public static class Custom
{
    /// <summary>
    /// The local pose of one upgrade item on one truck.
    /// </summary>
    public class UpgradePos
    {
        public string truck;
        public int item;
        public Vector3 pos;
        public Vector3 rot;
        public Vector3 scale;
    }

    // The poses are art data this repository does not have, so the tables start empty and an
    // item keeps its prefab's transform.
    public static List<UpgradePos> MiddleItemsPos = new List<UpgradePos>();
    public static List<UpgradePos> BottomItemsPos = new List<UpgradePos>();
    public static List<UpgradePos> TopItemsPos = new List<UpgradePos>();
}
