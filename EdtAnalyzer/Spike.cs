/*
 * Turns a detected wave into a spike event. The Spike constructor builds it from an existing Wave
 * through the base constructor. CreateEventXml fills an AnalEvent with the channel, scan, measured
 * values, orientation and a red marker box, and returns it serialized as XML.
 */
using System.Xml.XPath;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Xml.Serialization;
using FenreLin.BData;
using EegAnalyzersB;
using PulseGenPluginB;
using EegControls;

namespace EdtAnalyzer {
	[ComVisible(false)]
	public class Spike : Wave {

		public Spike(Wave wave) : base(wave) {
		}

		/// <summary>
		/// Each measured value uses the custom format "###.###": at most three decimals and no
		/// leading zero, so 12.34567 gives "12.346" and 0.5 gives ".5". The "Orient" parameter and
		/// orientation are added only for Up or Down; any other orientation leaves both out. The
		/// marker box edges are m_leftDur and m_rightDur cast to int, which drops any fraction.
		/// </summary>
		public string CreateEventXml() {
			AnalEvent evt = new AnalEvent();
			evt.type = "Spike";
			evt.source = "Spike and Seizure Detector";
			evt.chName = this.Channel.Name;
			evt.scan = this.Scan;
			evt.text = "Spike in channel: ";
			evt.text += evt.chName;

			evt.body.saveToRev = false;
			evt.body.whereToShow = WhereToShowEnum.Everywhere;
			evt.body.AddParam("Duration(msec)", DurationMsec.ToString("###.###"));
			evt.body.AddParam("Amp(uV)",        AbsAmpUv.ToString("###.###"));
			evt.body.AddParam("Rise.Time(msec)", RiseTimeMsec.ToString("###.###"));
			evt.body.AddParam("Fall Time(msec)", FallTimeMsec.ToString("###.###"));
			evt.body.AddParam("BgAmp",           BgAmp.ToString("###.###"));
			evt.body.AddParam("PeakBgRatio",     PeakBgRatio.ToString("###.###"));
			evt.body.AddParam("PeakScan",        Scan.ToString());

			if (this.Orientation == Orientation.Up) {
				evt.body.AddParam("Orient", "up");
				evt.body.orientation = "up";
			}
			else if (this.Orientation == Orientation.Down) {
				evt.body.AddParam("Orient", "down");
				evt.body.orientation = "down";
			}

			evt.body.draw.SetDrawBox(Color.Red, (int)m_leftDur, (int)m_rightDur);

			return evt.SerializeXml();
		}
	}

}
