using System.Collections.Generic;

namespace GameInput
{
    /// <summary>
    /// Named input values: the virtual joysticks write them (SetValue) and the game reads them
    /// (GetAxis). A name never written reads 0.
    /// </summary>
    public class GameInputManager
    {
        public static GameInputManager gameInput = new GameInputManager();
        public static GameInputType gameInputType = GameInputType.Touch;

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
