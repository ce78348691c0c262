/*
 * A simple node record and two node filters: SimpleAttributesFilter tests attribute bits, and
 * CompositeAttributesFilter combines any filters so that a node passes only if each one allows it.
 */
using System;
using System.Drawing;
using Ellemex.Framework.Toolkit.TreeProvider;

namespace Ellemex.Framework.Toolkit.SimpleTreeProvider
{
    public class SimpleNodeInfo : INodeInfo
    {
        public SimpleNodeInfo(Uri uri, string name, NodeAttributes na, SpecialPlace place)
        {
            this.Uri = uri;
            this.Name = name;
            this.Attrib = na;
            this.SpecialPlace = place;
        }
        public string Name { get; private set; }
        public Uri Uri { get; private set; }
        public SpecialPlace SpecialPlace { get; set; }
        public NodeAttributes Attrib { get; set; }
        public Icon Icon { get; set; }
    }

    public class SimpleAttributesFilter : INodeFilter
    {
        private NodeAttributes _neededAttributes;
        private NodeAttributes _mustNotAttributes;

        public SimpleAttributesFilter(NodeAttributes needed, NodeAttributes mustNot)
        {
            _neededAttributes = needed;
            _mustNotAttributes = mustNot;
        }

        public bool Allow(INodeInfo node)
        {
            // Passes when every needed bit is set and no forbidden bit is. Example with needed A
            // and forbidden B: a node with A and C passes, A and B fails, and C alone fails. With
            // both masks empty every node passes.
            return ((node.Attrib & _neededAttributes) == _neededAttributes) &&
                ((node.Attrib & _mustNotAttributes) == 0);
        }

        public INodeFilter Clone()
        {
            return new SimpleAttributesFilter(_neededAttributes, _mustNotAttributes);
        }
    }

    public class CompositeAttributesFilter : INodeFilter
    {
        private System.Collections.Generic.List<INodeFilter> _filters;

        public CompositeAttributesFilter(INodeFilter filter1, INodeFilter filter2)
        {
            _filters = new System.Collections.Generic.List<INodeFilter>();
            this.AddFilter(filter1);
            this.AddFilter(filter2);
        }

        public CompositeAttributesFilter(INodeFilter filter)
        {
            _filters = new System.Collections.Generic.List<INodeFilter>();
            this.AddFilter(filter);
        }

        public void AddFilter(INodeFilter filter)
        {
            // Null filters are dropped, so they never take part in Allow or Clone.
            if (filter != null) {
                _filters.Add(filter);
            }
        }

        public bool Allow(INodeInfo node)
        {
            bool val = true;
            // Stops at the first filter that rejects; an empty list allows every node.
            foreach(var filter in _filters)
            {
                if (!filter.Allow(node))
                {
                    val = false;
                    break;
                }
            }
            return val;
        }

        public INodeFilter Clone()
        {
            // Passing null yields an empty list, which is then filled with each stored filter's
            // Clone result.
            CompositeAttributesFilter f = new CompositeAttributesFilter(null);
            foreach(var f2 in _filters)
            {
                f.AddFilter(f2.Clone());
            }
            return f;
        }
    }

}
