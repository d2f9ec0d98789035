// Stand-in for the maker's analysis-review event (not available): an EEG event and its XML form.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Xml;

namespace FenreLin.BData
{
	/// <summary>
	/// An event as the review program shows it. SerializeXml gives the XML sent to the host.
	/// </summary>
	public class AnalEvent
	{
		public string type = "";
		public string source = "";
		public string chName = "";
		public string text = "";
		public ulong scan = 0;
		public double time = 0;
		public AnalEventBody body = new AnalEventBody();

		public string SerializeXml()
		{
			StringWriter stringWriter = new StringWriter();
			XmlTextWriter writer = new XmlTextWriter(stringWriter);
			writer.WriteStartElement("AnalEvent");
			writer.WriteElementString("type", type);
			writer.WriteElementString("source", source);
			writer.WriteElementString("chName", chName);
			writer.WriteElementString("scan", scan.ToString());
			writer.WriteElementString("time", XmlConvert.ToString(time));
			writer.WriteElementString("text", text);
			writer.WriteStartElement("body");
			writer.WriteElementString("orientation", body.orientation);
			writer.WriteElementString("saveToRev", body.saveToRev ? "1" : "0");
			writer.WriteElementString("whereToShow", body.whereToShow == null ? "0" : Convert.ToInt32(body.whereToShow).ToString());
			writer.WriteStartElement("params");
			foreach (KeyValuePair<string, string> param in body.Params)
			{
				writer.WriteStartElement("param");
				writer.WriteAttributeString("name", param.Key);
				writer.WriteAttributeString("value", param.Value);
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
			writer.WriteStartElement("draw");
			writer.WriteAttributeString("shape", body.draw.Shape);
			writer.WriteAttributeString("color", ColorTranslator.ToHtml(body.draw.Color));
			writer.WriteAttributeString("a", body.draw.A.ToString());
			writer.WriteAttributeString("b", body.draw.B.ToString());
			writer.WriteEndElement();
			writer.WriteEndElement();
			writer.WriteEndElement();
			writer.Close();
			return stringWriter.ToString();
		}
	}

	public class AnalEventBody
	{
		public string orientation = "";
		public bool saveToRev = false;
		public Enum whereToShow = null;
		public List<KeyValuePair<string, string>> Params = new List<KeyValuePair<string, string>>();
		public AnalEventDraw draw = new AnalEventDraw();

		public void AddParam(string name, string value)
		{
			Params.Add(new KeyValuePair<string, string>(name, value));
		}
	}

	/// <summary>
	/// How the review program marks the event: a line (width, length) or a box (left, right).
	/// </summary>
	public class AnalEventDraw
	{
		public string Shape = "none";
		public Color Color = Color.Black;
		public int A = 0;
		public int B = 0;

		public void SetDrawLine(Color color, int widthPx, int length)
		{
			Set("line", color, widthPx, length);
		}

		public void SetDrawBox(Color color, int left, int right)
		{
			Set("box", color, left, right);
		}

		private void Set(string shape, Color color, int a, int b)
		{
			Shape = shape;
			Color = color;
			A = a;
			B = b;
		}
	}
}
