using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using FenreLin.BData;

namespace EegAnalyzersB
{
	/// <summary>
	/// The EEG trace view: the channels of its buffer one under the other, labelled on the left,
	/// from the oldest sample held at the left edge, the buffer's length across, over a grid of
	/// seconds and 200 ms steps.
	/// </summary>
	[ComVisible(false)]
	public class EegControl : UserControl
	{
		private const int LABELS_WIDTH = 50;

		private DataBuffer m_eegBuffer = null;
		private Color m_backgroundColor = Color.White;
		private Color m_gridColor = Color.LightGray;
		private bool m_gridSec = true;
		private bool m_grid200msec = false;
		private Font m_labelsFont = SystemFonts.DefaultFont;
		private Font m_eventsFont = SystemFonts.DefaultFont;

		/// <summary>
		/// Raised when the left mouse button is released over the view.
		/// </summary>
		public event MouseEventHandler LeftButtonUp;

		public EegControl()
		{
			DoubleBuffered = true;
		}

		public DataBuffer EegBuffer
		{
			get { return m_eegBuffer; }
			set { m_eegBuffer = value; Invalidate(); }
		}

		/// <summary>
		/// The colour behind the traces; BackColor stays behind the labels.
		/// </summary>
		public Color BackgroundColor
		{
			get { return m_backgroundColor; }
			set { m_backgroundColor = value; Invalidate(); }
		}

		public Color GridColor
		{
			get { return m_gridColor; }
			set { m_gridColor = value; Invalidate(); }
		}

		public bool GridSec
		{
			get { return m_gridSec; }
			set { m_gridSec = value; Invalidate(); }
		}

		public bool Grid200msec
		{
			get { return m_grid200msec; }
			set { m_grid200msec = value; Invalidate(); }
		}

		public Font LabelsFont
		{
			get { return m_labelsFont; }
			set { m_labelsFont = value; Invalidate(); }
		}

		/// <summary>
		/// The font for event labels (the view draws no events of its own).
		/// </summary>
		public Font EventsFont
		{
			get { return m_eventsFont; }
			set { m_eventsFont = value; }
		}

		/// <summary>
		/// Shows a new buffer, from its start.
		/// </summary>
		public void Reset(DataBuffer eegBuffer)
		{
			EegBuffer = eegBuffer;
		}

		/// <summary>
		/// Draws the buffer's data now.
		/// </summary>
		public void DrawEeg()
		{
			Refresh();
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (e.Button == MouseButtons.Left && LeftButtonUp != null)
				LeftButtonUp(this, e);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			System.Drawing.Graphics g = e.Graphics;
			Rectangle plot = new Rectangle(LABELS_WIDTH, 0, Math.Max(Width - LABELS_WIDTH, 1), Math.Max(Height, 1));
			using (Brush background = new SolidBrush(m_backgroundColor))
				g.FillRectangle(background, plot);
			if (m_eegBuffer == null || m_eegBuffer.DataChannels.Count == 0)
				return;

			DataChannels channels = m_eegBuffer.DataChannels;
			long length = channels[0].DataArray.Length;
			double sampleRate = channels[0].SampleRate;
			double xScale = plot.Width / (double)length;
			using (Pen grid = new Pen(m_gridColor))
			{
				// A 200 ms line every fifth of a second, each whole second drawn too when GridSec.
				for (int step = 0; step * sampleRate / 5 < length; step++)
				{
					bool second = step % 5 == 0;
					if ((second && m_gridSec) || (!second && m_grid200msec))
					{
						float x = (float)(plot.Left + step * sampleRate / 5 * xScale);
						g.DrawLine(grid, x, plot.Top, x, plot.Bottom);
					}
				}
			}

			// One scale for all channels, from the largest deflection shown, so their sizes compare.
			double max = 0;
			foreach (DataChannel channel in channels)
				for (long i = 1; i <= channel.Count; i++)
					max = Math.Max(max, Math.Abs(Convert.ToDouble(channel.GetData(-i)) * channel.ChannelInfo.UnitsPerBit));
			float rowHeight = plot.Height / (float)channels.Count;
			double yScale = max > 0 ? rowHeight / 2 / max : 0;
			for (int c = 0; c < channels.Count; c++)
			{
				DataChannel channel = channels[c];
				float middle = rowHeight * (c + 0.5f);
				g.DrawString(channel.ChannelInfo.Name, m_labelsFont, Brushes.Black, 2, middle - m_labelsFont.Height / 2);
				PointF[] points = new PointF[channel.Count];
				for (long i = 0; i < channel.Count; i++)
				{
					double value = Convert.ToDouble(channel.GetData(i - channel.Count)) * channel.ChannelInfo.UnitsPerBit;
					points[i] = new PointF((float)(plot.Left + i * xScale), (float)(middle - value * yScale));
				}
				if (points.Length > 1)
					g.DrawLines(Pens.Black, points);
			}
		}
	}
}
