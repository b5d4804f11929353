using VELSANIA.Core.Main.ChangeLog;

namespace VELSANIA.UI.Main.ChangeLog
{
    /// <summary>A row of a change record's detail: a label and the value of one property.</summary>
    public abstract class BaseChangeLogProperty
    {
        /// <summary>The change record given to Initialize.</summary>
        protected MasterChangesTable ChangesInfo { get; private set; }

        public abstract string DisplayName { get; }

        public abstract string DisplayValue { get; }

        public virtual void Initialize(MasterChangesTable changesInfo)
        {
            ChangesInfo = changesInfo;
        }
    }
}
