using System.Collections.Generic;
using UnityEngine;

namespace GameInput
{
    /// <summary>
    /// Named input values: the virtual joysticks write them (SetValue) and the game reads them
    /// (GetAxis). A name never written reads 0. Phones play by touch; elsewhere the sticks follow
    /// the keyboard or gamepad axes.
    /// </summary>
    public class GameInputManager
    {
        public static GameInputManager gameInput = new GameInputManager();
        public static GameInputType gameInputType = Application.isMobilePlatform ? GameInputType.Touch : GameInputType.KeyBoard;

        private Dictionary<string, float> m_values = new Dictionary<string, float>();

        public void SetValue(string name, float value)
        {
            m_values[name] = value;
        }

        public static float GetAxis(string name)
        {
            float value;
            if (gameInput.m_values.TryGetValue(name, out value))
            {
                return value;
            }
            return 0;
        }
    }
}
