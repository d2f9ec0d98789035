using System;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace EegAnalyzersB
{
	/// <summary>
	/// The trial period check. The product's installer writes the installation day, counted from
	/// baseDate (an OLE date), under both registry keys as a value named after the product; the trial runs for the given
	/// number of days from it. Nothing here writes a key.
	/// </summary>
	[ComVisible(false)]
	public class TrialManager
	{
		private string m_productName;
		private string m_regKey1;
		private string m_regKey2;
		private double m_baseDate;
		private int m_days;

		public TrialManager(string productName, string regKey1, string regKey2, double baseDate, int days)
		{
			m_productName = productName;
			m_regKey1 = regKey1;
			m_regKey2 = regKey2;
			m_baseDate = baseDate;
			m_days = days;
		}

		/// <summary>
		/// True only when both keys hold the same installation day and today is within the trial
		/// period from it.
		/// </summary>
		public bool CheckTrialStatus()
		{
			string value1 = ReadKey(m_regKey1);
			string value2 = ReadKey(m_regKey2);
			double day;
			if (value1 == null || value1 != value2 || !double.TryParse(value1, out day))
				return false;
			DateTime installed = DateTime.FromOADate(m_baseDate + day);
			return DateTime.Today >= installed.Date && DateTime.Today <= installed.Date.AddDays(m_days);
		}

		/// <summary>
		/// The value named after the product under the key of the local machine, or null.
		/// </summary>
		private string ReadKey(string keyPath)
		{
			RegistryKey key = Registry.LocalMachine.OpenSubKey(keyPath);
			if (key == null)
				return null;
			object value = key.GetValue(m_productName);
			key.Close();
			return value == null ? null : value.ToString();
		}
	}
}
