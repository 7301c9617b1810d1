using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One event of a scripted tree: the listener key and function to call, its parameters, whether
/// the walk waits after it, and its child events.
/// </summary>
public class EventTreeNode
{
    /// <summary>
    /// The child events, in order; adding one makes this node its parent.
    /// </summary>
    public class ChildList
    {
        private readonly EventTreeNode m_Owner;
        private readonly List<EventTreeNode> m_Nodes = new List<EventTreeNode>();

        public ChildList(EventTreeNode owner)
        {
            m_Owner = owner;
        }

        public int Count
        {
            get { return m_Nodes.Count; }
        }

        public EventTreeNode this[int index]
        {
            get { return m_Nodes[index]; }
        }

        public EventTreeNode Add(EventTreeNode node)
        {
            node.Parent = m_Owner;
            m_Nodes.Add(node);
            return node;
        }

        public void Clear()
        {
            m_Nodes.Clear();
        }
    }

    public ArrayList m_Parameters = new ArrayList();
    public string m_ComponentName;
    public string m_FunctionName;
    public bool m_IsBlocking;

    public EventTreeNode()
    {
        Children = new ChildList(this);
    }

    public EventTreeNode Parent { get; private set; }

    public ChildList Children { get; private set; }

    /// <summary>
    /// Lets go of the subtree.
    /// </summary>
    public void Dispose()
    {
        for (int i = 0; i < Children.Count; i++)
        {
            Children[i].Dispose();
        }
        Children.Clear();
        m_Parameters.Clear();
        Parent = null;
    }
}
