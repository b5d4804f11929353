namespace VELSANIA.Core.ResourcesData.Model
{
    /// <summary>An object that a key value can point to; its controller gives its captions.</summary>
    public class SimpleObjectData
    {
        public string Id { get; set; }
    }
}
