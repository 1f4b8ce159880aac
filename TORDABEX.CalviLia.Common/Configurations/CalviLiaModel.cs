/*
 * Holds a fixed table of the supported panel models and finds one either by the control panel type
 * id that the panel reports or by its model code. The constructor is private, so the table is the
 * whole set of models. Both lookups scan the table in order and return the first entry that
 * matches.
 */
using System;
using System.Linq;

namespace TORDABEX.CalviLia.Common.Configurations
{
    /// <summary>
    /// The supported models, each known by the control panel type id of its general status.
    /// </summary>
    public class CalviLiaModel : ICalviLiaModel
    {
        /// <summary>
        /// Each entry reads: type id, model code, description, zones, programs. For example, type
        /// id 3 is the TP8-88-PE with 8 zones and 16 programs.
        /// </summary>
        private static readonly CalviLiaModel[] Models =
        {
            new CalviLiaModel(1, CalviLiaModelCodes.TP8_88, "Calvilia TP8-88", 8, 8),
            new CalviLiaModel(2, CalviLiaModelCodes.TP8_88P, "Calvilia TP8-88-P", 8, 8),
            new CalviLiaModel(3, CalviLiaModelCodes.TP8_88PE, "Calvilia TP8-88-PE", 8, 16),
            new CalviLiaModel(4, CalviLiaModelCodes.TP20_440, "Calvilia TP20-440-LAN", 16, 4)
        };

        private CalviLiaModel(int controlPanelTypeId, CalviLiaModelCodes modelCode, string description, short zonesQuantity, short programsQuantity)
        {
            ControlPanelTypeId = controlPanelTypeId;
            ModelCode = modelCode;
            Description = description;
            ZonesQuantity = zonesQuantity;
            ProgramsQuantity = programsQuantity;
        }

        public int ControlPanelTypeId { get; }

        public CalviLiaModelCodes ModelCode { get; }

        public string Description { get; }

        public short ProgramsQuantity { get; }

        public short ZonesQuantity { get; }

        /// <summary>
        /// Throws ArgumentException for a type id that no supported model has.
        /// </summary>
        public static ICalviLiaModel GetModel(int controlPanelTypeId)
        {
            return Models.FirstOrDefault(m => m.ControlPanelTypeId == controlPanelTypeId)
                ?? throw new ArgumentException("Unknown control panel type id: " + controlPanelTypeId);
        }

        public static ICalviLiaModel GetModel(CalviLiaModelCodes modelCode)
        {
            // A code with no entry makes First throw InvalidOperationException, not the
            // ArgumentException of the type id lookup.
            return Models.First(m => m.ModelCode == modelCode);
        }
    }
}
