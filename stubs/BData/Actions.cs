// Stand-in for the maker's FenreLin.BData library (not available): events, actions and reactions.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;

namespace FenreLin.BData
{
	/// <summary>
	/// Something done when an event is detected. Concrete actions live in the plug-ins.
	/// </summary>
	public abstract class Action
	{
		private string m_TypeName = "";
		private bool m_Selected = false;

		public string TypeName
		{
			get { return m_TypeName; }
			set { m_TypeName = value; }
		}

		public bool Selected
		{
			get { return m_Selected; }
			set { m_Selected = value; }
		}

		public abstract Action CreateCopy();

		public abstract bool Perform(DataEvent ev, INode iNode);

		public virtual bool SettingsEdit()
		{
			return false;
		}

		public virtual void Setup(string examFileName)
		{
		}

		public virtual void Reset(string examFileName)
		{
		}

		public virtual void WriteLog(string logMessage, bool includeTime)
		{
		}

		public virtual void Terminate()
		{
		}
	}

	/// <summary>
	/// The actions taken for one event type.
	/// </summary>
	public class Reaction
	{
		public string EventTypeName = "";
		public List<Action> Actions = new List<Action>();

		public Reaction()
		{
		}

		public Reaction(string eventTypeName, string condition, List<Action> actions)
		{
			EventTypeName = eventTypeName;
			Actions = actions;
		}

		public Reaction CreateCopy()
		{
			List<Action> actions = new List<Action>();
			foreach (Action action in Actions)
				actions.Add(action.CreateCopy());
			return new Reaction(EventTypeName, null, actions);
		}
	}

	public class DataEvent
	{
		public DateTime DateTime;
		public string type = "";
		public string[] channels = new string[0];
		public string source = "";
		public string text = "";
		public string textColorName = "Black";
		public object Tag = null;

		public DataEvent()
		{
		}

		public DataEvent(DateTime dateTime, string type, string[] channels, string source, string text, string textColorName)
		{
			this.DateTime = dateTime;
			this.type = type;
			this.channels = channels;
			this.source = source;
			this.text = text;
			this.textColorName = textColorName;
		}
	}

	public delegate void EventGeneratedHandler(DataEvent ev);

	/// <summary>
	/// A list of recorded events; React runs the reactions for one event.
	/// </summary>
	public class DataEvents : List<DataEvent>
	{
		public const string StopActionName = "Stop";

		public void Reset()
		{
			Clear();
		}

		/// <summary>
		/// Performs the selected actions of the reaction for the event's type. Returns false when
		/// no selected action handled the event. A selected Stop action asks the node to stop the run.
		/// </summary>
		public static bool React(DataEvent ev, List<Reaction> reactions, INode node)
		{
			bool handled = false;
			if (ev == null || reactions == null)
				return false;
			foreach (Reaction reaction in reactions)
			{
				if (reaction.EventTypeName != ev.type)
					continue;
				foreach (Action action in reaction.Actions)
				{
					if (!action.Selected || !action.Perform(ev, node))
						continue;
					handled = true;
					DataProcessor processor = node as DataProcessor;
					if (action.TypeName == StopActionName && processor != null)
						processor.RequestStop();
				}
			}
			return handled;
		}
	}

	public enum EventScope
	{
		Channel,
		Channels
	}

	public class EventType
	{
		public string Name = "";
		public EventScope Scope = EventScope.Channel;
		[XmlIgnore]
		public Brush Brush = Brushes.Blue;
		[XmlIgnore]
		public Pen Pen = Pens.Blue;

		public EventType()
		{
		}

		public EventType(string name, EventScope scope)
		{
			Name = name;
			Scope = scope;
		}

		public EventType(string name, Brush brush, Pen pen)
		{
			Name = name;
			Brush = brush;
			Pen = pen;
		}

		public EventType CreateCopy()
		{
			EventType copy = new EventType(Name, Brush, Pen);
			copy.Scope = Scope;
			return copy;
		}
	}

	/// <summary>
	/// XML (de)serializer that knows the concrete Action types of the root type's assembly and of
	/// the assemblies it references, so the actions inside reactions load back as their own types.
	/// </summary>
	public class AnalSerializer
	{
		private XmlSerializer m_Serializer;

		public AnalSerializer(Type type)
		{
			List<Type> actionTypes = new List<Type>();
			List<Assembly> assemblies = new List<Assembly>();
			assemblies.Add(type.Assembly);
			foreach (AssemblyName name in type.Assembly.GetReferencedAssemblies())
				assemblies.Add(Assembly.Load(name));
			foreach (Assembly assembly in assemblies)
				foreach (Type t in assembly.GetExportedTypes())
					if (t.IsSubclassOf(typeof(Action)) && !t.IsAbstract)
						actionTypes.Add(t);
			m_Serializer = new XmlSerializer(type, actionTypes.ToArray());
		}

		public object LoadXml(TextReader reader)
		{
			return m_Serializer.Deserialize(reader);
		}

		public void SaveXml(object o, TextWriter writer)
		{
			m_Serializer.Serialize(writer, o);
		}
	}
}
