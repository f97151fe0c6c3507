/*
 * Holds one named setting as text: integers are stored through ToString and read back by parsing,
 * so the text is the only value state, and each SetValue overload replaces it.
 */
using System;

namespace UICore.Code
{
    public class BasicSetting : ISetting
    {
        public BasicSetting(string name)
        {
            m_Name = name;
            m_TextValue = "";
        }

        public BasicSetting(string name, int value)
        {
            m_Name = name;
            m_TextValue = value.ToString();
        }

        public BasicSetting(string name, string value)
        {
            m_Name = name;
            m_TextValue = value;
        }

        public void SetValue(int num)
        {
            m_TextValue = num.ToString();
        }

        public void SetValue(string text)
        {
            m_TextValue = text;
        }

        public int ValueAsInteger()
        {
            // Int32.Parse throws on text that is not an integer, including the empty string stored
            // by the one-argument constructor.
            return Int32.Parse(m_TextValue);
        }

        public string Name()
        {
            return m_Name;
        }

        public string TextValue()
        {
            return m_TextValue;
        }

        private string m_Name;
        private string m_TextValue;
    }
}
