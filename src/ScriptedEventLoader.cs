/*
 * Plays flat, keyed sequences of events from an XML text resource against one owner object.
 * LoadEventScript reads Sequence elements and their Event children. Each Play method picks a
 * sequence, clears the cursor and calls LoadNextEvent, which either runs the first event or steps
 * to the next. LoadEvent invokes the event's function on the owner by reflection and keeps
 * advancing until it reaches a blocking event, which resumes only when LoadNextEvent is called
 * again. Finishing a sequence fires the optional callback.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Security;
using Mono.Xml;
using UnityEngine;

public class ScriptedEventLoader
{
	public delegate void OnSequenceCompleted(string sequenceKey);

	/// <summary>
	/// Holds ordered events, the key PlaySequenceWithKey searches for, and the flag that decides
	/// whether a finished sequence chains to the next.
	/// </summary>
	private class EventSequence
	{
		private string m_Key;

		private List<EventNode> m_Events;

		private bool m_IsBlocking;

		public string Key
		{
			get
			{
				return m_Key;
			}
			set
			{
				m_Key = value;
			}
		}

		public List<EventNode> Events
		{
			get
			{
				return m_Events;
			}
		}

		public bool IsBlocking
		{
			get
			{
				return m_IsBlocking;
			}
			set
			{
				m_IsBlocking = value;
			}
		}

		public EventSequence()
		{
			m_Events = new List<EventNode>();
			m_Key = string.Empty;
			m_IsBlocking = false;
		}
	}

	private class EventNode
	{
		private ArrayList m_Parameters;

		private string m_FunctionName;

		private bool m_IsBlocking;

		private EventSequence m_ParentSequence;

		public ArrayList Parameters
		{
			get
			{
				return m_Parameters;
			}
		}

		public string FunctionName
		{
			get
			{
				return m_FunctionName;
			}
			set
			{
				m_FunctionName = value;
			}
		}

		public bool IsBlocking
		{
			get
			{
				return m_IsBlocking;
			}
			set
			{
				m_IsBlocking = value;
			}
		}

		public EventSequence Parent
		{
			get
			{
				return m_ParentSequence;
			}
			set
			{
				// Keeps the two-way link consistent by leaving the old sequence's list and joining
				// the new one's. The constructor's assignment is what puts each node into its
				// sequence.
				if (value != m_ParentSequence)
				{
					if (m_ParentSequence != null)
					{
						m_ParentSequence.Events.Remove(this);
					}
					if (value != null && !value.Events.Contains(this))
					{
						value.Events.Add(this);
					}
					m_ParentSequence = value;
				}
			}
		}

		public EventNode(EventSequence parent)
		{
			Parent = parent;
			m_IsBlocking = false;
			m_FunctionName = string.Empty;
			m_Parameters = new ArrayList();
		}

		~EventNode()
		{
			m_ParentSequence = null;
			m_Parameters.Clear();
			m_Parameters = null;
		}
	}

	private List<EventSequence> m_Sequences;

	/// <summary>
	/// A value of -1 means no sequence has been chosen yet. LoadEventScript resets it even when the
	/// script was already loaded.
	/// </summary>
	private int m_CurrentSequence = -1;

	private string m_EventScriptPath = string.Empty;

	private EventNode m_CurrentEventNode;

	private OnSequenceCompleted m_SequenceCompleteCallback;

	/// <summary>
	/// Every event's function is looked up on this object's runtime type.
	/// </summary>
	private object m_Owner;

	public ScriptedEventLoader(object owner)
	{
		m_Owner = owner;
		m_Sequences = new List<EventSequence>();
	}

	~ScriptedEventLoader()
	{
		m_Sequences.Clear();
		m_Sequences = null;
		m_CurrentEventNode = null;
	}

	public void LoadEventScript(string scriptPath, bool playFirstSequence = false)
	{
		// Loading the same path again keeps the parsed sequences and only resets the playback
		// position.
		if (m_EventScriptPath == scriptPath)
		{
			Debug.LogWarning(" Script \"" + scriptPath + "\" already loaded!");
		}
		else
		{
			m_EventScriptPath = scriptPath;
			m_Sequences.Clear();
			TextAsset textAsset = Resources.Load(m_EventScriptPath) as TextAsset;
			SecurityParser securityParser = new SecurityParser();
			securityParser.LoadXml(textAsset.text);
			SecurityElement seqListElement = securityParser.ToXml();
			ReadSequenceList(seqListElement);
		}
		m_CurrentSequence = -1;
		if (playFirstSequence)
		{
			PlayFirstSequence();
		}
	}

	public void PlayFirstSequence(OnSequenceCompleted callback = null)
	{
		m_CurrentSequence = 0;
		m_CurrentEventNode = null;
		m_SequenceCompleteCallback = callback;
		LoadNextEvent();
	}

	public void PlayNextSequence(OnSequenceCompleted callback = null)
	{
		m_CurrentSequence++;
		m_CurrentEventNode = null;
		m_SequenceCompleteCallback = callback;
		// Past the last sequence, nothing plays and the index is left out of range.
		if (m_CurrentSequence < m_Sequences.Count)
		{
			LoadNextEvent();
		}
	}

	public bool PlaySequenceWithKey(string key, OnSequenceCompleted callback = null)
	{
		bool result = false;
		for (int i = 0; i < m_Sequences.Count; i++)
		{
			if (m_Sequences[i].Key == key)
			{
				m_CurrentEventNode = null;
				m_CurrentSequence = i;
				m_SequenceCompleteCallback = callback;
				result = true;
				LoadNextEvent();
				break;
			}
		}
		return result;
	}

	public void LoadNextEvent()
	{
		if (m_CurrentEventNode == null)
		{
			// Starting a sequence runs its first event, so the sequence needs at least one event
			// at this point.
			m_CurrentEventNode = m_Sequences[m_CurrentSequence].Events[0];
			LoadEvent();
		}
		else if (!MoveLateral(true))
		{
			// The callback gets the finished sequence's key before any following sequence starts,
			// and may start one itself.
			int finishedSequence = m_CurrentSequence;
			m_CurrentEventNode = null;
			if (m_SequenceCompleteCallback != null)
			{
				m_SequenceCompleteCallback(m_Sequences[finishedSequence].Key);
			}
			// A blocking sequence stops here. A non-blocking one chains to the next sequence with
			// no callback, unless the callback started a sequence.
			if (!m_Sequences[finishedSequence].IsBlocking && m_CurrentSequence == finishedSequence && m_CurrentEventNode == null)
			{
				PlayNextSequence();
			}
		}
	}

	private void ReadSequenceList(SecurityElement seqListElement)
	{
		ArrayList sequenceElements = seqListElement.GetElementsByTagName("Sequence");
		if (sequenceElements == null)
		{
			return;
		}
		// Sequences are appended in the order returned, and that list order is what
		// PlayFirstSequence and PlayNextSequence step through.
		foreach (SecurityElement sequenceElement in sequenceElements)
		{
			EventSequence eventSequence = new EventSequence();
			eventSequence.Key = sequenceElement.Attribute("key");
			// The key and blocking attributes are read directly. bool.Parse accepts only "true" or
			// "false" in any case, so, unlike the tree script, "yes" is rejected.
			eventSequence.IsBlocking = bool.Parse(sequenceElement.Attribute("blocking"));
			ReadEventList(sequenceElement, eventSequence);
			m_Sequences.Add(eventSequence);
		}
	}

	private void ReadEventList(SecurityElement parentSeqElement, EventSequence sequence)
	{
		ArrayList eventElements = parentSeqElement.GetElementsByTagName("Event");
		if (eventElements == null)
		{
			return;
		}
		foreach (SecurityElement eventElement in eventElements)
		{
			EventNode eventNode = new EventNode(sequence);
			eventNode.FunctionName = eventElement.Attribute("function");
			eventNode.IsBlocking = bool.Parse(eventElement.Attribute("blocking"));
			SecurityElement parametersElement = eventElement.SearchForChildByTag("Parameters");
			if (parametersElement == null || parametersElement.Children == null)
			{
				// An event with no Parameters element keeps its empty list and is invoked with no
				// arguments.
				continue;
			}
			foreach (SecurityElement child in parametersElement.Children)
			{
				// Unknown tags are skipped. Numbers are parsed whatever the device's culture.
				switch (child.Tag.ToLower())
				{
				case "int":
					eventNode.Parameters.Add(int.Parse(child.Text, CultureInfo.InvariantCulture));
					break;
				case "float":
					eventNode.Parameters.Add(float.Parse(child.Text, CultureInfo.InvariantCulture));
					break;
				case "bool":
					eventNode.Parameters.Add(bool.Parse(child.Text));
					break;
				case "string":
					eventNode.Parameters.Add(child.Text);
					break;
				}
			}
		}
	}

	private void LoadEvent()
	{
		if (m_CurrentEventNode != null && m_Owner != null)
		{
			// The node is saved before the call because the invoked method may itself move the
			// cursor, for example by starting another sequence or calling LoadNextEvent.
			EventNode currentEventNode = m_CurrentEventNode;
			object[] arguments = new object[m_CurrentEventNode.Parameters.Count];
			int index = 0;
			foreach (object parameter in m_CurrentEventNode.Parameters)
			{
				if (parameter is int)
				{
					arguments[index] = (int)parameter;
				}
				else if (parameter is float)
				{
					arguments[index] = (float)parameter;
				}
				else if (parameter is bool)
				{
					arguments[index] = (bool)parameter;
				}
				else
				{
					arguments[index] = (string)parameter;
				}
				index++;
			}
			m_Owner.GetType().InvokeMember(m_CurrentEventNode.FunctionName, BindingFlags.InvokeMethod, null, m_Owner, arguments);
			// This reduces to: the cursor is still on this node and the node is not blocking. If
			// the call moved the cursor elsewhere, the chain continues from there and is not
			// advanced a second time.
			if (currentEventNode == m_CurrentEventNode && (currentEventNode != m_CurrentEventNode || !currentEventNode.IsBlocking))
			{
				LoadNextEvent();
			}
		}
		else
		{
			// With no owner, each event is skipped by advancing, so the sequence runs straight to
			// its end and fires the callback.
			LoadNextEvent();
		}
	}

	/// <summary>
	/// Finds the current node's index within its sequence by reference and steps one place. Past
	/// either end it returns false without moving the cursor.
	/// </summary>
	private bool MoveLateral(bool moveNext)
	{
		if (m_CurrentEventNode.Parent != null)
		{
			int i;
			for (i = 0; i < m_CurrentEventNode.Parent.Events.Count; i++)
			{
				if (m_CurrentEventNode == m_CurrentEventNode.Parent.Events[i])
				{
					if (moveNext)
					{
						i++;
					}
					else
					{
						i--;
					}
					break;
				}
			}
			if (i < m_CurrentEventNode.Parent.Events.Count && i >= 0)
			{
				m_CurrentEventNode = m_CurrentEventNode.Parent.Events[i];
				LoadEvent();
				return true;
			}
		}
		return false;
	}
}
