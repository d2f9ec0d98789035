/*
 * Builds the XML record for a seizure on one channel; the constructor wraps that single name in an
 * array, so channels[0] is always present. Scan and time come from the analyzer clock only when
 * Tag is an EdtAnalyzer. The body then lists the seizure text and the spike count and interval
 * variance of the given spike train.
 */
using System;
using System.Xml.Serialization;
using FenreLin.BData;

namespace EdtAnalyzer
{
  [System.Runtime.InteropServices.ComVisible(false)]
  public class SeizureOneChannel : DataEvent
  {
    public SeizureOneChannel(DateTime dateTime, string type, string channelName, string source, string text, string textColorName)
      : base(dateTime, type, new string[] { channelName }, source, text, textColorName)
    { }

    public string CreateEventXml(SpikeTrain spikeTrain)
    {
      AnalEvent analEvent = new AnalEvent();
      analEvent.type = this.type;
      analEvent.source = this.source;
      analEvent.chName = this.channels[0];

      EdtAnalyzer analyzer = this.Tag as EdtAnalyzer;
      if (analyzer != null)
      {
        DataClock clock = analyzer.DataSource.Clock;
        analEvent.scan = (UInt64)clock.DateTimeToScan(DateTime);
        TimeSpan t = DateTime.Subtract(clock.StartDateTime);
        analEvent.time = t.TotalSeconds;
      }

      analEvent.text = "Seizure " + text;

      analEvent.body.saveToRev = true;
      analEvent.body.whereToShow = WhereToShowEnum.Everywhere;
      analEvent.body.AddParam("EDT seizure type", text);
      analEvent.body.AddParam("# spikes detected", spikeTrain.ObjectTrain.Count.ToString());
      // The "###.###" format rounds to at most three decimals and prints no leading zero, so 0.5
      // shows as ".5".
      analEvent.body.AddParam("Inter-spike interval variance (%)", spikeTrain.InterSpikeVariance.ToString("###.###"));
      // Rithmicity is variance divided by spike count and is added only for more than two spikes:
      // variance 30 with 5 spikes gives 6.
      if (spikeTrain.ObjectTrain.Count > 2)
        analEvent.body.AddParam("Rithmicity", (spikeTrain.InterSpikeVariance / spikeTrain.ObjectTrain.Count).ToString("###.###"));

      return analEvent.SerializeXml();
    }

  }
}
