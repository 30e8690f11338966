// Stand-in for the Unity engine: LayerMask with the project's layer table (built-in layers plus the game's own).
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        // The project's layer settings: Unity's built-in layers, the names in GlobalDefine.CollisionLayer and
        // DisplayModel, the layer DisplayManager puts its preview on.
        static readonly string[] s_Layers = BuildTable();

        static string[] BuildTable()
        {
            var t = new string[32];
            t[0] = "Default";
            t[1] = "TransparentFX";
            t[2] = "Ignore Raycast";
            t[4] = "Water";
            t[5] = "UI";
            t[8] = "StickMan";
            t[9] = "StickManBody";
            t[10] = "Vehicle";
            t[11] = "BrokenVehicle";
            t[12] = "VehicleIgnoreStickMan";
            t[13] = "Ground";
            t[14] = "DisplayModel";
            return t;
        }

        int m_Mask;

        public int value { get { return m_Mask; } set { m_Mask = value; } }

        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
        public static implicit operator LayerMask(int intVal) { LayerMask m; m.m_Mask = intVal; return m; }

        // -1 for a name that is not a layer, as in the engine.
        public static int NameToLayer(string layerName)
        {
            return System.Array.IndexOf(s_Layers, layerName);
        }
    }
}
