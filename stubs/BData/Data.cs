// Stand-in for the maker's FenreLin.BData library (not available): clocks, channels, buffers and
// the processing node that the analyzers' filters derive from.
using System;
using System.Collections;
using System.Collections.Generic;

namespace FenreLin.BData
{
	/// <summary>
	/// A node of the data flow: a data source or a processor fed by one.
	/// </summary>
	public interface INode
	{
		DataClock Clock { get; }
		INode DataSource { get; }
		DataChannelInfo[] ChannelInfos { get; }
	}

	/// <summary>
	/// Maps scans to times: scan 0 is StartDateTime, MasterSampleRate scans make one second.
	/// </summary>
	public class DataClock
	{
		public DateTime StartDateTime;
		public double MasterSampleRate = 1.0;
		public long CurrentScan = 0;

		public DataClock()
		{
		}

		public DataClock(DateTime startDateTime, double masterSampleRate)
		{
			StartDateTime = startDateTime;
			MasterSampleRate = masterSampleRate;
		}

		public DataClock Clone()
		{
			DataClock clock = new DataClock(StartDateTime, MasterSampleRate);
			clock.CurrentScan = CurrentScan;
			return clock;
		}

		public long DateTimeToScan(DateTime dateTime)
		{
			return (long)Math.Round((dateTime - StartDateTime).TotalSeconds * MasterSampleRate);
		}

		public DateTime GetDateTime(double scan)
		{
			return StartDateTime.AddTicks((long)Math.Round(scan / MasterSampleRate * TimeSpan.TicksPerSecond));
		}
	}

	public class DataChannelInfo
	{
		public string Name;
		public string Units = "";
		public bool Selected = false;
		public double SampleRate;
		public double SampleRateOriginal;
		public double UnitsPerBit = 1.0;
		public Type DataType;

		public DataChannelInfo(string name, double sampleRate, Type dataType)
			: this(name, sampleRate, "", 1.0, dataType)
		{
		}

		public DataChannelInfo(string name, double sampleRate, string units, double unitsPerBit, Type dataType)
		{
			Name = name;
			SampleRate = sampleRate;
			SampleRateOriginal = sampleRate;
			Units = units;
			UnitsPerBit = unitsPerBit;
			DataType = dataType;
		}
	}

	/// <summary>
	/// A ring buffer of one channel's samples. AcqPointer and ReviewPointer are absolute sample
	/// counts: the next sample to write and the next one to review.
	/// </summary>
	public class DataChannel
	{
		private DataChannelInfo m_ChannelInfo;
		private int m_Index;
		private Array m_DataArray;
		private long m_AcqPointer = 0;
		private long m_ReviewPointer = 0;

		public DataChannel(long sizeInScans, int index, DataChannelInfo channelInfo)
		{
			m_ChannelInfo = channelInfo;
			m_Index = index;
			m_DataArray = Array.CreateInstance(channelInfo.DataType, Math.Max(sizeInScans, 1));
		}

		public DataChannelInfo ChannelInfo { get { return m_ChannelInfo; } }
		public int Index { get { return m_Index; } }
		public double SampleRate { get { return m_ChannelInfo.SampleRate; } }
		public Array DataArray { get { return m_DataArray; } }
		public long AcqPointer { get { return m_AcqPointer; } }
		public long ReviewPointer { get { return m_ReviewPointer; } }

		/// <summary>
		/// Samples held, at most the buffer length.
		/// </summary>
		public long Count { get { return Math.Min(m_AcqPointer, m_DataArray.Length); } }

		public void Add(object value)
		{
			m_DataArray.SetValue(Convert.ChangeType(value, m_ChannelInfo.DataType), m_AcqPointer % m_DataArray.Length);
			m_AcqPointer++;
			// An overrun drops the oldest unreviewed samples.
			if (m_AcqPointer - m_ReviewPointer > m_DataArray.Length)
				m_ReviewPointer = m_AcqPointer - m_DataArray.Length;
		}

		/// <summary>
		/// Marks samples written straight into DataArray as acquired.
		/// </summary>
		public void SetAcquired(long count)
		{
			m_AcqPointer = count;
			m_ReviewPointer = count;
		}

		public long GetNonReviewedDataAmountUnits()
		{
			return m_AcqPointer - m_ReviewPointer;
		}

		public object GetDataForReview(long offset)
		{
			return m_DataArray.GetValue((m_ReviewPointer + offset) % m_DataArray.Length);
		}

		/// <summary>
		/// Offset is counted from the acquisition pointer: -1 is the newest sample.
		/// </summary>
		public object GetData(long offsetFromAcqPointer)
		{
			long index = (m_AcqPointer + offsetFromAcqPointer) % m_DataArray.Length;
			if (index < 0)
				index += m_DataArray.Length;
			return m_DataArray.GetValue(index);
		}

		public void IncreaseReviewPointer(long samples)
		{
			m_ReviewPointer = Math.Min(m_ReviewPointer + samples, m_AcqPointer);
		}

		public void IncreaseReviewPointer(double seconds)
		{
			IncreaseReviewPointer((long)Math.Round(seconds * SampleRate));
		}

		public void Reset()
		{
			m_AcqPointer = 0;
			m_ReviewPointer = 0;
		}
	}

	public class DataChannels : ArrayList
	{
		public new DataChannel this[int index]
		{
			get { return (DataChannel)base[index]; }
		}

		public List<DataChannel> GetAllSelected()
		{
			List<DataChannel> selected = new List<DataChannel>();
			foreach (DataChannel channel in this)
				if (channel.ChannelInfo.Selected)
					selected.Add(channel);
			return selected;
		}
	}

	/// <summary>
	/// Channels sized in seconds, fed with scans interleaved per channel. Its clock's CurrentScan is
	/// the exam scan just past the newest data.
	/// </summary>
	public class DataBuffer
	{
		private double m_SizeInSec;
		private DataClock m_Clock = null;
		private DataChannels m_DataChannels = new DataChannels();
		private DataEvents m_Events = new DataEvents();

		public DataBuffer(double sizeInSec)
		{
			m_SizeInSec = sizeInSec;
		}

		/// <summary>
		/// The clock is copied, so the buffer's scan count runs on its own.
		/// </summary>
		public DataClock Clock
		{
			get { return m_Clock; }
			set { m_Clock = value == null ? null : value.Clone(); }
		}

		public long SizeInScans
		{
			get { return m_Clock == null ? 0 : (long)Math.Ceiling(m_SizeInSec * m_Clock.MasterSampleRate); }
		}

		public DataChannels DataChannels { get { return m_DataChannels; } }
		public DataChannels Channels { get { return m_DataChannels; } }
		public DataEvents Events { get { return m_Events; } }

		public long ExamScan { get { return m_Clock.CurrentScan; } }

		public long ExamScanToBeReviewed(int channelIndex)
		{
			DataChannel channel = m_DataChannels[channelIndex];
			return ExamScan - channel.GetNonReviewedDataAmountUnits();
		}

		public void AddDataChannel(DataChannel channel)
		{
			m_DataChannels.Add(channel);
		}

		public void AddData(object[] data, int numberOfScans)
		{
			AddScans(data, numberOfScans);
		}

		public void AddData(double[] data, int numberOfScans)
		{
			AddScans(data, numberOfScans);
		}

		public void AddData(float[] data, int numberOfScans)
		{
			AddScans(data, numberOfScans);
		}

		private void AddScans(Array data, int numberOfScans)
		{
			int nchan = m_DataChannels.Count;
			for (int scan = 0; scan < numberOfScans; scan++)
				for (int i = 0; i < nchan; i++)
					m_DataChannels[i].Add(data.GetValue(scan * nchan + i));
		}

		public void Reset()
		{
			foreach (DataChannel channel in m_DataChannels)
				channel.Reset();
			if (m_Clock != null)
				m_Clock.CurrentScan = 0;
		}
	}

	public class DataBufferT : DataBuffer
	{
		public DataBufferT(double sizeInSec)
			: base(sizeInSec)
		{
		}
	}

	/// <summary>
	/// The exam as the host delivers it: its clock and channels.
	/// </summary>
	public class ExamDataSource : INode
	{
		private DataClock m_Clock;
		private DataChannelInfo[] m_ChannelInfos;

		public ExamDataSource(DataClock clock, DataChannelInfo[] channelInfos)
		{
			m_Clock = clock;
			m_ChannelInfos = channelInfos;
		}

		public DataClock Clock { get { return m_Clock; } }
		public INode DataSource { get { return null; } }
		public DataChannelInfo[] ChannelInfos { get { return m_ChannelInfos; } }
	}

	public delegate void DataFedHandler(double[] data, int numberOfScans);

	/// <summary>
	/// A processing node: takes data from its source and feeds its output channels to the nodes
	/// attached to it (writer, graph, record).
	/// </summary>
	public class DataProcessor : INode
	{
		private string m_Name;
		protected INode m_DataSource = null;
		protected DataClock m_Clock = new DataClock();
		protected int m_OutgoingScansPerEpoch = 1;
		protected DataChannelInfo[] m_OutgoingChannelInfos = new DataChannelInfo[0];

		public event DataFedHandler DataFed;
		public event EventGeneratedHandler EventGenerated;
		public event EventHandler StopRequested;

		public DataProcessor(string name)
		{
			m_Name = name;
		}

		public string Name { get { return m_Name; } }
		public INode DataSource { get { return m_DataSource; } }
		public DataClock Clock { get { return m_Clock; } }
		public DataChannelInfo[] ChannelInfos { get { return m_OutgoingChannelInfos; } }

		public void SetDataSource(INode dataSource)
		{
			m_DataSource = dataSource;
			SetupFromDataSource();
		}

		public virtual void SetupFromDataSource()
		{
		}

		public virtual void StartProcessing(DateTime dateTime)
		{
			m_Clock.CurrentScan = m_Clock.DateTimeToScan(dateTime);
		}

		public virtual void ResetProcessing(DateTime timeStamp)
		{
			m_Clock.CurrentScan = timeStamp == default(DateTime) ? 0 : m_Clock.DateTimeToScan(timeStamp);
		}

		public virtual bool ProcessData(object[] data, uint numberOfScansIn)
		{
			return false;
		}

		public virtual bool ProcessData(double[] data, uint numberOfScansIn)
		{
			return false;
		}

		public virtual bool ProcessData(float[] data, uint numberOfScansIn)
		{
			return false;
		}

		protected void FeedDataToNodes(double[] data, int numberOfScans)
		{
			if (DataFed != null)
				DataFed(data, numberOfScans);
		}

		public void GenerateEvent(DataEvent ev)
		{
			if (EventGenerated != null)
				EventGenerated(ev);
		}

		public void RequestStop()
		{
			if (StopRequested != null)
				StopRequested(this, EventArgs.Empty);
		}
	}
}
