namespace VELSANIA.UI.RichObject.KeyInfoSelector
{
    public enum TreeNodeType
    {
        KeyInfo,
        Group
    }

    /// <summary>A row of the key-info tree: a group to open or a key info to check.</summary>
    public class KeyInfosSelectTreeNode
    {
        public TreeNodeType NodeType { get; set; }

        public string Text { get; set; }

        public string Description { get; set; }

        public bool IsSelected { get; set; }

        public bool IsAdvanced { get; set; }
    }
}
