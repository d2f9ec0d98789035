// PLACEHOLDER (compile only): replaced by the FFT work.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace FenreLin.BData
{
	public class CalculatorsContainer : UserControl
	{
		public List<Calculator> Calculators = new List<Calculator>();
		public string Directory = "";
		public DataGraphT DataGraph = new DataGraphT();
		public void AddCalculator(Calculator c) { Calculators.Add(c); }
	}

	public class Calculator
	{
		public string Title = "";
		public CalcResult CurrentResult;
		public Calculator(string name, CalculatorsContainer container) { }
		public void Calculate() { }
		public void AddCurrentResultToListViewAndDraw() { }
		public virtual void DoCalculate(CalcResult r) { }
		public virtual void Initialize(long sizeIn, double srIn, DataChannelInfo[] ciIn) { }
		public virtual void CreateResult(long sizeOut, double srOut, DataChannelInfo[] ciOut, DateTime dt, CalcResultDrawSettings ds) { }
		public virtual bool FeedData(object[] a, long n) { return false; }
		public virtual bool FeedData(double[] a, long n) { return false; }
		public virtual bool FeedData(float[] a, long n) { return false; }
		public virtual void Setup() { }
	}

	public class CalcResult
	{
		public string Title = "";
		public DataBuffer DataBuffer = new DataBuffer(1);
		public CalcResult(Calculator c, DateTime dt, string xTitle, long size, double sr, DataChannelInfo[] ci, CalcResultDrawSettings ds) { }
	}

	public class CalcResultDrawSettings
	{
		public CalcResultDrawSettings(double yMin, double yMax) { }
	}
}
