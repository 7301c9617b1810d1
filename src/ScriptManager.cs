/*
 * Runs a tree of scripted events read from an XML text resource. LoadEventScript parses nested
 * Event elements into EventTreeNode objects, and the navigation methods move one shared cursor and
 * call LoadEvent. LoadEvent invokes the node's function, by reflection, on the listener registered
 * under the node's component name. It keeps advancing through LoadNextEvent until it reaches a
 * blocking event, which stays current until something calls LoadNextEvent, as ScriptHelper does
 * after its delay.
 */
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Security;
using Mono.Xml;
using UnityEngine;

public class ScriptManager
{
	/// <summary>
	/// Path passed to Resources.Load by LoadEventScript, so it must be set before that call.
	/// </summary>
	public string m_EventScript;

	private EventTreeNode m_EventRootTreeNode;

	private EventTreeNode m_CurrentEventNode;

	/// <summary>
	/// Maps a component name from the script to the object whose method that event invokes.
	/// </summary>
	private Hashtable m_ListenersList;

	private static ScriptManager m_Instance;

	~ScriptManager()
	{
		m_ListenersList.Clear();
		m_ListenersList = null;
		m_EventRootTreeNode.Dispose();
		m_CurrentEventNode.Dispose();
		m_EventRootTreeNode = null;
		m_CurrentEventNode = null;
		m_Instance = null;
	}

	public static ScriptManager Instance
	{
		get
		{
			if (m_Instance == null)
			{
				// The private constructor stores itself in m_Instance, so the getter returns the
				// new object.
				new ScriptManager();
			}
			return m_Instance;
		}
	}

	public static bool IsInstanceNull
	{
		get
		{
			return m_Instance == null;
		}
	}

	private ScriptManager()
	{
		m_ListenersList = new Hashtable();
		m_Instance = this;
	}

	public void LoadEventScript()
	{
		if (m_EventRootTreeNode != null)
		{
			m_EventRootTreeNode.Dispose();
		}
		m_EventRootTreeNode = new EventTreeNode();
		// The cursor starts on the root without running it. MoveToRoot runs the root's event,
		// while LoadNextEvent starts with its first child.
		m_CurrentEventNode = m_EventRootTreeNode;
		TextAsset textAsset = Resources.Load(m_EventScript) as TextAsset;
		SecurityParser securityParser = new SecurityParser();
		securityParser.LoadXml(textAsset.text);
		SecurityElement rootElement = securityParser.ToXml();
		// Only the first Event child of the document root becomes the tree root. Every deeper node
		// comes from nested ChildNodes elements.
		ReadEventNode(rootElement.SearchForChildByTag("Event"), m_EventRootTreeNode);
	}

	private void ReadEventNode(SecurityElement eventNode, EventTreeNode parentNode)
	{
		// The list is created before the checks, so even a node rejected below has an empty list
		// rather than null.
		parentNode.m_Parameters = new ArrayList();
		if (eventNode == null)
		{
			Debug.LogError("Node is null!");
			return;
		}
		if (eventNode.Tag != "Event")
		{
			Debug.LogError("Node is not an Event!");
			return;
		}
		parentNode.m_ComponentName = eventNode.SearchForTextOfTag("Component");
		parentNode.m_FunctionName = eventNode.SearchForTextOfTag("Function");
		string blocking = eventNode.SearchForTextOfTag("Blocking").ToLower();
		parentNode.m_IsBlocking = blocking.Equals("true") || blocking.Equals("yes");
		SecurityElement parametersElement = eventNode.SearchForChildByTag("Parameters");
		if (parametersElement != null && parametersElement.Children != null)
		{
			foreach (SecurityElement child in parametersElement.Children)
			{
				switch (child.Tag.ToLower())
				{
				case "int":
					parentNode.m_Parameters.Add(int.Parse(child.Text, CultureInfo.InvariantCulture));
					break;
				case "float":
					parentNode.m_Parameters.Add(float.Parse(child.Text, CultureInfo.InvariantCulture));
					break;
				case "bool":
					parentNode.m_Parameters.Add(child.Text.ToLower().Equals("true") || child.Text.ToLower().Equals("yes"));
					break;
				case "string":
					parentNode.m_Parameters.Add(child.Text);
					break;
				}
			}
		}
		SecurityElement childNodesElement = eventNode.SearchForChildByTag("ChildNodes");
		if (childNodesElement == null || childNodesElement.Children == null)
		{
			return;
		}
		foreach (SecurityElement childElement in childNodesElement.Children)
		{
			// Each ChildNodes element becomes a child in the order the children are listed and is
			// read recursively into the node that Children.Add returns.
			EventTreeNode newEventNode = parentNode.Children.Add(new EventTreeNode());
			ReadEventNode(childElement, newEventNode);
		}
	}

	private void LoadEvent()
	{
		// If no listener is registered under the component name, or the one registered is null,
		// the event is skipped and the cursor advances at once.
		if (m_ListenersList.ContainsKey(m_CurrentEventNode.m_ComponentName))
		{
			object listener = m_ListenersList[m_CurrentEventNode.m_ComponentName];
			if (listener != null)
			{
				object[] arguments = new object[m_CurrentEventNode.m_Parameters.Count];
				int index = 0;
				foreach (object parameter in m_CurrentEventNode.m_Parameters)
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
				listener.GetType().InvokeMember(m_CurrentEventNode.m_FunctionName, BindingFlags.InvokeMethod, null, listener, arguments);
				// A blocking event leaves the cursor here and does not advance.
				if (m_CurrentEventNode.m_IsBlocking)
				{
					return;
				}
			}
		}
		LoadNextEvent();
	}

	public void LoadNextEvent()
	{
		bool searching = true;
		// The traversal is depth first: first child, else next sibling, else climb to an ancestor
		// and try that ancestor's next sibling. Ancestors are not run again on the way up. If no
		// sibling is found at any level, the script ends with the cursor on the root.
		if (MoveDown())
		{
			return;
		}
		while (searching)
		{
			if (MoveLateral(true))
			{
				searching = false;
			}
			else if (m_CurrentEventNode.Parent != null)
			{
				m_CurrentEventNode = m_CurrentEventNode.Parent;
			}
			else
			{
				searching = false;
			}
		}
	}

	public bool MoveUp()
	{
		if (m_CurrentEventNode.Parent != null)
		{
			m_CurrentEventNode = m_CurrentEventNode.Parent;
			// Unlike the climb in LoadNextEvent, this runs the parent's event again.
			LoadEvent();
			return true;
		}
		return false;
	}

	public bool MoveToNext()
	{
		return MoveLateral(true);
	}

	/// <summary>
	/// Uses the same climb as LoadNextEvent but never descends into the current node's children.
	/// When nothing is found, it returns false with the cursor left on the root.
	/// </summary>
	public bool MoveToNextLateral()
	{
		bool searching = true;
		while (searching)
		{
			if (MoveLateral(true))
			{
				return true;
			}
			if (m_CurrentEventNode.Parent != null)
			{
				m_CurrentEventNode = m_CurrentEventNode.Parent;
			}
			else
			{
				searching = false;
			}
		}
		return false;
	}

	public bool HasNextLateral()
	{
		if (m_CurrentEventNode.Parent != null)
		{
			int i;
			for (i = 0; i < m_CurrentEventNode.Parent.Children.Count; i++)
			{
				if (m_CurrentEventNode == m_CurrentEventNode.Parent.Children[i])
				{
					i++;
					break;
				}
			}
			if (i < m_CurrentEventNode.Parent.Children.Count && i >= 0)
			{
				return true;
			}
		}
		return false;
	}

	public bool MoveToPrevious()
	{
		return MoveLateral(false);
	}

	/// <summary>
	/// Finds the current node by reference among its siblings and steps one place. For three
	/// siblings with the cursor on index 2, moving next gives 3, which is out of range, so it
	/// returns false and the cursor stays put.
	/// </summary>
	private bool MoveLateral(bool moveNext)
	{
		if (m_CurrentEventNode.Parent != null)
		{
			int i;
			for (i = 0; i < m_CurrentEventNode.Parent.Children.Count; i++)
			{
				if (m_CurrentEventNode == m_CurrentEventNode.Parent.Children[i])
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
			if (i < m_CurrentEventNode.Parent.Children.Count && i >= 0)
			{
				m_CurrentEventNode = m_CurrentEventNode.Parent.Children[i];
				LoadEvent();
				return true;
			}
		}
		return false;
	}

	public bool MoveDown()
	{
		return MoveDownAt(0);
	}

	/// <summary>
	/// An out-of-range index, including any index on a leaf, returns false without moving the
	/// cursor.
	/// </summary>
	public bool MoveDownAt(int a_ChildIndex)
	{
		if (a_ChildIndex < m_CurrentEventNode.Children.Count && a_ChildIndex >= 0)
		{
			m_CurrentEventNode = m_CurrentEventNode.Children[a_ChildIndex];
			LoadEvent();
			return true;
		}
		return false;
	}

	public void MoveTo(EventTreeNode aEventNode)
	{
		m_CurrentEventNode = aEventNode;
		LoadEvent();
	}

	public void MoveToRoot()
	{
		m_CurrentEventNode = m_EventRootTreeNode;
		LoadEvent();
	}

	public EventTreeNode getCurrentEventNode()
	{
		return m_CurrentEventNode;
	}

	/// <summary>
	/// Moves the cursor without running the event, unlike MoveTo.
	/// </summary>
	public void SetCurrentEventNode(EventTreeNode savedBookmarkedNode)
	{
		m_CurrentEventNode = savedBookmarkedNode;
	}

	public EventTreeNode GetChildNodeFromEventNode(int childIndex, EventTreeNode node)
	{
		if (childIndex < node.Children.Count && childIndex >= 0)
		{
			return node.Children[childIndex];
		}
		return null;
	}

	public void RegisterListener(string listenerKey, object listenerObj)
	{
		// Registering a key again replaces the earlier object, where Hashtable.Add alone would
		// throw on the duplicate key.
		if (m_ListenersList.ContainsKey(listenerKey))
		{
			m_ListenersList.Remove(listenerKey);
		}
		m_ListenersList.Add(listenerKey, listenerObj);
	}

	public void UnregisterListener(string listenerKey)
	{
		m_ListenersList.Remove(listenerKey);
	}

	public void MoveDownAtRandomInChildren()
	{
		// The integer Random.Range excludes its upper bound, so every child index can be picked.
		// With no children, MoveDownAt gets an index that is out of range and returns false.
		MoveDownAt(Random.Range(0, m_CurrentEventNode.Children.Count));
	}
}
