// Stand-in for Unity's LayerMask: a 32-bit layer mask; NameToLayer knows only Unity's built-in layer names.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        int m_Mask;

        public int value { get => m_Mask; set => m_Mask = value; }

        public static implicit operator int(LayerMask mask) => mask.m_Mask;
        public static implicit operator LayerMask(int intVal) => new LayerMask { m_Mask = intVal };

        // Project-defined layers (such as the game's "FrontUi") are unknown here and give -1, as Unity does for a missing name.
        static readonly Dictionary<string, int> s_Layers = new Dictionary<string, int>
        {
            { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 },
        };

        public static int NameToLayer(string layerName) =>
            layerName != null && s_Layers.TryGetValue(layerName, out int layer) ? layer : -1;
    }
}
