// Stand-in for the maker's FenreLin.BData library (not available): the result graph, the exam
// component that joins filter, writer, record and graph, and the container that lays them out.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace FenreLin.BData
{
	public class DataGraphThreshold
	{
		public double Value;
		public int ColorArgb;
		public int Width = 1;

		[XmlIgnore]
		public Color Color
		{
			get { return Color.FromArgb(ColorArgb); }
			set { ColorArgb = value.ToArgb(); }
		}
	}

	public class DataGraphThresholds
	{
		public List<DataGraphThreshold> Items = new List<DataGraphThreshold>();

		public void Clear()
		{
			Items.Clear();
		}

		public void AddItem(double value, Color color, int width)
		{
			DataGraphThreshold threshold = new DataGraphThreshold();
			threshold.Value = value;
			threshold.Color = color;
			threshold.Width = width;
			Items.Add(threshold);
		}

		public DataGraphThresholds Copy()
		{
			DataGraphThresholds copy = new DataGraphThresholds();
			foreach (DataGraphThreshold t in Items)
				copy.AddItem(t.Value, t.Color, t.Width);
			return copy;
		}
	}

	public class DataGraphSettings
	{
		public DataGraphThresholds Thresholds = new DataGraphThresholds();

		public DataGraphSettings()
		{
		}

		public DataGraphSettings(DataGraphSettings settings)
		{
			Thresholds = settings.Thresholds.Copy();
		}

		public static DataGraphSettings CreateFromDataGraph(DataGraphT dataGraph)
		{
			DataGraphSettings settings = new DataGraphSettings();
			settings.Thresholds = dataGraph.Thresholds.Copy();
			return settings;
		}
	}

	/// <summary>
	/// Draws the channels of a buffer as lines (x in seconds of the buffer's rate), its threshold
	/// lines and marks for the buffer's events.
	/// </summary>
	public class DataGraphT : Control
	{
		private static readonly Color[] s_Colors = { Color.Blue, Color.Green, Color.DarkOrange, Color.Purple, Color.Brown, Color.Teal };
		private DataGraphThresholds m_Thresholds = new DataGraphThresholds();
		private DataBuffer m_Buffer = null;

		public string Title = "";
		public string XTitle = "";
		public double YMin = 0;
		public double YMax = 0;
		public bool ControlsContainerVisible = true;

		public DataGraphT()
		{
			DoubleBuffered = true;
			BackColor = Color.White;
		}

		public DataGraphThresholds Thresholds { get { return m_Thresholds; } }

		public DataBuffer Buffer
		{
			get { return m_Buffer; }
			set { m_Buffer = value; Invalidate(); }
		}

		public void ApplySettings(DataGraphSettings settings, bool keepThresholds)
		{
			if (!keepThresholds)
				m_Thresholds = settings.Thresholds.Copy();
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			System.Drawing.Graphics g = e.Graphics;
			int top = ControlsContainerVisible ? 20 : 4;
			Rectangle plot = new Rectangle(30, top, Math.Max(Width - 34, 1), Math.Max(Height - top - 18, 1));
			g.DrawRectangle(Pens.Gray, plot);
			g.DrawString(Title + (XTitle == "" ? "" : "   " + XTitle), Font, Brushes.Black, 30, plot.Bottom + 2);
			if (m_Buffer == null || m_Buffer.DataChannels.Count == 0)
				return;

			long count = 0;
			double yMax = YMax, yMin = YMin;
			foreach (DataChannel channel in m_Buffer.DataChannels)
			{
				count = Math.Max(count, channel.Count);
				if (YMax <= YMin)
					for (long i = 1; i <= channel.Count; i++)
						yMax = Math.Max(yMax, Convert.ToDouble(channel.GetData(-i)));
			}
			foreach (DataGraphThreshold t in m_Thresholds.Items)
				yMax = Math.Max(yMax, t.Value);
			if (yMax <= yMin)
				yMax = yMin + 1;
			double xScale = plot.Width / (double)Math.Max(count - 1, 1);
			double yScale = plot.Height / (yMax - yMin);
			g.DrawString(yMax.ToString("0.##"), Font, Brushes.Black, 0, plot.Top);

			foreach (DataGraphThreshold t in m_Thresholds.Items)
			{
				float y = (float)(plot.Bottom - (t.Value - yMin) * yScale);
				using (Pen pen = new Pen(t.Color, t.Width))
					g.DrawLine(pen, plot.Left, y, plot.Right, y);
			}
			for (int c = 0; c < m_Buffer.DataChannels.Count; c++)
			{
				DataChannel channel = m_Buffer.DataChannels[c];
				Color color = s_Colors[c % s_Colors.Length];
				if (ControlsContainerVisible)
					using (Brush brush = new SolidBrush(color))
						g.DrawString(channel.ChannelInfo.Name, Font, brush, 30 + 90 * c, 2);
				PointF[] points = new PointF[channel.Count];
				for (long i = 0; i < channel.Count; i++)
				{
					double value = Convert.ToDouble(channel.GetData(i - channel.Count));
					points[i] = new PointF((float)(plot.Left + i * xScale), (float)(plot.Bottom - (value - yMin) * yScale));
				}
				if (points.Length > 1)
					using (Pen pen = new Pen(color))
						g.DrawLines(pen, points);
			}
			if (m_Buffer.Clock == null)
				return;
			long firstScan = m_Buffer.Clock.CurrentScan - count;
			foreach (DataEvent ev in m_Buffer.Events)
			{
				float x = (float)(plot.Left + (m_Buffer.Clock.DateTimeToScan(ev.DateTime) - firstScan) * xScale);
				if (x >= plot.Left && x <= plot.Right)
					using (Pen pen = new Pen(Color.FromName(ev.textColorName), 2))
						g.DrawLine(pen, x, plot.Top, x, plot.Bottom);
			}
		}
	}

	public class ExamComponentSettings
	{
		public string ExamName;
		public long BufferSizeSec;

		public ExamComponentSettings(string examName, long bufferSizeSec)
		{
			ExamName = examName;
			BufferSizeSec = bufferSizeSec;
		}
	}

	public class AnalRecord
	{
		public DataBufferT Buffer;

		public AnalRecord(double bufferSizeSec)
		{
			Buffer = new DataBufferT(bufferSizeSec);
		}
	}

	/// <summary>
	/// Joins a filter to its data source, and its output to the writer, the record and the graph.
	/// </summary>
	public class ExamAnalyzer
	{
		private ExamComponentSettings m_Settings;
		public DataWriter AnalWriter = null;
		public DataProcessor Filter = null;
		public DataGraphT DataGraph = new DataGraphT();
		public AnalRecord AnalRecord;

		public ExamAnalyzer(ExamComponentSettings settings)
		{
			m_Settings = settings;
			AnalRecord = new AnalRecord(settings.BufferSizeSec);
		}

		public void SetFilterState(INode dataSource)
		{
			Filter.DataFed -= Filter_DataFed;
			Filter.EventGenerated -= Filter_EventGenerated;
			Filter.SetDataSource(dataSource);
			Filter.DataFed += Filter_DataFed;
			Filter.EventGenerated += Filter_EventGenerated;

			AnalRecord = new AnalRecord(m_Settings.BufferSizeSec);
			AnalRecord.Buffer.Clock = Filter.Clock;
			long size = AnalRecord.Buffer.SizeInScans;
			for (int i = 0; i < Filter.ChannelInfos.Length; i++)
				AnalRecord.Buffer.AddDataChannel(new DataChannel(size, i, Filter.ChannelInfos[i]));
			DataGraph.Buffer = AnalRecord.Buffer;
			if (AnalWriter != null)
				AnalWriter.SetFormat(Filter.Clock, Filter.ChannelInfos);
		}

		private void Filter_DataFed(double[] data, int numberOfScans)
		{
			AnalRecord.Buffer.AddData(data, numberOfScans);
			AnalRecord.Buffer.Clock.CurrentScan = Filter.Clock.CurrentScan + numberOfScans;
			if (AnalWriter != null)
				AnalWriter.WriteData(data, numberOfScans, Filter.Clock);
			DataGraph.Invalidate();
		}

		private void Filter_EventGenerated(DataEvent ev)
		{
			AnalRecord.Buffer.Events.Add(ev);
			DataGraph.Invalidate();
		}
	}

	public class ExamComponent
	{
		private ExamComponentSettings m_Settings;
		private List<EventType> m_UserEventTypes = new List<EventType>();
		public ExamAnalyzer Analyzer;

		public ExamComponent(ExamComponentSettings settings)
		{
			m_Settings = settings;
			Analyzer = new ExamAnalyzer(settings);
		}

		public List<EventType> UserEventTypes { get { return m_UserEventTypes; } }

		public void AddUserEventType(EventType eventType)
		{
			m_UserEventTypes.Add(eventType);
		}

		public void SetupDataGraphs(DataGraphSettings settings, bool keepThresholds)
		{
			if (settings != null)
				Analyzer.DataGraph.ApplySettings(settings, keepThresholds);
		}

		/// <summary>
		/// Shows the analysis output: the graph titled by the exam component, with its legend.
		/// </summary>
		public void SetAnalysisView()
		{
			Analyzer.DataGraph.Title = m_Settings.ExamName;
			Analyzer.DataGraph.ControlsContainerVisible = true;
		}
	}

	/// <summary>
	/// Lays out the graphs of its exam components one above the other.
	/// </summary>
	public class ExamContainer : UserControl
	{
		private List<ExamComponent> m_Items = new List<ExamComponent>();

		public void RemoveAllExamComponents()
		{
			m_Items.Clear();
			Controls.Clear();
		}

		public void AddExamComponentToItems(ExamComponent examComponent)
		{
			m_Items.Add(examComponent);
		}

		public void SetupLayout()
		{
			Controls.Clear();
			int height = ClientSize.Height / Math.Max(m_Items.Count, 1);
			for (int i = 0; i < m_Items.Count; i++)
			{
				DataGraphT graph = m_Items[i].Analyzer.DataGraph;
				graph.SetBounds(0, i * height, ClientSize.Width, height);
				graph.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right | (i == m_Items.Count - 1 ? AnchorStyles.Bottom : 0);
				Controls.Add(graph);
			}
		}
	}
}
