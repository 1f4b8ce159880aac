using System.Collections.Generic;

namespace TORDABEX.CalviLia.Common.Configurations.UserConfiguration
{
    /// <summary>
    /// A program, zone or output of the panel, with its settings as named properties.
    /// </summary>
    public class ItemData : IItemData
    {
        public ItemData(int id, string name)
        {
            Id = id;
            Name = name;
        }

        public int Id { get; set; }

        public string Name { get; set; }

        public Dictionary<string, string> Properties { get; } = new Dictionary<string, string>();
    }
}
