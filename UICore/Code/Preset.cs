/*
 * Wraps one member of a graphics preset enum as an ISetting with a fixed name and id. TextValue
 * and CodeLetter turn the stored member into its lowercase key and a one-letter code.
 */
using System;

namespace UICore.Code
{

	public sealed class Preset: ISetting
	{
		public enum Enum
		{
			Default,
			Custom,
			FL9Performance,
			FL9Extreme,
			FL9Unlimited,
			FL10,
			FL11Performance,
			FL11Extreme
		}

		private Enum m_Enumeration;

		public Preset(Enum enumeration)
		{
			m_Enumeration = enumeration;
		}

		public Enum Enumeration()
		{
			return m_Enumeration;
		}

		public string Name()
		{
			return "Preset";
		}

		public string NameId()
		{
			return Id.Preset;
		}

		/// <summary>
		/// Default falls through to the default branch and gives "".
		/// </summary>
		public string TextValue()
		{
			switch(m_Enumeration)
			{
				case Enum.Custom:         return "custom";
				case Enum.FL9Performance: return "fl9_performance";
				case Enum.FL9Extreme:     return "fl9_extreme";
				case Enum.FL9Unlimited:   return "fl9_unlimited";
				case Enum.FL10:           return "fl10";
				case Enum.FL11Performance: return "fl11_performance";
				case Enum.FL11Extreme:    return "fl11_extreme";
				default:       return "";
			}
		}

		/// <summary>
		/// Performance and Extreme share "P" and "X" across FL9 and FL11, so the letter alone does
		/// not identify the preset; Custom and FL10 have no letter.
		/// </summary>
		public string CodeLetter()
		{
			switch(m_Enumeration)
			{
				case Enum.Custom:			return "";
				case Enum.FL9Performance:	return "P";
				case Enum.FL9Extreme:		return "X";
				case Enum.FL9Unlimited:		return "U";
				case Enum.FL10:				return "";
				case Enum.FL11Performance:	return "P";
				case Enum.FL11Extreme:		return "X";
				default:					return "";
			}
		}
	}

}
