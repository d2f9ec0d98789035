// Stand-in for the maker's FenreLin.BData library (not available): calculators, their results,
// and the container that lists the results, draws the selected one and saves them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

namespace FenreLin.BData
{
	public class CalcResultDrawSettings
	{
		public double YMin;
		public double YMax;

		/// <summary>
		/// yMax not above yMin scales the graph to the data.
		/// </summary>
		public CalcResultDrawSettings(double yMin, double yMax)
		{
			YMin = yMin;
			YMax = yMax;
		}
	}

	/// <summary>
	/// One result of a calculator: a channel per channel info, each sizeInScans values long, at
	/// sampleRate values per unit of the x axis.
	/// </summary>
	public class CalcResult
	{
		private Calculator m_Calculator;
		private DateTime m_DateTime;
		private string m_XAxisTitle;
		private DataBuffer m_DataBuffer;
		private CalcResultDrawSettings m_DrawSettings;

		public string Title = "";

		public CalcResult(Calculator calculator, DateTime dateTime, string xAxisTitle, long sizeInScans, double sampleRate,
			DataChannelInfo[] channelInfos, CalcResultDrawSettings drawSettings)
		{
			m_Calculator = calculator;
			m_DateTime = dateTime;
			m_XAxisTitle = xAxisTitle;
			m_DrawSettings = drawSettings;
			m_DataBuffer = new DataBuffer(sizeInScans / sampleRate);
			m_DataBuffer.Clock = new DataClock(dateTime, sampleRate);
			for (int i = 0; i < channelInfos.Length; i++)
			{
				DataChannel channel = new DataChannel(sizeInScans, i, channelInfos[i]);
				// The calculator writes straight into DataArray; all values count as there.
				channel.SetAcquired(sizeInScans);
				m_DataBuffer.AddDataChannel(channel);
			}
		}

		public Calculator Calculator { get { return m_Calculator; } }
		public DateTime DateTime { get { return m_DateTime; } }
		public string XAxisTitle { get { return m_XAxisTitle; } }
		public DataBuffer DataBuffer { get { return m_DataBuffer; } }
		public CalcResultDrawSettings DrawSettings { get { return m_DrawSettings; } }

		/// <summary>
		/// Writes the result as text: the title, a header of the x axis title and the channel
		/// names, then one line per value with its x (index / sample rate).
		/// </summary>
		public void Save(string fileName)
		{
			using (StreamWriter writer = new StreamWriter(fileName))
			{
				writer.WriteLine(Title);
				DataChannels channels = m_DataBuffer.DataChannels;
				writer.Write(m_XAxisTitle);
				foreach (DataChannel channel in channels)
					writer.Write("\t" + channel.ChannelInfo.Name);
				writer.WriteLine();
				for (int i = 0; i < channels[0].DataArray.Length; i++)
				{
					writer.Write((i / channels[0].SampleRate).ToString("0.####", CultureInfo.InvariantCulture));
					foreach (DataChannel channel in channels)
						writer.Write("\t" + Convert.ToDouble(channel.DataArray.GetValue(i)).ToString("R", CultureInfo.InvariantCulture));
					writer.WriteLine();
				}
			}
		}
	}

	/// <summary>
	/// Takes data, calculates results from it and hands them to its container.
	/// </summary>
	public abstract class Calculator
	{
		private string m_Name;
		private CalculatorsContainer m_Container;
		private string m_Title = "";
		private CalcResult m_CurrentResult = null;

		public Calculator(string name, CalculatorsContainer container)
		{
			m_Name = name;
			m_Container = container;
		}

		public string Name { get { return m_Name; } }

		public string Title
		{
			get { return m_Title; }
			set { m_Title = value; }
		}

		/// <summary>
		/// The result that Calculate fills; CreateResult makes a new one.
		/// </summary>
		public CalcResult CurrentResult
		{
			get { return m_CurrentResult; }
			protected set { m_CurrentResult = value; }
		}

		public void Calculate()
		{
			DoCalculate(m_CurrentResult);
		}

		public void AddCurrentResultToListViewAndDraw()
		{
			m_Container.AddResult(m_CurrentResult);
		}

		public abstract void DoCalculate(CalcResult calcResultToFill);
		public abstract void Initialize(long sizeInScansIn, double sampleRateIn, DataChannelInfo[] channelInfosIn);
		public abstract void CreateResult(long sizeInScansOut, double sampleRateOut, DataChannelInfo[] channelInfosOut, DateTime dateTime, CalcResultDrawSettings drawSettings);
		public abstract bool FeedData(object[] oneDataEpoch, long numberOfScans);
		public abstract bool FeedData(double[] oneDataEpoch, long numberOfScans);
		public abstract bool FeedData(float[] oneDataEpoch, long numberOfScans);
		public abstract void Setup();
	}

	/// <summary>
	/// Holds calculators, lists their results (below) and draws the selected one (above). Each
	/// result added is saved to Directory, when one is set, as "name_yyyyMMdd_HHmmss.txt" after
	/// its calculator and date.
	/// </summary>
	public class CalculatorsContainer : UserControl
	{
		private List<Calculator> m_Calculators = new List<Calculator>();
		private DataGraphT m_DataGraph = new DataGraphT();
		private ListView m_ListView = new ListView();
		private string m_Directory = "";

		public CalculatorsContainer()
		{
			m_DataGraph.Dock = DockStyle.Fill;
			m_ListView.Dock = DockStyle.Bottom;
			m_ListView.Height = 60;
			m_ListView.View = View.List;
			m_ListView.MultiSelect = false;
			m_ListView.HideSelection = false;
			m_ListView.SelectedIndexChanged += new EventHandler(ListView_SelectedIndexChanged);
			Controls.Add(m_DataGraph);
			Controls.Add(m_ListView);
		}

		public List<Calculator> Calculators { get { return m_Calculators; } }
		public DataGraphT DataGraph { get { return m_DataGraph; } }

		public string Directory
		{
			get { return m_Directory; }
			set { m_Directory = value; }
		}

		public void AddCalculator(Calculator calculator)
		{
			m_Calculators.Add(calculator);
		}

		/// <summary>
		/// Lists the result, selects and draws it, and saves it.
		/// </summary>
		public void AddResult(CalcResult result)
		{
			ListViewItem item = new ListViewItem(result.Title);
			item.Tag = result;
			m_ListView.Items.Add(item);
			item.Selected = true;
			Draw(result);
			if (m_Directory == "")
				return;
			System.IO.Directory.CreateDirectory(m_Directory);
			result.Save(Path.Combine(m_Directory, result.Calculator.Name + "_" + result.DateTime.ToString("yyyyMMdd_HHmmss") + ".txt"));
		}

		private void ListView_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (m_ListView.SelectedItems.Count == 1)
				Draw((CalcResult)m_ListView.SelectedItems[0].Tag);
		}

		private void Draw(CalcResult result)
		{
			m_DataGraph.Title = result.Title;
			m_DataGraph.XTitle = result.XAxisTitle;
			m_DataGraph.YMin = result.DrawSettings.YMin;
			m_DataGraph.YMax = result.DrawSettings.YMax;
			m_DataGraph.Buffer = result.DataBuffer;
		}
	}
}
