// Stand-in for Control Freak 2's touch input, a device: the host sets the axes that the on-screen
// controls would.
using System.Collections.Generic;
using UnityEngine;

namespace ControlFreak2
{
    public static class CF2Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        static CF2Input()
        {
            Engine.reset += axes.Clear;
        }

        public static float GetAxis(string name) => axes.TryGetValue(name, out var v) ? v : 0f;

        /// <summary>
        /// The host's side: a touch control held at value.
        /// </summary>
        public static void SetAxis(string name, float value) => axes[name] = value;
    }
}
