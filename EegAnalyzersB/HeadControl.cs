using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace EegAnalyzersB
{
	/// <summary>
	/// An electrode of the head map. Two electrodes are equal when their names are.
	/// </summary>
	[ComVisible(false)]
	public class Electrode
	{
		private string m_name;
		private bool m_enabled = false;
		private double m_value = 0;

		public Electrode(string name)
		{
			m_name = name;
		}

		public string Name { get { return m_name; } }

		public bool Enabled
		{
			get { return m_enabled; }
			set { m_enabled = value; }
		}

		public double Value
		{
			get { return m_value; }
			set { m_value = value; }
		}

		public override bool Equals(object obj)
		{
			Electrode electrode = obj as Electrode;
			return electrode != null && electrode.m_name == m_name;
		}

		public override int GetHashCode()
		{
			return m_name.GetHashCode();
		}
	}

	[ComVisible(false)]
	public class ElectrodeArray
	{
		private Electrode[] m_electrodes;

		public ElectrodeArray(Electrode[] electrodes)
		{
			m_electrodes = electrodes;
		}

		public Electrode[] Electrodes { get { return m_electrodes; } }
	}

	/// <summary>
	/// The head seen from above with the 10-20 scalp electrodes; an enabled electrode is coloured
	/// between ColorLow and ColorHigh by its value (ValueMax 0: the largest value shown).
	/// </summary>
	[ComVisible(false)]
	public class HeadControl : UserControl
	{
		// Positions on the head, x to the right ear and y to the nose, radius 1.
		private static readonly Dictionary<string, PointF> s_positions = new Dictionary<string, PointF>(StringComparer.OrdinalIgnoreCase)
		{
			{"Fp1", new PointF(-0.3f, 0.9f)}, {"Fp2", new PointF(0.3f, 0.9f)},
			{"F7", new PointF(-0.72f, 0.55f)}, {"F3", new PointF(-0.38f, 0.47f)}, {"Fz", new PointF(0f, 0.45f)},
			{"F4", new PointF(0.38f, 0.47f)}, {"F8", new PointF(0.72f, 0.55f)},
			{"T3", new PointF(-0.9f, 0f)}, {"C3", new PointF(-0.45f, 0f)}, {"Cz", new PointF(0f, 0f)},
			{"C4", new PointF(0.45f, 0f)}, {"T4", new PointF(0.9f, 0f)},
			{"T5", new PointF(-0.72f, -0.55f)}, {"P3", new PointF(-0.38f, -0.47f)}, {"Pz", new PointF(0f, -0.45f)},
			{"P4", new PointF(0.38f, -0.47f)}, {"T6", new PointF(0.72f, -0.55f)},
			{"O1", new PointF(-0.3f, -0.9f)}, {"O2", new PointF(0.3f, -0.9f)}
		};

		private ElectrodeArray m_electrodes = null;
		private Color m_colorHigh = Color.Red;
		private Color m_colorLow = Color.Blue;
		private double m_valueMax = 0;

		public HeadControl()
		{
			DoubleBuffered = true;
			BackgroundImageLayout = ImageLayout.Stretch;
		}

		public Color ColorHigh
		{
			get { return m_colorHigh; }
			set { m_colorHigh = value; }
		}

		public Color ColorLow
		{
			get { return m_colorLow; }
			set { m_colorLow = value; }
		}

		public double ValueMax
		{
			get { return m_valueMax; }
			set { m_valueMax = value; }
		}

		/// <summary>
		/// The electrode name in its usual case, or "" when the text names no scalp electrode.
		/// </summary>
		public static string ElectrodeName(string text)
		{
			text = text.Trim();
			foreach (string name in s_positions.Keys)
				if (string.Compare(name, text, StringComparison.OrdinalIgnoreCase) == 0)
					return name;
			return "";
		}

		/// <summary>
		/// Shows the given electrodes (or none), all disabled with value 0.
		/// </summary>
		public void Reset(ElectrodeArray electrodes)
		{
			m_electrodes = electrodes;
			if (m_electrodes != null)
				foreach (Electrode electrode in m_electrodes.Electrodes)
				{
					electrode.Enabled = false;
					electrode.Value = 0;
				}
			Invalidate();
		}

		public void DrawStep()
		{
			Invalidate();
			Update();
		}

		/// <summary>
		/// The colour of a value: ColorLow at 0, ColorHigh at the maximum.
		/// </summary>
		private Color ValueColor(double value, double max)
		{
			double f = max <= 0 ? 0 : Math.Max(0, Math.Min(1, value / max));
			return Color.FromArgb(
				(int)(m_colorLow.A + (m_colorHigh.A - m_colorLow.A) * f),
				(int)(m_colorLow.R + (m_colorHigh.R - m_colorLow.R) * f),
				(int)(m_colorLow.G + (m_colorHigh.G - m_colorLow.G) * f),
				(int)(m_colorLow.B + (m_colorHigh.B - m_colorLow.B) * f));
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			float radius = Math.Min(ClientSize.Width, ClientSize.Height) / 2f - 12;
			PointF centre = new PointF(ClientSize.Width / 2f, ClientSize.Height / 2f);
			e.Graphics.DrawEllipse(Pens.Gray, centre.X - radius, centre.Y - radius, 2 * radius, 2 * radius);
			if (m_electrodes == null || radius <= 0)
				return;
			double max = m_valueMax;
			if (max <= 0)
				foreach (Electrode electrode in m_electrodes.Electrodes)
					if (electrode.Enabled)
						max = Math.Max(max, electrode.Value);
			foreach (Electrode electrode in m_electrodes.Electrodes)
			{
				PointF position;
				if (!s_positions.TryGetValue(electrode.Name, out position))
					continue;
				RectangleF mark = new RectangleF(centre.X + position.X * radius - 10, centre.Y - position.Y * radius - 10, 20, 20);
				using (Brush brush = new SolidBrush(electrode.Enabled ? ValueColor(electrode.Value, max) : Color.LightGray))
					e.Graphics.FillEllipse(brush, mark);
				e.Graphics.DrawEllipse(Pens.Black, mark);
				e.Graphics.DrawString(electrode.Name, Font, Brushes.Black, mark.X, mark.Bottom);
			}
		}
	}
}
