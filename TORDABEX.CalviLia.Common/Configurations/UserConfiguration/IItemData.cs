using System.Collections.Generic;

namespace TORDABEX.CalviLia.Common.Configurations.UserConfiguration
{
    /// <summary>
    /// Generic interface to handle IDs with Name and generic content for each user configurable item.
    /// </summary>
    public interface IItemData
    {
        /// <summary>
        /// Gets or sets the item id
        /// </summary>
        int Id { get; set; }

        /// <summary>
        /// Gets or sets the item name
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Gets the item properties.
        /// </summary>
        Dictionary<string, string> Properties { get; }
    }
}
