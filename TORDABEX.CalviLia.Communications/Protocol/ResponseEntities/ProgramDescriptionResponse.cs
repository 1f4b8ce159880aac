/*
 * Holds program names, either parsed from the response as 30-byte strings or generated as defaults
 * by GetDefaultFor.
 */
using System.Collections.Generic;
using TORDABEX.CalviLia.Common.Configurations;
using TORDABEX.CalviLia.Common.Entities;

namespace TORDABEX.CalviLia.Communications.Protocol.ResponseEntities
{
	internal class ProgramDescriptionResponse : CommandResponseBase
	{
		#region constants

		public const int BYTES_PER_PROGRAM = 30;
		
		#endregion constants

		#region fields

		/// <summary>
		/// Null until Parse or GetDefaultFor fills it.
		/// </summary>
		private string[] descriptions;
		
		#endregion fields

		#region public methods

		public static ProgramDescriptionResponse GetDefaultFor(ICalviLiaModel model)
		{
			var result = new ProgramDescriptionResponse();
			result.descriptions = new string[model.ProgramsQuantity];

			for (int i = 0; i < model.ProgramsQuantity; i++)
				result.Descriptions[i] = string.Format("P_{0:D2}", i + 1);

			return result;
		}

		internal override void Parse(List<byte> data)
		{
			descriptions = CommunicationUtils.ParseStrings(data, BYTES_PER_PROGRAM);
		}
		
		#endregion public methods

		#region properties

		public string[] Descriptions
		{
			get { return descriptions; }
		}
		
		#endregion properties
	}
}
