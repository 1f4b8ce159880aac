/*
 * Base for parsed responses: Create builds the subclass, copies the received bytes into Data and
 * runs the subclass's Parse over that list.
 */
using System.Collections.Generic;


namespace TORDABEX.CalviLia.Communications.Protocol.ResponseEntities
{
	public abstract class CommandResponseBase
	{
		/// <summary>
		/// Used to size ZoneSettings.RelatedPrograms.
		/// </summary>
		internal const int MAX_PROGRAMS = 32;

		#region constructors

		internal CommandResponseBase()
		{
		}

		#endregion constructors

		internal static T Create<T>(IAllResponses responses) where T : CommandResponseBase, new()
		{
			return Create<T>(responses.AllResponseData);
		}

		internal static T Create<T>(byte[] bytes) where T : CommandResponseBase, new()
		{
			var response = new T();
			// Parse gets the same list that Data returns, not a separate copy.
			response._data.AddRange(bytes);
			response.Parse(response._data);

			return response;
		}

		internal abstract void Parse(List<byte> data);


		#region fields

		private List<byte> _data = new List<byte>();
		
		#endregion fields
		#region properties

		internal List<byte> Data
		{
			get { return this._data; }
		}
		
		#endregion properties
	}
}
