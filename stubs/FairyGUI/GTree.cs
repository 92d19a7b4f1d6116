// Stand-in for FairyGUI's GTree: a list whose items are the cells of the expanded nodes of a node tree.
using System.Collections.Generic;
using FairyGUI.Utils;

namespace FairyGUI
{
    public class GTree : GList
    {
        public delegate void TreeNodeRenderDelegate(GTreeNode node, GComponent obj);

        private readonly GTreeNode _rootNode;

        public TreeNodeRenderDelegate treeNodeRender;

        public GTree()
        {
            _rootNode = new GTreeNode(true);
            _rootNode.SetTree(this);
            _rootNode.expanded = true;
        }

        public GTreeNode rootNode
        {
            get { return _rootNode; }
        }

        /// <summary>
        /// The children the package gives the tree are its first nodes, as the editor's items: folder="true" makes a
        /// folder (opened), level="n" puts the node in the last folder of level n-1 (0: the root).
        /// </summary>
        internal override void ConstructExtension(XML xml)
        {
            base.ConstructExtension(xml);
            List<XML> items = new List<XML>();
            List<GComponent> cells = new List<GComponent>();
            foreach (XML e in xml.Elements())
            {
                GComponent cell = e.name == "controller" || e.name == "transition" ? null : GetChild(e.GetAttribute("name") ?? string.Empty) as GComponent;
                if (cell != null && cell.treeNode == null)
                {
                    items.Add(e);
                    cells.Add(cell);
                }
            }
            List<GTreeNode> folders = new List<GTreeNode> { _rootNode };
            for (int i = 0; i < cells.Count; i++)
            {
                int level;
                int.TryParse(items[i].GetAttribute("level"), out level);
                level = System.Math.Max(0, System.Math.Min(level, folders.Count - 1));
                GTreeNode node = new GTreeNode(items[i].GetAttribute("folder") == "true", cells[i].resourceURL);
                node._cell = cells[i];
                cells[i].treeNode = node;
                node.expanded = true;
                folders[level].AddChild(node);
                folders.RemoveRange(level + 1, folders.Count - level - 1);
                if (node.isFolder)
                    folders.Add(node);
            }
        }

        /// <summary>Shows the cells of every node whose parents are all expanded, in tree order; makes and renders missing cells.</summary>
        internal void Refresh()
        {
            List<GObject> cells = new List<GObject>();
            CollectCells(_rootNode, cells);
            for (int i = 0; i < cells.Count; i++)
            {
                if (i >= numChildren || GetChildAt(i) != cells[i])
                    AddChildAt(cells[i], i);
            }
            while (numChildren > cells.Count)
                RemoveChildAt(numChildren - 1);
        }

        private void CollectCells(GTreeNode folder, List<GObject> cells)
        {
            if (!folder.expanded)
                return;
            for (int i = 0; i < folder.numChildren; i++)
            {
                GTreeNode node = folder.GetChildAt(i);
                if (node.cell == null)
                    CreateCell(node);
                if (node.cell != null)
                    cells.Add(node.cell);
                if (node.isFolder)
                    CollectCells(node, cells);
            }
        }

        private void CreateCell(GTreeNode node)
        {
            GComponent cell = GetFromPool(node._resURL) as GComponent;
            if (cell == null)
                return;
            cell.treeNode = node;
            node._cell = cell;
            UpdateCellState(node);
            if (treeNodeRender != null)
                treeNodeRender(node, cell);
        }

        internal void UpdateCellState(GTreeNode node)
        {
            if (node.cell == null)
                return;
            Controller c = node.cell.GetController("expanded");
            if (c != null && c.pageCount > 1)
                c.selectedIndex = node.expanded ? 1 : 0;
            c = node.cell.GetController("leaf");
            if (c != null && c.pageCount > 1)
                c.selectedIndex = node.isFolder ? 0 : 1;
        }

        /// <summary>Puts the cells of a removed node and its children back in the pool.</summary>
        internal void ReleaseCells(GTreeNode node)
        {
            for (int i = 0; i < node.numChildren; i++)
                ReleaseCells(node.GetChildAt(i));
            if (node._cell != null)
            {
                if (node._cell.parent == this)
                    RemoveChildToPool(node._cell);
                node._cell.treeNode = null;
                node._cell = null;
            }
        }
    }
}
