using System;

namespace TORDABEX.CalviLia.Common.Configurations
{
    /// <summary>
    /// Enumerates the supported ControlPanel models.
    /// </summary>
    public enum CalviLiaModelCodes
    {
        /// <summary>
        /// Calvilia TP8-88 - 8 Zones - 8 Programs
        /// </summary>
        TP8_88 = 0,

        /// <summary>
        /// Calvilia TP8-88-P - 8 Zones - 8 Programs 
        /// </summary>
        TP8_88P = 1,

        /// <summary>
        /// Calvilia TP8-88-PE - 8 Zones - 16 Programs
        /// </summary>
        TP8_88PE = 2,
        

        /// <summary>
        /// Calvilia TP20-440-LAN - 16 Zones - 4 Programs
        /// </summary>
        TP20_440 = 3
    }

    /// <summary>
    /// Provides a common interface for different product model of Calvilia Control Panels.
    /// </summary>
    public interface ICalviLiaModel
    {
        /// <summary>
        /// Gets the ControlPanel Type id.
        /// </summary>
        int ControlPanelTypeId { get; }

        /// <summary>
        /// Gets the Calvilia model code.
        /// </summary>
        CalviLiaModelCodes ModelCode { get; }

        /// <summary>
        /// Gets the model description.
        /// </summary>
        string Description { get; }

        /// <summary>
        /// Gets the supported programs quantity.
        /// </summary>
        short ProgramsQuantity { get; }

        /// <summary>
        /// Gets the supported Zones quantity.
        /// </summary>
        short ZonesQuantity { get; }
    }
}
